/*
 * Enemy shot with four behaviors chosen by _FireType flags: straight down, aimed at the paddle,
 * aimed with a sideways sway, or a spread that also moves the extra isForFourthType transforms.
 * StartFire reparents and places it and sets the direction; Update moves it and destroys it once
 * it falls below the screen.
 */
using UnityEngine;

public class FireDrop : MonoBehaviour
{
	
	public bool[] _FireType = new bool[4];
    public float _Speed;
    public Transform[] isForFourthType;
    private Vector2 	mvScreenSize;
    private Vector3 		mvAssingFire = Vector3.zero;
    private Vector3 		mvInitDir;
    private float 		mfSinWaveCount;
	
	void Awake()
	{
	     // World y of the screen's top-right corner; its negative is the destroy line.
	     mvScreenSize = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width,Screen.height));
	}
    public void StartFire( Vector3 pPos )
    {
	     // Needs a LevelMag on the root; shots are parented under its static pattern.
	     transform.parent = transform.root.GetComponent<LevelMag>().GetStaticPatten();
         gameObject.SetActive(true);    
         transform.position = pPos;
		 	     // Flags are tested in the order 0, then 1 or 2, then 3; the first set one decides
		 	     // the direction.
		 	     if(_FireType[0]){ mvAssingFire.y = -1 ;}
	     else if( _FireType[1] || _FireType[2])
	     {
		         mvAssingFire = (transform.root.GetComponent<LevelMag>().GetPaddlePos() - pPos ).normalized ;
             	 mvInitDir = mvAssingFire;
				 
	     }
	     else if(_FireType[3])
	     {
		     	mvAssingFire.y = -1 ;
              	for(int i=0 ; i < isForFourthType.Length ; i++)
                {
	                isForFourthType[i].gameObject.SetActive(true);
         			isForFourthType[i].parent = transform.root.GetComponent<LevelMag>().GetStaticPatten();
         			isForFourthType[i].position = pPos;
			    }
	     }
    }
  
	    
	 void Update()
	 {
		 
	      if(_FireType[2])
	      {
		      // Advances 3 degrees per frame, so the cosine sway completes a cycle every 120
		      // frames.
		      mfSinWaveCount+=3;
		         
         	 float x = Mathf.Cos(mfSinWaveCount * Mathf.Deg2Rad) ;
              mvAssingFire.x = mvInitDir.x + x ;
		      gameObject.transform.Translate( mvAssingFire * _Speed * Time.deltaTime);
		 	       
		      
	      }else if(_FireType[3])
	      {
		          // The first extra transform drifts left, the rest fall straight down and this
		          // object drifts right, forming the spread.
		          mvAssingFire.x = -0.2f ;
            	
		     for( int i =0 ; i < isForFourthType.Length ; i++)
		     {
			     
			         
				      isForFourthType[i].Translate( mvAssingFire * _Speed * Time.deltaTime);
				      mvAssingFire.x = 0.0f;
		    	      if(isForFourthType[i].position.y < -mvScreenSize.y)
                      {
                         // Any extra transform passing the line removes this object.
                         Destroy( gameObject);
                      }
			  }
			   mvAssingFire.x = 0.2f ;
    
			  gameObject.transform.Translate( mvAssingFire * _Speed * Time.deltaTime);
	      }
	      else if( _FireType[0] || _FireType[1])
	      {
		    
		     gameObject.transform.Translate( mvAssingFire * _Speed * Time.deltaTime);
	      }
          if(transform.position.y < -mvScreenSize.y)
          {
             Destroy( gameObject);
          }
	 }
}
