/*
 * Plays background music and sound effects through the AudioSource on each player's own object.
 * MusicPlayer and SoundPlayer each keep volume and mute in PlayerPrefs under their own keys, and
 * play clips by name from an inspector array. A name not in the array is loaded from Resources and
 * appended. SoundManager.Instance lazily builds a SoundManagerImplementation, which finds the
 * "MusicBox" and "SoundFXBox" objects in Awake and forwards play, pause, resume, stop and
 * slow-down calls to the two players. When that object is destroyed, a callback clears the static
 * cache so the next access builds a new one.
 */
using System;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    [HideInInspector]
    public bool _Mute ;
    /// <summary>
    /// Holds the last OnSlowDown state so that GameResumed can bring back the slowed pitch after
    /// GamePaused has set the pitch to 1.
    /// </summary>
    private bool mbSlowDown;

    /// <summary>
    /// _BGMusicArray and _ClipNames are parallel arrays: name i belongs to clip i. Start fills the
    /// names from the clips' asset names, and AddNewClipAndPlayIfPossible grows both arrays
    /// together by one.
    /// </summary>
    public AudioClip[] _BGMusicArray = new AudioClip[0];
    [HideInInspector]
    public string[] _ClipNames = new string[0];
    [HideInInspector]
    public float _Volume = 1.0f;

    /// <summary>
    /// These keys differ from SoundPlayer's keys, so music and effects settings are stored
    /// separately.
    /// </summary>
    string _StorageName = "BGVolume";
    string _MuteName = "BGVolumeMute";

    void Start()
    {

        // On first run no key exists, so the default of 1 is written back, and later runs read the
        // saved level instead.
        _Volume = 1.0f;

        if (_StorageName != string.Empty)
        {
            if (PlayerPrefs.HasKey(_StorageName))
            {
                _Volume = PlayerPrefs.GetFloat(_StorageName);

            }
            else
            {
                PlayerPrefs.SetFloat(_StorageName, _Volume);
            }
        }

        //New Script For BG Music To Handle Mute
        _Mute = false;

        if (_MuteName != string.Empty)
        {
            if (PlayerPrefs.HasKey(_MuteName))
            {
                // Only a stored 1 counts as muted; any other stored int loads as unmuted.
                _Mute = PlayerPrefs.GetInt(_MuteName) == 1 ? true : false;

            }
            else
            {
                PlayerPrefs.SetInt(_MuteName, (_Mute == true) ? 1:0);
            }
        }

        GetComponent<AudioSource>().volume = _Volume;

        // Mute is applied by setting the source volume to 0 while _Volume keeps the user's level,
        // so unmuting can restore it.
        if (_Mute)
        {
            GetComponent<AudioSource>().volume = 0.0f;
        }

        _ClipNames = new string[_BGMusicArray.Length];

        for (int i = 0; i < _BGMusicArray.Length; ++i)
        {
            _ClipNames[i] = _BGMusicArray[i].name;
        }
    }

    public float Volume
    {

        get { return _Volume; }
        // The new level is stored and saved even while muted, but the source stays at 0 until
        // SetMute(false) restores _Volume.
        set
        {

            _Volume = value;
            GetComponent<AudioSource>().volume = _Volume;
            if (_Mute)
            {
                GetComponent<AudioSource>().volume = 0.0f;
            }
            PlayerPrefs.SetFloat(_StorageName, _Volume);
        }


    }

    public void SetMute(bool pStatus)
    {
        _Mute = pStatus;
        // The mute state is saved as 1 or 0 right away, so it survives a restart without a
        // separate save step.
        PlayerPrefs.SetInt(_MuteName, (_Mute==true)?1:0);
        if (_Mute)
        {
            GetComponent<AudioSource>().volume = 0.0f;
        }
        else
        {
            GetComponent<AudioSource>().volume =_Volume;

        }
    }

    public void PlaySound(string fileName)
    {
        bool bFound = false;

        int iIndex = 0;

        // The loop does not stop at the first match, so if a name appears twice the last index
        // wins.
        for (int a = 0; a < _ClipNames.Length; ++a)
        {
            if (_ClipNames[a] == fileName)
            {
                bFound = true;
                iIndex = a;
            }
        }

        if (bFound)
        {
            // Swapping the clip and calling Play restarts playback from the start of the chosen
            // track, replacing whatever was playing.
            GetComponent<AudioSource>().clip = _BGMusicArray[iIndex];
            GetComponent<AudioSource>().Play();

        }
        else
        {

            // A name not in the array falls through to loading from Resources, which also plays
            // the clip if the load succeeds.
            AddNewClipAndPlayIfPossible(fileName, true);
        }

    }

    /// <summary>
    /// Resources.Load looks the name up under a Resources folder. If the result is not an
    /// AudioClip, or anything throws, the method does nothing and the current track keeps playing.
    /// On success the clip becomes a permanent entry, so later calls with the same name hit the
    /// fast array path.
    /// </summary>
    private void AddNewClipAndPlayIfPossible(string pClipName, bool pPlay)
    {

        try
        {
            AudioClip audioClip = null;
            audioClip = Resources.Load(pClipName) as AudioClip;

            if (audioClip != null)
            {
                //Secure copy of both local arrays
                AudioClip[] localBGMassic = _BGMusicArray;
                // Each array is copied into a new one a slot longer. For example, with 3 clips,
                // the new clip and its name both land at index 3.
                _BGMusicArray = new AudioClip[localBGMassic.Length + 1];
                for (int i = 0; i < localBGMassic.Length; ++i)
                {
                    _BGMusicArray[i] = localBGMassic[i];
                }
                //Voila we have new element at the end
                _BGMusicArray[localBGMassic.Length] = audioClip;


                //Secure copy of both local arrays
                string[] localStrings = _ClipNames;
                _ClipNames = new string[localStrings.Length + 1];
                for (int i = 0; i < localStrings.Length; ++i)
                {
                    _ClipNames[i] = localStrings[i];
                }

                // The name is indexed by the clip array's old length, which equals the names
                // array's old length only while the two arrays stay parallel.
                _ClipNames[localBGMassic.Length] = pClipName;

                // The current track is stopped before the new clip is assigned and played.
                Stop();

                GetComponent<AudioSource>().clip = _BGMusicArray[localBGMassic.Length];
                GetComponent<AudioSource>().Play();

            }
            else
            {
            }
        }
        catch
        {
        }

    }
    public void Pause()
    {

        GetComponent<AudioSource>().Pause();
    }
    public void Resume()
    {

        GetComponent<AudioSource>().Play();
    }
    public void Stop()
    {

        GetComponent<AudioSource>().Stop();
    }

    public void OnSlowDown(bool pState)
    {
        if (pState == true)
        {
            // A pitch of 0.5 plays at half speed and one octave lower; 1.0 is normal.
            GetComponent<AudioSource>().pitch = 0.5f;
        }
        else
        {
            GetComponent<AudioSource>().pitch = 1.0f;
        }

        mbSlowDown = pState;
    }

    /// <summary>
    /// The pitch is set back to 1 but mbSlowDown is kept, so GameResumed can bring the slow-down
    /// back.
    /// </summary>
    public void GamePaused()
    {
        GetComponent<AudioSource>().pitch = 1.0f;
    }

    public void GameResumed()
    {
        if (mbSlowDown == true)
        {
            GetComponent<AudioSource>().pitch = 0.5f;
        }
        else
        {
            GetComponent<AudioSource>().pitch = 1.0f;
        }
    }
}


//SoundManager Creation
public class SoundManager
{
    /// <summary>
    /// Cached component. It is null before the first access and again after the cached object is
    /// destroyed.
    /// </summary>
    private static SoundManagerImplementation mInstance = null;

    public static SoundManagerImplementation Instance
    {
        get
        {
            // AddComponent runs Awake at once on the new active object, so the player lookups are
            // done before Instance returns.
            if (mInstance == null)
            {
                GameObject r = new GameObject();
                r.name = typeof(SoundManagerImplementation).Name;
                mInstance = r.AddComponent<SoundManagerImplementation>();

                // The object is a plain new GameObject, so loading a scene destroys it. The
                // callback then clears mInstance so the next access builds a fresh manager for the
                // new scene.
                mInstance._DestroyCallBack = OnDestroyCallBack;
            }

            return mInstance;
        }
    }

    private static void OnDestroyCallBack()
    {
        mInstance = null;
    }

}

//SoundManager Implementation
public class SoundManagerImplementation : MonoBehaviour
{
    public delegate void DestroyCallBack();

    public DestroyCallBack _DestroyCallBack;

    [HideInInspector]
    public SoundPlayer mSoundFXPlayer;
    [HideInInspector]
    public MusicPlayer mBGMusicPlayer;

    //Initialization
    void Awake()
    {
        // GameObject.Find matches the exact name and returns only active objects. If a box or its
        // component is missing, the field stays null.
        GameObject pObjectToBePlayed = GameObject.Find("MusicBox");
        if (pObjectToBePlayed != null)
        {
            mBGMusicPlayer = pObjectToBePlayed.GetComponent<MusicPlayer>();
        }

        pObjectToBePlayed = GameObject.Find("SoundFXBox");
        if (pObjectToBePlayed != null)
        {
            mSoundFXPlayer = pObjectToBePlayed.GetComponent<SoundPlayer>();
        }
    }

    public void PlaySFX(string pString)
    {
        // When the player is null the call is ignored.
        if (mSoundFXPlayer != null)
            mSoundFXPlayer.PlaySound(pString);
        else
        {
        }
    }
    public void PlayBGMusic(string pString)
    {
        if (mBGMusicPlayer != null)
            mBGMusicPlayer.PlaySound(pString);
        else
        {
        }
    }

    public void OnPause()
    {
        if (mSoundFXPlayer != null)
        {
            mSoundFXPlayer.Pause();
        }

        if (mBGMusicPlayer != null)
        {
            mBGMusicPlayer.Pause();
        }
    }
    public void OnResume()
    {
        if (mSoundFXPlayer != null)
        {
            mSoundFXPlayer.Resume();
        }

        if (mBGMusicPlayer != null)
        {
            mBGMusicPlayer.Resume();
        }
    }

    /// <summary>
    /// This method, GamePaused and GameResumed call both players without a null check, so both
    /// boxes must have been found in Awake.
    /// </summary>
    public void OnSlowDown(bool pState)
    {
        mBGMusicPlayer.OnSlowDown(pState);
        mSoundFXPlayer.OnSlowDown(pState);
    }

    public void OnStop()
    {
        if (mSoundFXPlayer != null)
        {
            mSoundFXPlayer.Stop();
        }

        if (mBGMusicPlayer != null)
        {
            mBGMusicPlayer.Stop();
        }
    }

    public void GamePaused()
    {
        mBGMusicPlayer.GamePaused();
        mSoundFXPlayer.GamePaused();
    }

    public void GameResumed()
    {
        mBGMusicPlayer.GameResumed();
        mSoundFXPlayer.GameResumed();
    }

    void OnDestroy()
    {
        if (_DestroyCallBack != null)
        {
            // Calls SoundManager.OnDestroyCallBack, which clears SoundManager's cached instance.
            _DestroyCallBack();
        }
    }
}


/// <summary>
/// Works like MusicPlayer but uses its own PlayerPrefs keys and plays through PlayOneShot. As a
/// result, effects overlap and the source's assigned clip is never changed.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    [HideInInspector]
    public bool _Mute;
    private bool mbSlowDown;

    public AudioClip[] _ArrayClips = new AudioClip[0];
    [HideInInspector]
    public string[] _ClipNames = new string[0];

    [HideInInspector]
    public float _Volume = 1.0f;

    String _StorageName = "SFXVolume";
    String _MuteName = "SFXVolumeMute";

    void Start()
    {
        _Volume = 1.0f;
        if (_StorageName != string.Empty)
        {
            if (PlayerPrefs.HasKey(_StorageName))
            {
                _Volume = PlayerPrefs.GetFloat(_StorageName);
            }
            else
            {
                PlayerPrefs.SetFloat(_StorageName, _Volume);

            }
        }

        _Mute = false;

        if (_MuteName != string.Empty)
        {
            if (PlayerPrefs.HasKey(_MuteName))
            {
                _Mute = PlayerPrefs.GetInt(_MuteName) == 1 ? true : false;

            }
            else
            {
                PlayerPrefs.SetInt(_MuteName, (_Mute == true) ? 1:0);
            }
        }


        GetComponent<AudioSource>().volume = _Volume;
        if (_Mute)
        {
            GetComponent<AudioSource>().volume = 0.0f;
        }

        _ClipNames = new string[_ArrayClips.Length];

        for (int i = 0; i < _ArrayClips.Length; ++i)
        {
            _ClipNames[i] = _ArrayClips[i].name;
        }
    }

    public float Volume
    {
        get { return _Volume; }
        set
        {

            _Volume = value;
            GetComponent<AudioSource>().volume = _Volume;
            if (_Mute)
            {
                GetComponent<AudioSource>().volume = 0.0f;
            }
            PlayerPrefs.SetFloat(_StorageName, _Volume);

        }
    }

    public void SetMute(bool pStatus)
    {
        _Mute = pStatus;

        PlayerPrefs.SetInt(_MuteName, (_Mute == true) ? 1:0);

        if (_Mute)
        {
            GetComponent<AudioSource>().volume = 0.0f;

        }
        else
        {
            GetComponent<AudioSource>().volume = _Volume;
        }
    }

    public void PlaySound(string fileName)
    {
        bool bFound = false;

        int iIndex = 0;

        for (int a = 0; a < _ClipNames.Length; ++a)
        {
            if (_ClipNames[a] == fileName)
            {
                bFound = true;
                iIndex = a;
            }
        }

        if (bFound)
        {
            // PlayOneShot mixes the clip on top of any effect already playing instead of replacing
            // it.
            GetComponent<AudioSource>().PlayOneShot(_ArrayClips[iIndex]);

        }
        else
        {
            AddNewClipAndPlayIfPossible(fileName, true);
        }

    }
    private void AddNewClipAndPlayIfPossible(string pClipName, bool pPlay)
    {

        try
        {
            AudioClip audioClip = null;
            audioClip = Resources.Load(pClipName) as AudioClip;

            if (audioClip != null)
            {
                //Secure copy of both local arrays
                AudioClip[] localArrayClips = _ArrayClips;
                _ArrayClips = new AudioClip[localArrayClips.Length + 1];
                for (int i = 0; i < localArrayClips.Length; ++i)
                {
                    _ArrayClips[i] = localArrayClips[i];
                }
                //Voila we have new element at the end
                _ArrayClips[localArrayClips.Length] = audioClip;


                //Secure copy of both local arrays
                string[] localStrings = _ClipNames;
                _ClipNames = new string[localStrings.Length + 1];
                for (int i = 0; i < localStrings.Length; ++i)
                {
                    _ClipNames[i] = localStrings[i];
                }

                _ClipNames[localArrayClips.Length] = pClipName;

                // There is no Stop here, unlike in MusicPlayer, so earlier effects keep sounding
                // while the newly loaded one plays.
                GetComponent<AudioSource>().PlayOneShot(_ArrayClips[localArrayClips.Length]);
            }
            else
            {
            }
        }
        catch
        {
        }
    }

    public void Pause()
    {

        GetComponent<AudioSource>().Pause();
    }
    public void Resume()
    {

        GetComponent<AudioSource>().Play();
    }
    public void Stop()
    {

        GetComponent<AudioSource>().Stop();
    }

    public void OnSlowDown(bool pState)
    {
        if (pState == true)
        {
            GetComponent<AudioSource>().pitch = 0.5f;
        }
        else
        {
            GetComponent<AudioSource>().pitch = 1.0f;
        }

        mbSlowDown = pState;
    }

    public void GamePaused()
    {
        GetComponent<AudioSource>().pitch = 1.0f;
    }

    public void GameResumed()
    {
        if (mbSlowDown == true)
        {
            GetComponent<AudioSource>().pitch = 0.5f;
        }
        else
        {
            GetComponent<AudioSource>().pitch = 1.0f;
        }
    }
}
