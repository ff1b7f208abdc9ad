using UnityEngine;

/// <summary>
/// Any first-button press makes the body non-kinematic and gives it one upward push.
/// </summary>
public class ObstacleExplosion : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<Rigidbody>().AddForce(Vector3.up * 100);
        }
    }
}
