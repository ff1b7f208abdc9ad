using UnityEngine;

public class DALVORIXDataHandler : MonoBehaviour {

    /// <summary>
    /// Static counter, shared by all instances, starting at 0.
    /// </summary>
    public static int _PathCount = 0;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
