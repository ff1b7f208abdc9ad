/*
 * Keeps this game object alive across scene loads, starting in Awake.
 */
using UnityEngine;

public class DontDestroyOnStart : MonoBehaviour {
    private void Awake() {
        DontDestroyOnLoad(gameObject);
    }
}
