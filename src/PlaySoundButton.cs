/*
 * Gives UI buttons a PlayUIClick target and keeps a private AudioSource field.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaySoundButton : MonoBehaviour {
	private AudioSource audioSource;

	void Awake () {
	}

	public void PlayUIClick()
	{
	}
}
