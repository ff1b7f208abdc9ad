/*
 * Runs one level in play: scoring, hit effects, block trigger toggling, detection of a cleared
 * level and the hand-off to the result screens. Update watches the pattern root; once it has no
 * children, it clears what is left, stops the paddle and starts a coroutine. After a short delay
 * that coroutine removes balls, computes stars and the candy bonus, and spawns the level-complete
 * prefab with a candy callback. LevelCompleted then saves the score, sets a status key for the
 * next level in PlayerPrefs, passes the stars on through CommonClass and loads the next screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelMag : MonoBehaviour
{
	public GameObject _Paddle;
	public GameObject OnDestroyEffect;
	public GameObject _CollectibleHandler;

	public ScreenManager _screenMag;

	public Transform _CurPattern;
	public Transform _StaticPattern;

	public TextMesh _ScoreMesh;
	public GameObject _LevelCompleteChopPref;

	public BlastManager _BlastManager; //for new Blast

	int levelScore;
	int miTotalScoreInLevel;
	int miTotalObjectInLevel;
	int miExtraPowerUpPoints;
	bool mbCheckForLevelComplete;

	public GameObject _TableView;
	GameObject mTableview;

	int Prevscore;
	int miStar;

	int miCandyBonus;

	// Use this for initialization
	void Start ()
	{
			mbCheckForLevelComplete = true;
	}

	public void DestroyEffect(Vector3 tPos, int ptype, bool pDrop)
	{
				// Types 1 to 5 each play their own hit sound and any other type plays none; the
				// blast is made in every case, type 0 normally and type 1 when pDrop is set.
				if(ptype == 1)
				{
						SoundManager.Instance.PlaySFX("leavesFlowersHit");
				}
				else
				if(ptype == 2)
				{
						SoundManager.Instance.PlaySFX("stoneIce");
				}
				else
				if(ptype == 3)
				{
						SoundManager.Instance.PlaySFX("stoneHit");
				}
				else
				if(ptype == 4)
				{
						SoundManager.Instance.PlaySFX("plasticObjects");
				}
				else
				if(ptype == 5)
				{
						SoundManager.Instance.PlaySFX("metalobjects");
				}
				
                        if(!pDrop)
						{
								_BlastManager.CreateBlastTypeAtPosition(0, tPos);
						}
						else
						{
								_BlastManager.CreateBlastTypeAtPosition(1, tPos);
						}
	}

	public void EffectsOnDestroy( int tType, Vector3 tPos )
	{
			// Type 1 makes blast 0, type 2 makes blast 1, and any other type makes nothing.
			if(tType == 1)
	       {				
			          _BlastManager.CreateBlastTypeAtPosition(0, tPos);
		   }
	   		else
				if(tType == 2)
			   	{
						_BlastManager.CreateBlastTypeAtPosition(1, tPos);
		  		}
	}

	//-------------------------------------------------------------------------
	public void SetTotalScore(int tScore, int tNumObjects)
	{
			miTotalScoreInLevel = tScore;
			miTotalObjectInLevel = tNumObjects;
	}
	//-------------------------------------------------------------------------
	public void SetPowerUp(eCollectiblesState state, Vector3 pPosition)
	{
			_CollectibleHandler.GetComponent<CollectibleHandler>().SetCollectible(state, pPosition);
	}	
	//-------------------------------------------------------------------------
	// Update is called once per frame
	void Update ()
	{
			// Polled every frame. The flag drops after the first empty frame, so the completion
			// sequence runs once until SetCheckLevelComplete turns it back on.
			if(mbCheckForLevelComplete)
			{
					if(_CurPattern.childCount == 0)
					{
							ClearAllElements();
							_Paddle.GetComponent<Paddle>().levelCompleted();
							SoundManager.Instance.PlaySFX( "level cleard" );
                            StartCoroutine(DelayLeveComplete(0.8f));
							
							mbCheckForLevelComplete = false;
					}
			}
	}
	//-------------------------------------------------------------------------
	public void SetCheckLevelComplete(bool state)
	{
			mbCheckForLevelComplete = state;
	}
	//-------------------------------------------------------------------------

    IEnumerator DelayLeveComplete(float secToWait)
	{
			// Runs 0.8 seconds after the pattern empties, as started from Update.
			yield return new WaitForSeconds(secToWait);
			_Paddle.GetComponent<Paddle>().DestroyAllBall();
			_Paddle.GetComponent<Paddle>().ResetExpandAndContact();
			// Stars must be computed first, because SetStarValues sets the miCandyBonus passed to
			// the prefab below.
			SetStarValues();
			
			GameObject ChopLevelComp = Instantiate(_LevelCompleteChopPref);
			ChopLevelComp.GetComponent<Chop>().SetCandyFallgCallBack(_CollectibleHandler.GetComponent<CollectibleHandler>().SetAfterLevelCompleteFallingCandy, miCandyBonus);
	}
	//-------------------------------------------------------------------------
	public void SetAllBlockTrigger(bool state)
	{
			// Walks the tree under the pattern root recursively. Only transforms without children
			// get SetTriger, so a Block on an object that has children is left as it is.
			foreach(Transform piece in _CurPattern)
			{
					if(piece.childCount > 0)
					{
							SetAllBockTiggerExceptStatic(piece, state);
					}
					else
					{
							if(piece.gameObject.GetComponent<Block>())
							{
									piece.gameObject.GetComponent<Block>().SetTriger(state);
							}
					}
			}
	}
	//-------------------------------------------------------------------------
	public void SetAllBockTiggerExceptStatic(Transform trs, bool state)
	{
			foreach(Transform piece in trs)
			{
					if(piece.childCount > 0)
					{
							SetAllBockTiggerExceptStatic(piece, state);
					}
					else
					{
							if(piece.gameObject.GetComponent<Block>())
							{
									piece.gameObject.GetComponent<Block>().SetTriger(state);
							}
					}
			}			
	}
	//-------------------------------------------------------------------------					
	public void SetScore(int HitElementScore)
	{
		GameplayHandler.Instance.AddScore(HitElementScore);

		Prevscore = levelScore;
		levelScore += HitElementScore;
		// The score mesh shows this static running total, not levelScore, while Session gets the
		// level score from before and after this hit.
		MPScoreManagement._TotalScore += HitElementScore;

		if(_ScoreMesh != null)
			_ScoreMesh.text = MPScoreManagement._TotalScore.ToString ();

		Session.Instance.UpdateScore(Prevscore, levelScore);
		
	}
	//-------------------------------------------------------------------------
	public void SetStarValues()
	{
			int levelTotalScore = LevelScoreData._instance.GetlevelTotalScore(CommonClass._LevelSelectedButton);
			
			// A star per 1.25 times the level's total score, as the level leaderboard (LSAfter) rates
			// scores; with no total for the level, three.
			miStar = levelTotalScore > 0 ? levelScore / (int)(levelTotalScore * 1.25f) : 3;

			// Integer division floors the ratio, then the result is capped. With a total of 1000
			// the divisor is 1250, so 2600 points give 2 stars and 5000 points give 4, capped to
			// 3.
			if(miStar > 3)
			{
					miStar = 3;
			}

            // Random.Range with ints excludes the upper bound, so the bonus is 0 to 9 for no
            // stars, 20 to 34 for one, 40 to 44 for two and 55 to 59 for three.
            if (miStar == 0)
            {
                miCandyBonus = Random.Range(0, 10);
            }
            else if (miStar == 1)
            {
                miCandyBonus = Random.Range(20, 35);
            }
            else if (miStar == 2)
            {
                    miCandyBonus = Random.Range(40, 45);
            }
            else if (miStar == 3)
            {
                miCandyBonus = Random.Range(55, 60); ;
            }
            
	}
	//-------------------------------------------------------------------------
	public void SetObjectAsRemoveFromeStaticChild(GameObject pObject)
	{
			pObject.transform.parent = _StaticPattern.transform;
	}
	//-------------------------------------------------------------------------
	public void ClearAllElements()
	{
			foreach(Transform piece in _CurPattern)
			{
					Destroy(piece.gameObject);
			}
			
			foreach(Transform piece in _StaticPattern)
			{
					Destroy(piece.gameObject);
			}
	}
	//-------------------------------------------------------------------------
	public void clearScoreAndStar ()
	{
		miStar = 0;
		levelScore = 0;
		_ScoreMesh.text = levelScore.ToString();
	}
	//-------------------------------------------------------------------------
    public void SetScoreOnLevelFailed()
    {
		GameplayHandler.Instance.SaveScoreForLevel(CommonClass._LevelSelectedButton);

		CommonClass._CurrentLevelScore = levelScore;
    }
	//-------------------------------------------------------------------------
	public Vector3 GetPaddlePos()
	{
		return _Paddle.transform.position;
	}
	//-------------------------------------------------------------------------
	public Transform GetStaticPatten()
	{
		return _StaticPattern;
	}
	//-------------------------------------------------------------------------
	public void LevelCompleted()
	{
		_Paddle.GetComponent<Paddle>().levelCompleteReset();
		CommonClass._CurrentLevelScore = levelScore;

		GameplayHandler.Instance.SaveScoreForLevel(CommonClass._LevelSelectedButton);

		_ScoreMesh.text = levelScore.ToString();
		
		// For selected level 5 this writes 1 under the key levelStatus6.
		PlayerPrefs.SetInt("levelStatus" + (CommonClass._LevelSelectedButton + 1), 1);
		
		// The stars are passed on through CommonClass, then zeroed for the next level.
		CommonClass._StarsInlevel = miStar;
		miStar = 0;
		_Paddle.GetComponent<Paddle>().SetInputs(false);
		
		// Selected level 40 leads to the game-over screen, and every other level to the
		// level-complete screen.
		if(CommonClass._LevelSelectedButton == 40)
		{
            _screenMag.LoadScreen ("GUIGameOver");
		}
		else
		{
				_screenMag.LoadScreen ("GUILevelCompletes");
		}
	}
}
