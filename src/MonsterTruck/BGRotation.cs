/*
 * Spins this object about its local forward axis by half a degree each frame.
 */
using UnityEngine;

namespace MonsterTruck
{
    public class BGRotation : MonoBehaviour
    {
        Vector3 RotationDir;
        float speed = 0.5f;
        void Start()
        {
            // Computed once here, so changing speed after Start has no effect.
            RotationDir = Vector3.forward * speed;
        }

        void Update()
        {
            transform.Rotate(RotationDir);
        }
    }
}
