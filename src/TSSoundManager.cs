/*
 * Plays music and sound effects and keeps the speaker icon in step with the sound setting stored
 * in TSHelper. Every playback call checks that setting first, and toggling it saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TSSoundManager : MonoBehaviour
{
	public static TSSoundManager Instance;

	public AudioSource music_source;

	public AudioSource sfx_source;

	public AudioClip[] sfx;

	public Image sound_Image;

	public Sprite music_on;

	public Sprite music_off;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		sound_Image.sprite = ((!TSHelper.isSoundEnabled) ? music_off : music_on);
	}

	public void PlayMusic()
	{
		if (TSHelper.isSoundEnabled)
		{
			music_source.Play();
		}
	}

	public void StopMusic()
	{
		music_source.Stop();
	}

	public void PlaySFX(SFX sfxIndex)
	{
		if (TSHelper.isSoundEnabled)
		{
			// The enum value indexes the clip array, so sfx must list its clips in SFX order.
			sfx_source.clip = sfx[(int)sfxIndex];
			sfx_source.Play();
		}
	}

	public void InitSoundState()
	{
		sound_Image.sprite = ((!TSHelper.isSoundEnabled) ? music_off : music_on);
	}

	public void SetSoundState()
	{
		// The click plays only when sound is on, and the icon is refreshed after it.
		PlaySFX(SFX.button);
		sound_Image.sprite = ((!TSHelper.isSoundEnabled) ? music_off : music_on);
	}

	public void ToggleSoundState()
	{
		if (TSHelper.isSoundEnabled)
		{
			TSHelper.isSoundEnabled = false;
			sound_Image.sprite = music_off;
			StopMusic();
		}
		else
		{
			TSHelper.isSoundEnabled = true;
			sound_Image.sprite = music_on;
			PlayMusic();
		}
		TSHelper.SaveSoundState();
	}
}
