/*
 * On every enable, hides all children of the platform and shows one chosen at random. Before six
 * spawns, only children 0 to 6 can be picked.
 */
using UnityEngine;

public class JumpJump_Platform : MonoBehaviour
{
    private void OnEnable()
    {
        int _num = 0;
        if (JumpJump_GameManager.spawnCounter < 6)
        {
            _num = Random.Range(0, 7);
        }
        else
        {
            _num = Random.Range(0, transform.childCount);
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        transform.GetChild(_num).gameObject.SetActive(true);
    }
}
