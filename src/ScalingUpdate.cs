/*
 * Stretches this object's height by the screen's aspect ratio relative to a 3:4 portrait reference
 * and shifts it down slightly, once at Start.
 */
using UnityEngine;

public class ScalingUpdate : MonoBehaviour
{
    float mNormalRatio;
    float mCurrentRatio;
    float mRatio;


    void Start()
    {

        mNormalRatio = 0.75f;
        Debug.Log("mNormalRatio " + mNormalRatio);

        mCurrentRatio = (float)Screen.width / Screen.height;
        Debug.Log("mCurrentRatio " + mCurrentRatio);

        // Example: a 1080x1920 screen gives a current ratio of 0.5625 and mRatio of 0.75. The y
        // scale is then multiplied by 0.825 and y drops by 0.025.
        mRatio = mCurrentRatio / mNormalRatio;

        Debug.Log("mRatio " + mRatio);

        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * mRatio * 1.1f, transform.localScale.z);

        transform.position = new Vector3(transform.position.x, transform.position.y - (mRatio / 30), transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
