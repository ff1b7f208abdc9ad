/*
 * Spins about the z axis at _Speed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    public float _Speed;
	
	void Update ()
    {
        transform.Rotate(0.0f, 0.0f, _Speed * Time.deltaTime);
	}

    public void SetParameters(float tSpeed)
    {
        _Speed = tSpeed;
    }
}
