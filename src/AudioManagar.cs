/*
 * Plays the game's background music and sound effects through one shared instance that other
 * scripts reach via the static instance field. When it starts, and after each scene load, it picks
 * the background clip from the active scene's name. ManageAudio then starts or stops the looping
 * sources according to the mute flag. Each effect method plays its own AudioSource only while mute
 * is false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//Best way is to have an AudioManagar in first scene , After doing this you could add another game object as child 
//to manage Music and Sound in different scenes, so that you don't have to load different Audios for each scene 

public class AudioManagar : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so a later AudioManagar replaces the one callers reach.
    /// </summary>
    public static AudioManagar instance;

    /// <summary>
    /// Checked by every Play method and by ManageAudio. Change it through MuteAudio so the
    /// background and shooting sources are stopped or restarted to match.
    /// </summary>
    public bool mute;

    [Header("BackGround Sounds")]
    public AudioClip startmenuAudioClip;
    public AudioClip gamePlayAudioClip;
    public AudioClip endScreenAudioClip;

    [Header("Generic AudioSources")]
    public AudioSource backGroundAudioSource;
    public AudioSource buttonSoundAudioSource;

    [Header("GamePlay AudioSources")]
    public AudioSource shootingAudioSource;
    public AudioSource successShotAudioSource;
    public AudioSource bubbleHookAudioSource;
    public AudioSource timerAlertAudioSource;
    public AudioSource overflowAudioSource;

    [Header("PowerUp AudioSources")]
    public AudioSource bombPowerUpAudioSource;
    public AudioSource firePowerUpAudioSource;
    public AudioSource colorPowerUpAudioSource;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (!PlayerPrefs.HasKey("Mute"))
        {
            PlayerPrefs.SetInt("Mute", 0);
            PlayerPrefs.Save();
        }
        // This already runs ManageAudio with whatever mute held from the inspector. Mute is then
        // forced to false and ManageAudio runs again, so the background and shooting sources end
        // up playing.
        ChangeBackGroundAudioClipAsPerScenes();
        mute = false;
        ManageAudio();
    }

    private void CheckMute()
    {
        if (PlayerPrefs.GetInt("Mute") == 0)
        {
            mute = false;
        }
        else
        {
            mute = true;
        }
    }

    /// <summary>
    /// Play restarts a source from its beginning, so each unmuted call restarts the background
    /// track and the shooting sound. Muting also stops the timer alert, but unmuting does not
    /// restart it.
    /// </summary>
    void ManageAudio()
    {
        if (mute)
        {
            backGroundAudioSource.Stop();
            shootingAudioSource.Stop();
            timerAlertAudioSource.Stop();
        }
        else
        {
            backGroundAudioSource.Play();
            shootingAudioSource.Play();
        }

    }

    /// <summary>
    /// Unity calls this after a scene loads, so the background clip follows scene changes.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {

        ChangeBackGroundAudioClipAsPerScenes();

    }

    /// <summary>
    /// Scene names must match exactly, and any other scene keeps the previous clip. For example,
    /// loading EndScene stops the timer alert, swaps in endScreenAudioClip, and lets ManageAudio
    /// restart the background unless muted.
    /// </summary>
    private void ChangeBackGroundAudioClipAsPerScenes()
    {
        if (SceneManager.GetActiveScene().name == "StartSceen")
        {
            backGroundAudioSource.clip = startmenuAudioClip;
        }

        else if ((SceneManager.GetActiveScene().name == "GamePlay") || (SceneManager.GetActiveScene().name == "TutorialScene"))
        {
            backGroundAudioSource.clip = gamePlayAudioClip;
        }

        else if (SceneManager.GetActiveScene().name == "EndScene")
        {
            StopTimerAlertSound();
            backGroundAudioSource.clip = endScreenAudioClip;
        }

        ManageAudio();
    }

    /// <summary>
    /// Does not write the Mute preference, so the choice lasts only for this run.
    /// </summary>
    public void MuteAudio(bool muteAudio)
    {
        Debug.Log("MuteAudio");
        mute = muteAudio;
        ManageAudio();
    }

    public void PlayShootSound()
    {
        if (!mute)
        {
            shootingAudioSource.Play();
        }
    }

    public void PlayButtonSound()
    {
        if (!mute)
        {
            buttonSoundAudioSource.Play();
        }
    }

    /// <summary>
    /// PowerType values other than these three play nothing.
    /// </summary>
    public void PlayPlowerUpSound(PowerType powerType)
    {
        if (!mute)
        {
            switch (powerType)
            {
                case PowerType.BOMB:
                    bombPowerUpAudioSource.Play();
                    break;
                case PowerType.FIREBALL:
                    firePowerUpAudioSource.Play();
                    break;
                case PowerType.WILD_CARD_BUBBLE:
                    colorPowerUpAudioSource.Play();
                    break;
            }

        }

    }

    public void PlayBubbleHookSound()
    {
        if (!mute)
        {
            bubbleHookAudioSource.Play();
        }

    }

    public void PlaySuccessMoveSound()
    {
        if (!mute)
        {
            successShotAudioSource.Play();
        }
    }

    public void PlayOverFlowSound()
    {
        if (!mute)
        {
            overflowAudioSource.Play();
        }

    }

    public void PlayTimerAlertSound()
    {
        if (!mute)
        {
            // PlayDelayed takes seconds, so the alert begins six seconds after this call.
            timerAlertAudioSource.PlayDelayed(6);
        }

    }

    /// <summary>
    /// Runs regardless of mute.
    /// </summary>
    public void StopTimerAlertSound()
    {
        timerAlertAudioSource.Stop();
    }
}
