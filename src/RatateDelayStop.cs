/*
 * Turns an object about z in steps of _StopAngle at _Speed degrees per second, pausing between
 * steps; _Revese turns it the other way.
 */
using UnityEngine;

public class RatateDelayStop : MonoBehaviour
{
		public float _StopAngle;
		public float _Speed;
		public bool _Revese;

		public float DelayTimeToStop;
		float mfSetAngle;
		float mfDelayCount;
		
		float mfStopAngle;
		bool mbStartRotate;
		bool mbStartDelay;

		Vector3 mvInitAngle;
		Vector3 mvAngle;
	
	// Use this for initialization
	void Start ()
		{
				mbStartRotate = true;
				mbStartDelay = false;
				
				mvInitAngle = transform.eulerAngles;
				mfSetAngle = mvInitAngle.z;
				
				if(!_Revese)
				{
						// With z at 0 and a step of 90, the first stop is at 90, then 180, and so
						// on.
						mfStopAngle = mvInitAngle.z + _StopAngle;
				}
				else
				{
						mfStopAngle = mvInitAngle.z - _StopAngle;
				}
				
				
				mvAngle = mvInitAngle;
		}
	
	// Update is called once per frame
	void Update ()
	{
			if(mbStartDelay)
			{
					// The pause counts Update calls, so DelayTimeToStop is a number of frames, not
					// seconds.
					mfDelayCount ++;
					if(mfDelayCount >= DelayTimeToStop)
					{
							mbStartRotate  = true;
							mbStartDelay = false;

							mfDelayCount = 0;
					}
			}

			if(mbStartRotate)
			{
					if(!_Revese)
					{
							mfSetAngle += _Speed * Time.deltaTime;
					
							if(mfSetAngle >= mfStopAngle)
							{
									// Snapping to the stop keeps each step exact, and the next
									// target is set one step further on.
									mfSetAngle = mfStopAngle;
									mfStopAngle = mfSetAngle + _StopAngle;
									mbStartRotate  = false;
									mbStartDelay = true;
							}
					}
					else 
							if(_Revese)
					{
							mfSetAngle -= _Speed * Time.deltaTime;
							
							if(mfSetAngle <= mfStopAngle)
							{
									mfSetAngle = mfStopAngle;
									mfStopAngle = mfSetAngle - _StopAngle;
									mbStartRotate  = false;
									mbStartDelay = true;
							}
					}

					mvAngle.z = mfSetAngle;
					transform.eulerAngles = mvAngle;
			}
	}
	
	public void SetParameters(float tStopAngle, float tSpeed, bool tRevese, float tDelayTimeToStop)
	{
			_StopAngle = tStopAngle;
			_Speed = tSpeed;
			_Revese = tRevese;
			DelayTimeToStop = tDelayTimeToStop;
	}
}
