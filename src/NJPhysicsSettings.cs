/*
 * Sets global 2D gravity, the fixed physics step and the largest allowed frame delta on Awake.
 */
using UnityEngine;

public class NJPhysicsSettings : MonoBehaviour
{
    void Awake()
    {
        Physics2D.gravity = new Vector2(0, -30f);
        Time.fixedDeltaTime = 0.02f;
        Time.maximumDeltaTime = 1f / 3f;
    }
}
