using UnityEngine;

public class ReSize : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Orthographic half-height follows pixel height: 1080 px gives 5.4, so one unit spans 100
        // pixels.
        GetComponent<Camera>().orthographicSize = Screen.height / 200.0f;
    }
	
}
