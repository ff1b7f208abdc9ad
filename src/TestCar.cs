/*
 * Test driver for wheel colliders. While the computed speed is under 30, it applies motor torque
 * to the rear wheels, and every frame it forces all four steer angles to zero.
 */
using UnityEngine;

public class TestCAr : MonoBehaviour {

    public WheelCollider _FRwheelCollider;
    public WheelCollider _FLwheelCollider;
    public WheelCollider _RRwheelCollider;
    public WheelCollider _RLwheelCollider;

    float mfValueForCalculateCurrentSpeed;
    float mftoKmperhour = 0.06f;
    

	// Use this for initialization
	void Start () {
        // rpm × 2πr gives metres per minute, and × 0.06 converts that to km/h. For example, r =
        // 0.5 at 100 rpm gives about 18.85, which rounds to 19.
        mfValueForCalculateCurrentSpeed = 2 * Mathf.PI * _RLwheelCollider.radius * mftoKmperhour;
	}
	
	// Update is called once per frame
	void Update () {

        // The torque is never set back to zero, so once applied it stays at 10 even above 30.
        if (Mathf.Round(mfValueForCalculateCurrentSpeed * _RLwheelCollider.rpm) < 30f)
        {
            _RLwheelCollider.motorTorque = 10;
            _RRwheelCollider.motorTorque = 10;
        }
        _FLwheelCollider.steerAngle = 0;
        _FRwheelCollider.steerAngle = 0;
        _RRwheelCollider.steerAngle = 0;
        _RLwheelCollider.steerAngle = 0;
    }
}
