/*
 * Swings an object about its z axis, using values given through SetParameters before Start runs.
 * It either moves back and forth between two angles with Mathf.PingPong, or follows a spring that
 * overshoots its target.
 */
using UnityEngine;

public class MoveHalfAngle : MonoBehaviour
{
		public float _AngleSpeed;
		public float _AngleDir;
		
		Vector3 mvInitAngle;
		Vector3 mvRotateAngle;

		public float Sencivity = 0.009f;

		public float _Length = 5.0f;
		public float DelayTimeToStart = 0.0f;

		public bool _DontRotateInCenter;
		public bool _SmoothAngle;
	
		float velocity;
		float ScaleInSpring;
		
		float mfCount;
		
		float diff;
		float accleration;
		
		// Use this for initialization
		void Start ()
		{
				mvInitAngle = transform.eulerAngles;
				
				// Unless disabled, the start angle moves to -_Length/2 so the swing is centred.
				// With _Length 30 it becomes -15, which Unity reads back as 345, and the swing
				// then covers 345 to 375, the same as -15 to 15.
				if(!_DontRotateInCenter)
				{
						mvRotateAngle = mvInitAngle;
						mvRotateAngle.z = -(_Length / 2);
						transform.eulerAngles = mvRotateAngle;
						mvInitAngle = transform.eulerAngles;
				}
		}
	
	// Update is called once per frame
	void Update ()
	{
			if(_SmoothAngle)
			{
					// An undamped spring stepped once per frame, not per second. ScaleInSpring
					// starts at 0 and is pulled toward _Length, so it swings from about 0 to twice
					// _Length.
					diff = ScaleInSpring - _Length;
					accleration = diff * Sencivity;
					velocity -= accleration;
					ScaleInSpring += velocity;
			
					mvRotateAngle.z = _AngleDir * (mvInitAngle.z + ScaleInSpring);
					transform.eulerAngles = mvRotateAngle;
			}
			else
			{
		
					// The offset runs from 0 to _Length and back at _AngleSpeed per second, and
					// _AngleDir multiplies the whole angle, the initial angle included.
					float p = Mathf.PingPong(Time.time * _AngleSpeed, _Length);
			
					mvRotateAngle.z = _AngleDir * (mvInitAngle.z + p);

					transform.eulerAngles = mvRotateAngle;
			}

	}

	//-------------------------------------------------------------------------
	public void SetParameters(float tAngleSpeed , float tAngleDir, float tSencivity, float tDelayTimeToStart, float tLength, bool tDontRotateInCenter, bool tSmoothAngle)
		{
				_AngleSpeed = tAngleSpeed;
				_AngleDir = tAngleDir;
				Sencivity = tSencivity;
				DelayTimeToStart = tDelayTimeToStart;
				_Length = tLength;
				_DontRotateInCenter = tDontRotateInCenter;
				_SmoothAngle = tSmoothAngle;
		}
	//-------------------------------------------------------------------------
}
