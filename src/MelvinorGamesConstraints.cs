using UnityEngine;

public class MelvinorGamesConstraints : MonoBehaviour {

    /// <summary>
    /// Static flag, false by default, shared by all instances.
    /// </summary>
    public static bool _LogEnable = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
