/*
 * Once 1.1 seconds have passed since Start, snaps the target transform of CScale3dCurve to its
 * destination scale and destroys this object.
 */
using UnityEngine;

public class ScalingFactor : MonoBehaviour
{

    float mTime = 0;

    float _TimeInterval = 1.1f;


    void Start()
    {
        mTime = Time.time;

    }
    void Update()
    {
        if (Time.time - mTime > _TimeInterval)
        {
            GetComponent<CScale3dCurve>().mGameObjTransform.localScale = GetComponent<CScale3dCurve>()._DestinationScale;
            // The whole GameObject is destroyed, so the check in Update runs only once.
            Destroy(gameObject);
        }
    }
}
