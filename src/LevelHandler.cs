/*
 * Builds level obstacles and attaches behaviours to them for a level loader. CreateStaticObstacle
 * spawns or makes an object, parents it under the moving or the static pattern root, and tallies
 * the score its Block carries. Each Set method adds and configures one motion or role component.
 * Objects given a StaticDestroy are recorded in a 40-slot table, so that later objects can be
 * parented beneath the one with a matching id through SetStaticObject. ClearStatic hands the
 * tallied score and object count to LevelMag, then resets the tally and the table for the next
 * level.
 */
using UnityEngine;

public class LevelHandler : MonoBehaviour
{
		public Transform _Player;
		public LevelMag _LevelMag;
		public GameObject[] _ObsPrefabs;
		public GameObject _Pattern;
		public GameObject _StaticPattern;

		public PatternHandler _PatterHandler;

		/// <summary>
		/// Slots are filled in call order by SetStaticDestroy, with miIndex as the next free slot;
		/// only ClearStatic empties them and rewinds miIndex.
		/// </summary>
		GameObject[] _Static = new GameObject[40];
		int miIndex;

		/// <summary>
		/// Sum of Block scores, and count of scoring blocks, made since the last ClearStatic.
		/// </summary>
		int miTotalScore;
		int miTotalObj;

		// Use this for initialization
		void Start ()
		{
		}
	//-------------------------------------------------------------------------
	public GameObject CreateStaticObstacle(int piType, int piSectionID, string pName, Vector3 pPos, Vector3 pRotation, Vector3 pScale)
		{
				piSectionID--;
		        GameObject lBlock = null;
				// Types 0 and -1 get an empty object; any other type instantiates
				// _ObsPrefabs[piType - 1], so type 1 uses the first prefab and the type must lie
				// between 1 and the prefab count.
				if(piType == 0 || piType == -1)
				{
						lBlock = new GameObject();
						lBlock.name = "static";
						lBlock.transform.position = pPos;
						lBlock.transform.rotation = this.transform.rotation;
				}
				else
				{
						lBlock = Instantiate(_ObsPrefabs[piType - 1], pPos, this.transform.rotation);
				}
				
				if(lBlock != null)
				{
						lBlock.name = pName;
						
						// The pattern rotation used at creation is replaced here by the absolute
						// Euler angles from pRotation.
						lBlock.transform.eulerAngles = pRotation;
						lBlock.transform.localScale = pScale;
						
						// Types 3 and -1 go under the static root and add nothing to the tally.
						// The rest go under the pattern root, and all of those except type 0 are
						// counted and add their Block score, so each such prefab needs a Block
						// component.
						if(piType == 3 || piType == -1)
						{
								lBlock.transform.parent = _StaticPattern.transform;
						}
						else
						{
								lBlock.transform.parent = _Pattern.transform;
								
								if(piType != 0)
								{
										miTotalObj++;
										SetTotalScoreInLevel(lBlock.gameObject.GetComponent<Block>().GetScore());
								}
						}
						return lBlock;
				}
				
				return null;
		}
	public void SetStaticObject(GameObject pObject, int staticTypeID)
	{
			// Takes the first registered StaticDestroy whose id matches, reparents the object
			// under it and gives its Block, if any, the same id; with no match the object keeps
			// its parent.
			for(int i = 0; i <_Static.Length; i++)
			{
						if(_Static[i] != null)
						{
								if(_Static[i].GetComponent<StaticDestroy>().GetId() == staticTypeID)
								{
										pObject.transform.parent = _Static[i].transform;
										if(pObject.GetComponent<Block>())
										{
												pObject.GetComponent<Block>().SetStaticID(staticTypeID);
										}
										break;
								}
						}
			}
	}
	public void SetTotalScoreInLevel(int tTotalScore)
		{
				miTotalScore += tTotalScore;
		}
	//-------------------------------------------------------------------------
	void SetLinerObstacle(bool pbRadial, Vector3 pvRadianRotate, float pfRadianAngle, float pfRadianSpeed)
		{
				
		}
	//-------------------------------------------------------------------------
	public void SetStatic(GameObject tObject,int piSectionID)
		{
				
				tObject.transform.parent = _StaticPattern.transform;
		}
	//-------------------------------------------------------------------------
	public void SetBugFly(GameObject tObject, Vector3[] pvPivot)
		{
				tObject.AddComponent<Bug>().SetPivotPoints(pvPivot);
		}
	//-------------------------------------------------------------------------
	public void SetRotateAround(GameObject tObject, Vector3 pvRadianRotate, float pfRadianAngle, float pfRadianSpeed, bool tRoataeAroundRotate)
		{
				tObject.AddComponent<RotateAround>().SetParameters(pvRadianRotate, pfRadianAngle, pfRadianSpeed, tRoataeAroundRotate);
		}
	//-------------------------------------------------------------------------
	public void SetPowerUpID(GameObject tObject, int PowerUpID)
		{
				tObject.GetComponent<Block>().SetPowerUpID(PowerUpID);
		}
		public void SetRotateDelayStop(GameObject tObject, float tStopAngle, float tSpeed, bool tRevese, float tDelayTimeToStop)
		{
				tObject.AddComponent<RatateDelayStop>().SetParameters(tStopAngle, tSpeed, tRevese, tDelayTimeToStop);
		}
	//-------------------------------------------------------------------------
		public void SetLinerMove(GameObject tObject, Vector3[] pPivots, float t_Speed, int tstartPivot, bool tRotateToCurve,bool tIsSnakeLevel, bool tIsConstanceSpeedSameTime)
		{
				tObject.AddComponent<linerMove>().SetParameters(pPivots, t_Speed, tstartPivot, tRotateToCurve,tIsSnakeLevel, tIsConstanceSpeedSameTime);
		}
	//-------------------------------------------------------------------------
		public void SetMoveHalfAngle(GameObject tObject, float tAngleSpeed, float tAngleDir, float tSencivity, float tDelayTimeToStart, float tLength, bool tDontRotateInCenter, bool tSmoothAngle)
		{
				tObject.AddComponent<MoveHalfAngle>().SetParameters(tAngleSpeed, tAngleDir, tSencivity, tDelayTimeToStart, tLength, tDontRotateInCenter, tSmoothAngle);
		}
	//-------------------------------------------------------------------------
		public void SetSecondaryRotateAround(GameObject tObject, float tAngle, float tSpeed)
		{
				tObject.AddComponent<SecondryRotateAround>().SetParameters(tAngle, tSpeed);
		}
	//---------------------------------------------------------------------------
	public void SetPingPong(GameObject tObject, float tPosDir, float tMovementSpeed, float tMovementLength)
		{
				tObject.AddComponent<PingPong>().SetParameters(tPosDir, tMovementSpeed, tMovementLength);
		}		
	//---------------------------------------------------------------------------
	public void SetSmoothMove(GameObject tObject, float tLength, float tSencivity, float tDelayTimeToStart, bool tDirX, bool tDirY, bool tDirZ)
		{
				tObject.AddComponent<smoothMove>().SetParameters(tLength,tSencivity,tDelayTimeToStart, tDirX,tDirY,tDirZ);
		}	
	//---------------------------------------------------------------------------
	public void SetPosSamePlace(GameObject tObject, float tDir, float tSpeed)
		{
				tObject.AddComponent<positionSamePlace>().SetParameters(tDir,tSpeed);
		}	
	//---------------------------------------------------------------------------
	public void SetRotate(GameObject tObject, float tSpeed)
		{
				tObject.AddComponent<Rotate>().SetParameters(tSpeed);
		}	
	//---------------------------------------------------------------------------
	public void SetStaticDestroy(GameObject tObject, bool tIsGrandChildToPattern, int tId)
		{
				tObject.AddComponent<StaticDestroy>().SetParameters(tIsGrandChildToPattern, tId);
				// The object is recorded in the next free _Static slot so SetStaticObject can find
				// it by id later.
				_Static[miIndex] = tObject;
				miIndex++;
		}
	//---------------------------------------------------------------------------
	
	public void ClearStatic()
		{
				GUIHandler._instance.SetCandiesLevelStarts(CurrencyHandler.Instance.Currency);
		
				// The tally goes to LevelMag before it is zeroed, so these lines must keep this
				// order.
				_LevelMag.SetTotalScore(miTotalScore,miTotalObj);
				miIndex = 0;
				miTotalScore = 0;
				miTotalObj = 0;
				for(int i = 0; i < _Static.Length; i++)
				{
						_Static[i] = null;
				}
		}
}
