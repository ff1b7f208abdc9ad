using UnityEngine;

/// <summary>
/// Carries no behaviour; its Start does nothing.
/// </summary>
public class JumpJump_BG : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }
}
