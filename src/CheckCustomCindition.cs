/*
 * On Start, calls CustomCondition, whose body is empty; AddCoins is set from the inspector.
 */
using UnityEngine;

public class CheckCustomCindition : MonoBehaviour
{

    public GameObject AddCoins;

	// Use this for initialization
	void Start ()
    {
        CustomCondition();
	}
	

    void CustomCondition()
    {
    }
	void Update ()
    {
	
	}
}
