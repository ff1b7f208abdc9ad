/*
 * Moves an object in a loop along a list of points, one straight segment at a time, optionally
 * turning its z angle toward the direction of travel. SetParameters gives the points and options
 * before Start, which begins the first segment at the object's own position. Update advances a 0
 * to 1 parameter per segment, and SetNextMove steps to the next pair of points, wrapping at the
 * end.
 */
using UnityEngine;

public class linerMove : MonoBehaviour
{
		public Transform[] _pivots;
		public float _Speed;
		public int startPivot;
		public bool _Reverse;
		public bool _RotateToCurve;
		public bool isSnakeLevel;
		public bool isConstanceSpeedSameTime;

		Vector3 tTranslateVector = new Vector3(0,0,0);
		Vector3 tPreviousPos = new Vector3(0,0,0);
		Vector3 tNewPos = new Vector3(0,0,0);

		float mflinerTime;
		Vector3[] mvPivots;

		Vector3 _StartPosition;
		Vector3 _EndPosition;
		
		Vector3 mvAngle = Vector3.zero;

		float mfConstantTime;
    
		float mfAngleAdd;
		
		int miIndex;
		bool mbStartMove;

		bool mbStop;
	
	// Use this for initialization
	void Start ()
		{
				// Offset added to the heading angle: 90 normally, 0 on snake levels.
				mfAngleAdd = 90.0f;

				if(isSnakeLevel)
				{
						mfAngleAdd = 0;
				}

				mbStop = false;
				
				mflinerTime = 0.0f;
				miIndex = startPivot;

				mfConstantTime = 0.0f;
		
				mbStartMove = true;
				
				// The target is the point after startPivot; with 3 points and startPivot 2, the
				// index wraps to 0.
				SetNextMove();
				
				
				// The first segment starts from where the object stands rather than at the start
				// pivot.
				_StartPosition = transform.position;

				mfConstantTime = 1.0f / Vector3.Distance(_StartPosition, _EndPosition );
				
				mvAngle = transform.eulerAngles;
		}
	
	// Update is called once per frame
	void Update ()
		{
				if(mbStop)
				{
						return;
				}
				
				if(mbStartMove)
				{
						// With the flag set, each segment takes 1 / _Speed seconds whatever its
						// length. Otherwise mfConstantTime scales the step by 1 / length, so
						// _Speed is in units per second. A 4-unit segment at speed 2 takes 0.5
						// seconds in the first mode and 2 in the second.
						if(isConstanceSpeedSameTime)
						{
								mflinerTime = mflinerTime + _Speed * Time.deltaTime;
						}
						else
						{
								mflinerTime = mflinerTime + _Speed * ( mfConstantTime * Time.deltaTime);
						}
						
						if(mflinerTime >= 1.0f)
						{
								// Any overshoot past 1 is dropped, and the next segment starts
								// exactly at its first point.
								mflinerTime = 0;
								SetNextMove();
						}

						if(_RotateToCurve)
						{
								tPreviousPos = transform.position;
						}

						transform.position = liner(_StartPosition, _EndPosition, mflinerTime);						
						
						if(_RotateToCurve)
						{
								tNewPos = transform.position;


								tTranslateVector.Set((tNewPos.x - tPreviousPos.x), (tNewPos.y - tPreviousPos.y), (tNewPos.z - tPreviousPos.z) );
								
								// Atan2(x, y) gives the travel direction measured from +y. Negated
								// and offset by mfAngleAdd, it becomes the target z, reached at up
								// to 500 degrees per second. Moving along +x gives -180, or -90 on
								// a snake level.
								mvAngle.z =  Mathf.MoveTowardsAngle (mvAngle.z,-(mfAngleAdd + (Mathf.Atan2( tTranslateVector.x, tTranslateVector.y)) * Mathf.Rad2Deg),( 500 * Time.deltaTime));
								transform.eulerAngles = mvAngle;
						}
				}
		}
	//-------------------------------------------------------------------------
	Vector3 liner(Vector3 Start, Vector3 End, float t)
		{
				return Start +(End-Start) * t;
		}
	//-------------------------------------------------------------------------
	void SetNextMove()
		{
				_StartPosition= mvPivots[miIndex];
				_EndPosition = mvPivots[SetIndex()];
				
				mfConstantTime = 1.0f / Vector3.Distance(_StartPosition, _EndPosition );				
		}
	//-------------------------------------------------------------------------
	int SetIndex()
		{
				// Wraps past the last point: with 4 points, index 3 becomes 0.
				miIndex++;
				miIndex = miIndex%mvPivots.Length;
				return miIndex;
		}
	//-------------------------------------------------------------------------
	public void SetStop(bool state)
		{
				mbStop = state;
		}
	//-------------------------------------------------------------------------
	public Vector3[] GetPivotPoints()
		{
				
				// Builds mvPivots from the current positions of the _pivots transforms and returns
				// the stored array.
				mvPivots = new Vector3[_pivots.Length];
				for(int i = 0; i < mvPivots.Length; i++)
				{
						mvPivots[i] = _pivots[i].position;
				}
				
				return mvPivots;
		}
	//-------------------------------------------------------------------------
	public void SetParameters( Vector3[] pPivots, float t_Speed, int tstartPivot, bool tRotateToCurve,bool tIsSnakeLevel, bool tIsConstanceSpeedSameTime)
		{
				_Speed = t_Speed;
				startPivot = tstartPivot;
				_RotateToCurve = tRotateToCurve;
				isSnakeLevel = tIsSnakeLevel;
				isConstanceSpeedSameTime = tIsConstanceSpeedSameTime;
		
				// mvPivots keeps the caller's array itself.
				mvPivots = pPivots;
				for(int i = 0; i < mvPivots.Length; i++)
				{
						mvPivots[i] = pPivots[i];
				}
		}
	//-------------------------------------------------------------------------
}
