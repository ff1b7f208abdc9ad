/*
 * Pulses the indicator's x and y scale along an animation curve until the player touches, and
 * keeps it under the paddle's x position every frame.
 */
using UnityEngine;

public class TouchIndicatorScript : MonoBehaviour
{

    public Transform _Paddle;
    public AnimationCurve _Curve;

    Vector3 _Scale = new Vector3(0f, 0f, 0f);
    Vector3 _CurrentScale = new Vector3(0f, 0f, 0f);

    bool _PlayerTouched;

    private float mfTime;

    private int miTime;
    // Use this for initialization
    void Start()
    {
        mvInitPos = this.transform.position;
        _Scale = this.gameObject.transform.localScale;
        _CurrentScale = _Scale;
    }

    private Vector3 mvInitPos;
    // Update is called once per frame
    void Update()
    {
        if (_PlayerTouched == false)
        {
            float time = _Curve.Evaluate(mfTime);
            _CurrentScale.x = _Scale.x * time;
            _CurrentScale.y = _Scale.y * time;
            this.gameObject.transform.localScale = _CurrentScale;

            mfTime += Time.deltaTime;
            miTime = (int)mfTime;

            // Time wraps back by its whole part once it reaches 2: 2.03 becomes 0.03, so the curve
            // is read over roughly 0 to 2.
            if (mfTime >= 2f)
            {
                mfTime -= miTime;
            }
        }

        // Only x follows the paddle, while y and z keep their starting values.
        mvInitPos.x = _Paddle.position.x;
        this.gameObject.transform.position = mvInitPos;
    }

    public void PlayerTouched()
    {
        this.gameObject.transform.localScale = _Scale;
        _PlayerTouched = true;
        mfTime = 0f;
    }

    /// <summary>
    /// Restarts the pulse from the curve's start. The scale changes on the next Update.
    /// </summary>
    public void Reset()
    {
        _PlayerTouched = false;
        mfTime = 0f;
    }
}
