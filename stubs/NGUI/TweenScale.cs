// Stand-in for NGUI's TweenScale: while enabled it eases the object's local scale from `from` to
// `to` over `duration` seconds, once.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public float duration = 1f;

    float factor;

    public void ResetToBeginning()
    {
        factor = 0f;
        transform.localScale = from;
    }

    public void PlayForward()
    {
        enabled = true;
    }

    void Update()
    {
        factor = duration > 0f ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1f;
        transform.localScale = Vector3.Lerp(from, to, factor);
        if (factor >= 1f)
            enabled = false;
    }
}
