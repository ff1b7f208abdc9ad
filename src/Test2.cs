using UnityEngine;

/// <summary>
/// Logs every frame when attached directly.
/// </summary>
public class Test2 : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        Debug.Log("Test 2.....");
	}
}
