/*
 * Pops an object in by scaling it from zero to _FinalScale along _Curve over _Duration, with the
 * same timing scheme as the Blast fade.
 */
using  UnityEngine;

public class CollectableSpawn : MonoBehaviour
{
    public AnimationCurve _Curve;

    public bool _FrameRateDependant;

    protected float mfTime;

    // Rate = 1.0 / Duration, re-calculated so we don't need to do a less efficient divide calculation every frame
    protected float mfRate = 1.0f;

    protected bool mAnimationActive;

    public Vector3 _FinalScale = new Vector3(0, 0, 0);

    private Vector3 _CurrentScale = new Vector3(0, 0, 0);

    public float _Duration = 1.0f;

    public void BeginAnimation()
    {
        mfTime = 0;

        mfRate = 1.0f / _Duration;

        _CurrentScale.Set(0, 0, 0);
        // Scale is collapsed to zero at once so the object does not show at full size before the
        // first animated frame.
        gameObject.transform.localScale = _CurrentScale;

        mAnimationActive = true;
    }

    public void PerformAnimation()
    {
        float lfPercentage = _Curve.Evaluate(mfTime);

        // Each axis is scaled by the curve value: with _FinalScale (2,2,2) and a value of 0.5 the
        // scale is (1,1,1).
        _CurrentScale.x = _FinalScale.x * lfPercentage;
        _CurrentScale.y = _FinalScale.y * lfPercentage;
        _CurrentScale.z = _FinalScale.z * lfPercentage;

        gameObject.transform.localScale = _CurrentScale;
    }

    void Update()
    {
        if (mAnimationActive)
        {
            if (_FrameRateDependant)
            {
                mfTime = mfTime + (mfRate * Time.deltaTime);
            }
            else
            {
                // At rate 1 the fixed 0.02 step takes 50 frames whatever the frame time.
                mfTime = mfTime + (mfRate * 0.02f);
            }

            if (mfTime >= 1.0f)
            {
                // Clamped so the final scale is the curve's end value times _FinalScale.
                mfTime = 1.0f;
                PerformAnimation();
                mAnimationActive = false;
            }
            else
            {
                PerformAnimation();
            }
        }

    }

}
