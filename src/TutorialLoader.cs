using UnityEngine;

/// <summary>
/// Contains no behaviour; both Unity callbacks are empty.
/// </summary>
public class TutorialLoader : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
