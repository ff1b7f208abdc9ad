using UnityEngine;

/// <summary>
/// Test1 declares its own Update, so for this component only "Test1......" is logged.
/// </summary>
public class Test1 : Test2 {

	// Update is called once per frame
	void Update () {

        Debug.Log("Test1......");
	}
}
