using UnityEngine;

/// <summary>
/// Holds no behaviour; Start is empty and nothing else is declared.
/// </summary>
public class QualitySetting : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
}
