/*
 * Makes the object pulse gently in scale. Every 0.6 s the target scale flips between 1% below and
 * 1% above the starting scale, and each frame the current scale eases toward that target.
 */
using UnityEngine;

public class LessHealthAnimation : MonoBehaviour
{

    // Use this for initialization
    Vector3 mStartScale;
    Vector3 mMinScale;
    Vector3 mMaxScale;
    Vector3 mTargetScale;
    Transform mTransform;
    bool mUp = false;
    public float _AnimationSpeed = 10;
    void Start()
    {
        mTransform = transform;
        mStartScale = mTransform.localScale;
        mMinScale = mTransform.localScale / 1.01f;
        mMaxScale = mTransform.localScale * 1.01f;
        // mUp starts false, so the first toggle aims at the smaller scale.
        InvokeRepeating("ChangeAnimationFollow", 0.0f, 0.6f);
    }

    // Update is called once per frame
    void Update()
    {
        ImageAnimation();
    }

    void ImageAnimation()
    {

        // At 60 fps the factor is 10 × 0.0167 ≈ 0.17 of the remaining gap per frame. Vector3.Lerp
        // clamps t, so a frame of 0.1 s or longer jumps straight to the target.
        mTransform.localScale = Vector3.Lerp(mTransform.localScale, mTargetScale, _AnimationSpeed * Time.deltaTime);
    }

    void ChangeAnimationFollow()
    {
        bool loop = true;
        switch (loop)
        {
            case true:
                // Each call aims at the minimum when mUp was false and at the maximum when it was
                // true, then inverts mUp.
                if (mUp == false)
                {
                    mTargetScale = mMinScale;
                }
                else if (mUp == true)
                {
                    mTargetScale = mMaxScale;
                }
                mUp = !mUp;
                break;
            case false:
                break;
        }
    }
}
