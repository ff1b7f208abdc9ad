using UnityEngine;

/// <summary>
/// This holds a box array only and has no behaviour.
/// </summary>
public class music : MonoBehaviour {
    public GameObject[] _box;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
