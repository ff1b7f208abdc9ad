/*
 * Spins the object about its local z axis by speed degrees each physics step while rotate is true;
 * with a 0.02 s fixed step, speed 1 gives 50 degrees per second.
 */
using UnityEngine;

public class RotationScript : MonoBehaviour
{
    public bool rotate;
    public float speed = 1;
    
    Transform myTransform;

    void Start()
    {
        myTransform = this.transform;
    }

    void FixedUpdate()
    {
        if (!rotate)
        {
            return;
        }
        myTransform.Rotate(new Vector3(0, 0, speed));
    }    
}
