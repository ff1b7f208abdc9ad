/*
 * Spawns balls at the paddle, keeps a registry of live balls and applies ball power-ups to all of
 * them at once. createBallOfType and CreateMutipleBall register new balls through addBallToList
 * into _BallArray, which SetToAllBalls, TotalBallActive, checkExistingBall and DeleteAllBall walk;
 * removeBallFromList shrinks it again. mgMainBall is a second, fixed-size table of balls that
 * CreateMutipleBall uses as clone sources. Destroyed balls are not cleared from either table; they
 * stop counting because Unity's == reports a destroyed GameObject as null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BallManager : MonoBehaviour
{
	 public float _SpeedMutipleBall = 10;
	 public Material[] _DiffTexture;
	 public GameObject[] _BallPrefabArray;
	 /// <summary>
	 /// Grown and shrunk by copying into a new array one slot larger or smaller; entries stay
	 /// unique because addBallToList skips objects already present.
	 /// </summary>
	 public GameObject[] _BallArray = new GameObject[5];
	 public GameObject _Paddle;     
     public GameObject _ZaperPrefbs;
	 public LevelMag _LevelOpener;
	 /// <summary>
	 /// Six fixed slots; a slot is free when empty or when its ball has been destroyed, and a ball
	 /// that finds no free slot is not recorded here.
	 /// </summary>
	 private GameObject[] mgMainBall = new GameObject[6];
     /// <summary>
     /// Number of clones CreateMutipleBall makes from one source ball.
     /// </summary>
     private int miMultipleBall =2;
     /// <summary>
     /// Only x and y are set, each in 0..1, so z stays 0 and every split ball moves with
     /// non-negative x and y velocity.
     /// </summary>
     private Vector3 mvRandAngle ;
     void Start()
	 {
		 // An inspector reference wins; the lookup by name runs only when none was assigned.
		 if(_Paddle== null)
		 {
					_Paddle = GameObject.Find("Paddle");
		 }
	  }
	   
	
       public Material GetPowerUpTexture(int tType )
       { 
		    // tType is used directly as an index and must lie within _DiffTexture.
		    return  _DiffTexture[tType];
       }
       public Transform createBallOfType(eCollectiblesState pType , bool pAttachedToPlayer )
	   {
		   // The loop returns inside its first pass, so the ball is built from
		   // _BallPrefabArray[0]; only an empty prefab array reaches the null return.
		   for(int i=0;i< _BallPrefabArray.Length ; i++)
	         {
		        Ball aBall = _BallPrefabArray[i].GetComponent<Ball>();
		        // Spawn point is the paddle position plus the Ball offset read from the prefab
		        // itself before instantiating.
		        GameObject ball = Instantiate(_BallPrefabArray[i], _Paddle.transform.position + aBall._OffsetFromPaddle   , _BallPrefabArray[i].transform.rotation);
                        	   		  
		        ball.transform.parent = transform;
		        Ball tBall = ball.GetComponent<Ball>();
		    
				if(tBall)
				{
						tBall.SetObjectFromBallManager( _Paddle , pAttachedToPlayer , this  );
				}
		         
 		        // The first free slot takes the ball; destroyed balls compare equal to null, so
 		        // their slots are reused.
 		        for(int ii=0;ii< mgMainBall.Length; ii++)
                { 
		           if(mgMainBall[ii]==null)
	               {
                        mgMainBall[ii] = ball;
						break;
	               }
                }
                addBallToList(ball);
                   
		        return ball.transform; 
           }		  
		  return null;
          
	   }
       
        void addBallToList(GameObject pObj )
        { 
	         
        	// A null registry is treated as empty.
        	if(_BallArray == null){
							_BallArray = new GameObject[0];
				}
            bool lObjectAdded = false;
         	for(int i = 0 ;i < _BallArray.Length; i++)
            {
                if(_BallArray[i] == pObj ){lObjectAdded = true;}
			}
            
			if(!lObjectAdded)
            {    
              				   	  // Example: with 3 registered balls, tNew has 4 slots, the old 3
              				   	  // are copied to 0..2 and pObj lands at index 3.
              				   	  GameObject[] tNew = new GameObject[_BallArray.Length + 1];
							
							  _BallArray.CopyTo( tNew , 0 );
							  tNew[tNew.Length-1] = pObj;
							  _BallArray = tNew;
				
				   
            }else{
										//no need to do anything already added
				}
	   }
   
   
		public void removeBallFromList(GameObject pObj)
	    {
	            
			    if(_BallArray == null){
							_BallArray = new GameObject[0];
				}
				
				bool lObjectRemovedFromList = false;
				if(_BallArray.Length>0)
				{
				
				    // The guard on tFillingIndex keeps the shorter copy from overflowing when pObj
				    // is absent. Example: removing B from [A,B,C] gives [A,C]; removing D fills A
				    // and B, skips C, leaves the flag false and keeps the old array.
				    GameObject[] tNew = new GameObject[_BallArray.Length - 1] ;
				    int tFillingIndex = 0;
				    for( int i = 0; i < _BallArray.Length ; i++)
				    {
						    if( (_BallArray[i] != pObj) && ( tFillingIndex < _BallArray.Length - 1))
						    {
							     tNew[tFillingIndex] = _BallArray[i];
							     tFillingIndex++;
						    }else if(_BallArray[i] == pObj)
						    {
							     lObjectRemovedFromList = true;
						    }
				    }
			
				    // The array is swapped only if pObj was found, so an unknown object leaves the
				    // registry unchanged.
				    if(lObjectRemovedFromList)
				    {
						     _BallArray = tNew;
				    }
				
				}
				
		}
        
        public void SetBallPowerUp( eCollectiblesState ballType)
        {
	        switch (ballType){
		        case eCollectiblesState.Collectibles_Ball_Normal: break;
		        // Acid first switches every block to triggers through the level, then marks each
		        // ball; Multiple spawns clones instead of changing existing balls, and Normal
		        // changes nothing.
		        case eCollectiblesState.Collectibles_Ball_Acid: _LevelOpener.SetAllBlockTrigger(true);SetToAllBalls(ballType);break;
		        case eCollectiblesState.Collectibles_Ball_Heavy:SetToAllBalls(ballType);break;
		        case eCollectiblesState.Collectibles_Ball_Multiple:CreateMutipleBall();break;
		        case eCollectiblesState.Collectibles_Ball_Slow: SetToAllBalls(ballType);break;
		        case eCollectiblesState.Collectibles_Ball_Fast: SetToAllBalls(ballType);break;
		        case eCollectiblesState.Collectibles_Ball_Contract: SetToAllBalls(ballType);break;
		        default:break;
	        } 
	    }
		
		void SetToAllBalls( eCollectiblesState ballType )
        {
          for(int i=0;i<_BallArray.Length;i++)
            {
                 if(_BallArray[i] !=null)
                 {
						switch (ballType) {
							case eCollectiblesState.Collectibles_Ball_Acid:
									// Acid is the one effect that adds a component; it is added
									// once and re-armed on later pickups. The other cases expect a
									// Ball component on every registered object.
									if(!_BallArray[i].GetComponent<BallAcid>())
									{
											_BallArray[i].AddComponent<BallAcid>();
									}
									_BallArray[i].GetComponent<BallAcid>().SetPatternHandler( _LevelOpener);
									_BallArray[i].GetComponent<BallAcid>().SetPowerUpAgain(eCollectiblesState.Collectibles_Ball_Acid);
								break;
								case eCollectiblesState.Collectibles_Ball_Heavy:
											_BallArray[i].GetComponent<Ball>().SetHeavyBall(true);
											_BallArray[i].GetComponent<Ball>().SetPowerUpAgain(eCollectiblesState.Collectibles_Ball_Heavy);
								break;
								case eCollectiblesState.Collectibles_Ball_Contract:
											_BallArray[i].GetComponent<Ball>().SetContractBall(true);
											_BallArray[i].GetComponent<Ball>().SetPowerUpAgain(eCollectiblesState.Collectibles_Ball_Contract);
								break;
								case eCollectiblesState.Collectibles_Ball_Slow:
										_BallArray[i].GetComponent<Ball>().SetSlowBall(true);
										_BallArray[i].GetComponent<Ball>().SetPowerUpAgain(eCollectiblesState.Collectibles_Ball_Slow);
									break;
								case eCollectiblesState.Collectibles_Ball_Fast:
										_BallArray[i].GetComponent<Ball>().SetFastBall(true);
										_BallArray[i].GetComponent<Ball>().SetPowerUpAgain(eCollectiblesState.Collectibles_Ball_Fast);
									break;
							 default:break;
					   }
				  }
			}
        }
        
         /// <summary>
         /// Returns the first registered ball that still exists, or null when all are gone.
         /// </summary>
         public Transform checkExistingBall( )
         {
             for(int i=0;i<_BallArray.Length;i++)
             {
                   if(_BallArray[i] !=null)
                   {
                           return _BallArray[i].transform ;              
                    } 
              }
              return null ;
           }
        
        
        public void DeleteAllBall()
        { 
           for(int i=0;i<_BallArray.Length;i++)
           {
                if(_BallArray[i] !=null)
                {
                    // Entries stay in _BallArray; they read as null only after Unity finishes the
                    // deferred destruction, so a count taken in the same frame still includes
                    // them.
                    Destroy( _BallArray[i] );              
                } 
           }
        }
         
        public int TotalBallActive()
        {
	         int lBallCount = 0;
	         // Counts entries that are neither empty nor destroyed.
	         for(int i=0;i<_BallArray.Length;i++)
             {
                 if(_BallArray[i] !=null)
                 {
			         lBallCount++;
                 }   		 
             }
             return lBallCount;
        }
         
        private void CreateMutipleBall()
        { 
	        // Splitting runs only while at most 3 balls are live: 1 ball becomes 3, 3 become 5,
	        // and at 5 further Multiple pickups do nothing.
	        if(TotalBallActive() <= 3 )
	        {
		        ArrayList  lNewBalls = new ArrayList();
		        
		      
		          
		          for(int i=0;i<mgMainBall.Length;i++){ 
		           if(mgMainBall[i]!=null)
		           {
			          
		               for( int ii=0; ii<miMultipleBall;ii++){
			            // Instantiate copies the source ball with its current components, so an
			            // added BallAcid carries over; the source is told about each clone through
			            // SetCloneBall.
			            var clone = Instantiate(mgMainBall[i], mgMainBall[i].transform.position, Quaternion.Euler(0, 180, 0));
				          mgMainBall[i].GetComponent<Ball>().SetCloneBall(clone);
			              mvRandAngle.x =UnityEngine.Random.Range(0f,1f);
					      mvRandAngle.y =UnityEngine.Random.Range(0f,1f);
				      
					      // Velocity is not normalized: a random (0.5, 0.8, 0) with the default
					      // speed 10 gives (5, 8, 0), so clone speed varies.
					      clone.GetComponent<Rigidbody>().velocity = mvRandAngle * _SpeedMutipleBall;
					      clone.transform.parent = transform;
					      lNewBalls.Add(clone);
		                  addBallToList( clone );
			           }
			          // Only the first live main ball is split per pickup.
			          break;
		           }
		          } 
		            
		            // Recording the clones in mgMainBall lets a later Multiple pickup use them as
		            // sources; clones beyond the free slots are not recorded there.
		            foreach (GameObject lThisNewBall in lNewBalls) {
		            	for( int ii=0;ii< mgMainBall.Length; ii++)
	                    { 
			               if(mgMainBall[ii] == null)
		                   {
	                            mgMainBall[ii] = lThisNewBall;
			            		break;
		                   }
	                    }
					}
		       
			      
	        }
               
        }
}
