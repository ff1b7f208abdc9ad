/*
 * Scrolls the main texture offset by UVScroll units per second, accumulating the offset in mCurUV.
 */
using UnityEngine;

public class ChangeUV : MonoBehaviour
{
    public Vector2 UVScroll = new Vector2(0f, 1f);
    Vector2 mCurUV = new Vector2(0f, 0f);

    void Start()
    {

    }

    void Update()
    {
        mCurUV.Set(mCurUV.x + UVScroll.x * Time.deltaTime, mCurUV.y + UVScroll.y * Time.deltaTime);
        GetComponent<Renderer>().material.mainTextureOffset = mCurUV;
    }
}
