/*
 * Turns about z by _Speed*0.02 degrees per frame, so frame rate sets speed.
 */
using UnityEngine;

public class RotateOnFrameRate : MonoBehaviour {

    public float _Speed;
	
	void Update ()
    {
        transform.Rotate(0.0f, 0.0f, _Speed * 0.02f);
	}
    public void SetParameters(float tSpeed)
    {
        _Speed = tSpeed;
    }
}
