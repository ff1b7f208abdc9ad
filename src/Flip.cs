using UnityEngine;

public class Flip : MonoBehaviour {
	void Awake(){
		// The rotation set in the editor is discarded when the object loads.
		transform.eulerAngles = new Vector3 (0, 0, 0);
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
