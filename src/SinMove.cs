/*
 * Sways the z rotation toward a sine target of up to 30 degrees either way; the phase rises one
 * degree per frame and the turn is capped at 10 degrees per second.
 */
using UnityEngine;

public class SinMove : MonoBehaviour {

    private float mfSwayAngle;
	
	void Start () {
	
	}
	
	void Update () {
        mfSwayAngle++;
        float amount = Mathf.Sin(mfSwayAngle * Mathf.Deg2Rad);
        Vector3 rot = transform.eulerAngles;

        rot.z = Mathf.MoveTowardsAngle(rot.z, amount * 30, 10 * Time.deltaTime);

        transform.eulerAngles = rot;
    }
}
