/*
 * Loads the scene at build index 1 when PlayGame is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class JumpJUmp_Tutorial : MonoBehaviour
{
    public void PlayGame()
    {
        SceneManager.LoadScene(1);
    }
}
