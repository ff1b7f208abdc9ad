using UnityEngine;

public class LockRotation : MonoBehaviour {

    public Vector3 targetRotation;

	// Update is called once per frame
	void Update () {

        // Overwrites the world rotation every frame, cancelling any rotation inherited from
        // parents.
        gameObject.transform.eulerAngles = targetRotation;
    }
}
