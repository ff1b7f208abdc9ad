/*
 * Deactivates the parent GameObject, which hides everything under that parent.
 */
using UnityEngine;

public class JumpJump_PlusEffect : MonoBehaviour
{
    public void DisableEffect()
    {
        transform.parent.gameObject.SetActive(false);
    }
}
