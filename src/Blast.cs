/*
 * Plays a one-shot color fade on the object's material and then parks the object away from play so
 * it can be reused. BeginAnimation takes the material's current RGB with alpha 0 as the start and
 * _EndColor as the target; Update advances normalized time and PerformAnimation blends along
 * _Curve. When time reaches 1 the final color is applied and the object moves to mSpawnPoint, the
 * same point BlastManager spawns its pool at.
 */
using UnityEngine;


public class Blast : MonoBehaviour
{
	public bool    _FrameRateDependant;
	
	public AnimationCurve _Curve;
	
	
	private Material mMaterial ;

	public float _Duration = 1.0f;

	protected float mfTime;

	protected float mfRate = 1.0f;

	protected int miTime;

	protected bool mAnimationActive;

	public Color _EndColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	private Vector4 mV4StartColor = new Vector4(0, 0, 0, 0);
	private Vector4 mV4EndColor = new Vector4(0, 0, 0, 0);
	private Vector4 mV4ColorDifference = new Vector4(0, 0, 0, 0);
	private Vector4 mV4CurrentColor = new Vector4(0, 0, 0, 0);

	private Color mCurrentColor = new Color(0, 0, 0, 0);
	
	private Vector3 mSpawnPoint = new Vector3(100,0,0);
	
	public void BeginAnimation()
	{
		mfTime = 0;

		// _Duration must be non-zero; 0.5 gives a rate of 2, so the fixed 0.02 step finishes in 25
		// frames.
		mfRate = 1.0f / _Duration;
		Color StartColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	
		// Renderer.material gives this renderer its own material instance, so the fade does not
		// alter other objects sharing that material.
		mMaterial = gameObject.GetComponent<Renderer>().material;
		
		if(mMaterial != null)
		{
			StartColor = mMaterial.color;
			StartColor.a = 0;	
		}
		
		mV4StartColor.Set(StartColor.r, StartColor.g, StartColor.b, StartColor.a);
		mV4EndColor.Set(_EndColor.r, _EndColor.g, _EndColor.b, _EndColor.a);
		mV4ColorDifference.Set(mV4EndColor.x - mV4StartColor.x, mV4EndColor.y - mV4StartColor.y, mV4EndColor.z - mV4StartColor.z, mV4EndColor.w - mV4StartColor.w);

		mV4CurrentColor.Set(StartColor.r, StartColor.g, StartColor.b, StartColor.a);

		mCurrentColor.r = mV4CurrentColor.x;
		mCurrentColor.g = mV4CurrentColor.y;
		mCurrentColor.b = mV4CurrentColor.z;
		mCurrentColor.a = mV4CurrentColor.w;

		mAnimationActive = true;
	}
	

	public void PerformAnimation()
	{
		// The curve is sampled at normalized time 0..1 and scales the start-to-end difference, so
		// curve values above 1 overshoot _EndColor.
		float lfPercentage = _Curve.Evaluate(mfTime);

		mV4CurrentColor.x = mV4StartColor.x + (mV4ColorDifference.x * lfPercentage);
		mV4CurrentColor.y = mV4StartColor.y + (mV4ColorDifference.y * lfPercentage);
		mV4CurrentColor.z = mV4StartColor.z + (mV4ColorDifference.z * lfPercentage);
		mV4CurrentColor.w = mV4StartColor.w + (mV4ColorDifference.w * lfPercentage);

		mCurrentColor.r = mV4CurrentColor.x;
		mCurrentColor.g = mV4CurrentColor.y;
		mCurrentColor.b = mV4CurrentColor.z;
		mCurrentColor.a = mV4CurrentColor.w;
		
		if(mMaterial !=null)
		{
			mMaterial.color = mCurrentColor;
		} 
	}
	
	void Update()
	{
		if(mAnimationActive)
		{
			if(_FrameRateDependant)
			{
				mfTime = mfTime + (mfRate * Time.deltaTime);
			}
			else
			{
				// A fixed step per frame, so in this mode the real duration depends on frame rate.
				mfTime = mfTime + (mfRate * 0.02f);
			}
			
			if(mfTime >= 1.0f)
			{
				// Clamping to 1 makes the last frame land exactly on the curve's end value before
				// the animation stops.
				mfTime = 1.0f;
				PerformAnimation();
				mAnimationActive = false;
				transform.position = mSpawnPoint;
			}
			else
			{
				PerformAnimation();
			}
		}

	}

}
