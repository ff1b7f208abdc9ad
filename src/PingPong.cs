using System;
using UnityEngine;

/// <summary>
/// Moves the object back and forth along Y from its start position, covering _MovementLength scaled
/// by _PosDir.
/// </summary>
public class PingPong : MonoBehaviour
{
    public float _MovementLength = 5.0f;	//For how long the GameObject should travel in an axis
    public float _PosDir;
	public float _MovementSpeed;			//How fast the Object travels

    private Vector3 mvInitPos;
    private Vector3 mvPos;

	// Use this for initialization
	void Start ()
    {
        mvInitPos = transform.position;
        mvPos = mvInitPos;
        
	}
	
	// Update is called once per frame
	void Update ()
    {
        // A negative _PosDir moves the object below its start; Time.time is global, so objects
        // with equal settings stay in phase.
        mvPos.y = mvInitPos.y + (_PosDir * Mathf.PingPong(Time.time * _MovementSpeed, _MovementLength));
        transform.position = mvPos;
	}

    public void SetParameters(float tPosDir, float tMovementSpeed, float tMovementLength)
    {
        _PosDir = tPosDir;
        _MovementSpeed = tMovementSpeed;
        _MovementLength = tMovementLength;
    }
}
