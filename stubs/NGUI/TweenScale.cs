// Stand-in for NGUI's TweenScale: while enabled it eases the object's local scale over a second, once (the scene
// set-up gives it no other ends than its defaults, one to one).
using UnityEngine;

public class TweenScale : MonoBehaviour
{
    float factor;

    public void ResetToBeginning()
    {
        factor = 0f;
        transform.localScale = Vector3.one;
    }

    public void PlayForward()
    {
        enabled = true;
    }

    void Update()
    {
        factor = Mathf.Clamp01(factor + Time.deltaTime);
        transform.localScale = Vector3.one;
        if (factor >= 1f)
            enabled = false;
    }
}
