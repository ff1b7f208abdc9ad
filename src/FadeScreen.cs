using UnityEngine;

/// <summary>
/// Fades the attached GUITexture from its starting colour to _EndColor over _Duration seconds, then
/// destroys its own GameObject and fires _CallBack.
/// </summary>
public class FadeScreen : MonoBehaviour
{
	//*****************
	//Variables which can be set from the editor
	[SerializeField]
	public Color _EndColor = new Color(1, 1, 1, 1);
	[SerializeField]
	public float _Duration = 1.0f;
	[SerializeField]
	public FadeCompleteCallback _CallBack;
	[SerializeField]
	public AnimationCurve _Curve;
	[SerializeField]
	public bool _FrameRateDependant;
	private GUITexture mGUITexture;	  
                            // reference to the texture component

	//*************
	//private variables
	private Vector4 mV4StartColor = new Vector4(0,0,0,0);
	private Vector4 mV4EndColor = new Vector4(0, 0, 0, 0);
	private Vector4 mV4ColorDifference = new Vector4(0, 0, 0, 0);
	private Vector4 mV4CurrentColor = new Vector4(0, 0, 0, 0);
	private Color mCurrentColor = new Color(0, 0, 0, 0);
	private float mfTime;
	private bool mAnimationActive;
	private float mfRate = 1.0f;

	public delegate void FadeCompleteCallback();

	void Start()
	{
		//get attached texture component
		mGUITexture = GetComponent<GUITexture> ();	

		//set frame rate to 50 FPS
		Application.targetFrameRate = 50;

		// The starting colour is read from the texture once, in Start, so colour changes made to
		// it after Start are ignored by the fade.
		Color lColor = new Color(0, 0, 0, 1);
		lColor = mGUITexture.color;				//get color of texture component
		mV4StartColor.Set (lColor.r, lColor.g, lColor.b, lColor.a);
		mV4EndColor.Set (_EndColor.r, _EndColor.g, _EndColor.b, _EndColor.a);

		//calculate start and end color vectors
		mV4ColorDifference.Set (
			mV4EndColor.x - mV4StartColor.x,	
			mV4EndColor.y - mV4StartColor.y,
			mV4EndColor.z - mV4StartColor.z,
			mV4EndColor.w - mV4StartColor.w);
			
		mV4CurrentColor.Set (lColor.r, lColor.g, lColor.b, lColor.a);
		mCurrentColor.r = mV4CurrentColor.x;
		mCurrentColor.g = mV4CurrentColor.y;
		mCurrentColor.b = mV4CurrentColor.z;
		mCurrentColor.a = mV4CurrentColor.w;

		//if duration is set, calculate rate
		if (_Duration > 0.0f)
		{
			// With a zero or negative duration the rate stays 1, but Update completes on the first
			// frame anyway because mfTime reaches _Duration at once.
			mfRate = 1.0f / _Duration;
		}

		//set private variables to allow animation
		mfTime = 0.0f;
		mAnimationActive = true;
	}

	public void PerformAnimation()
	{
		//calculate color
		float val = _Curve.Evaluate (mfTime * mfRate);

		mV4CurrentColor.x = mV4StartColor.x + mV4ColorDifference.x * val;
		mV4CurrentColor.y = mV4StartColor.y + mV4ColorDifference.y * val;
		mV4CurrentColor.z = mV4StartColor.z + mV4ColorDifference.z * val;
		mV4CurrentColor.w = mV4StartColor.w + mV4ColorDifference.w * val;

		mCurrentColor.r = mV4CurrentColor.x;
		mCurrentColor.g = mV4CurrentColor.y;
		mCurrentColor.b = mV4CurrentColor.z;
		mCurrentColor.a = mV4CurrentColor.w;

		//assign color to texture
		if (mGUITexture != null)
		{
			mGUITexture.color = mCurrentColor;
		}
	}

	void Update()
	{
		if (mAnimationActive)
		{		
			//increment timer once per frame
			if (_FrameRateDependant)
			{
				mfTime += Time.deltaTime;
			}
			else
			{
				// Fixed step that assumes the 50 FPS target set in Start; on slower frames the
				// fade lasts longer in real time.
				mfTime += 0.02f; // 50 frames per second
			}

			// The final frame does not apply the end colour, because the object is destroyed
			// instead.
			if (mfTime >= _Duration)
			{	
				//Animation has completed
				AnimationCompleted();
			}
			else
			{
				//perform the animation
				PerformAnimation();
			}
		}
	}	

	private void AnimationCompleted()
	{
		//finish animation
		mAnimationActive = false;

		//destroy fader component and gameobject
		Destroy(gameObject);

		//fire event if required
		if (_CallBack != null)
		{
			// Runs after Destroy is requested, which Unity defers to the end of the frame, so the
			// callback can still reach this object.
			_CallBack();
		}


	}

}
