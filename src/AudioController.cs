/*
 * Plays background music on the object's required AudioSource and UI sounds on a second
 * AudioSource added at Awake. It reacts to game-state, run-start and road-theme events by
 * cross-fading: an event sets _nextMusic and raises the fade-out flag, then Update runs
 * fadeOutMusic until volume is low, swaps and plays the clip, and hands over to fadeInMusic.
 * Update also moves the music pitch toward a goal computed from player speed in one of three
 * modes. The static instance is set in Awake, and the event subscriptions made there are removed
 * in OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour {

    /// <summary>
    /// Only the continuous and progressive flags are read in Update, where continuous wins because
    /// it is tested first in an else-if. The per-stage flag is read only when a theme change
    /// completes.
    /// </summary>
    public bool SetPitchContinuously
    {
        get { return setPitchContinuously; }
        set { setPitchContinuously = value; }
    }

    public bool SetPitchProgressively
    {
        get { return setPitchProgressively; }
        set { setPitchProgressively = value; }
    }

    public bool SetPitchPerStage
    {
        get { return setPitchPerStage; }
        set { setPitchPerStage = value; }
    }


    public bool setPitchContinuously = false;
    public bool setPitchProgressively = false;
    public bool setPitchPerStage = false;

    public AudioSource uiAudio;

    public float MaxPitch
    {
        get { return maxPitch; }
        set { maxPitch = value; }
    }

    public float PitchLerp
    {
        get { return pitchLerp; }
        set { pitchLerp = value; }
    }

    public string charShopMusic;
    public float maxPitchChangePerProgress = .2f;
    public float maxPitch = 1.5f;
    public float pitchLerp = 25.0f;
    public string titleMusic = string.Empty;
    public float menuMusicLerp = 3.0f;
    public float gameMusicLerp = 1.0f;
    /// <summary>
    /// Rate for both fades; it is switched to menuMusicLerp by menu-state changes and to
    /// gameMusicLerp when a run is prepared.
    /// </summary>
    private float _musicLerp = 1.0f;

    private float goalPitch = 1.0f;
    /// <summary>
    /// Fraction of the current clip played since the last progressive pitch step; it wraps at 1.0.
    /// </summary>
    private float progress = 0;

    private bool _isFadingOutMusic = false;
    private bool _isFadingInMusic = false;
    private int _nextThemeMusicIndex = 0;
    private string _nextMusic;
    /// <summary>
    /// Holds whichever instance ran Awake last.
    /// </summary>
    private static AudioController _instance;

    void Awake()
    {
        _instance = this;
        GameController.OnPrepareRun += onPrepareRun;
        RoadController.OnThemeChangeCompleted += onThemeChangeCompleted;
        GameController.OnGameFinishedDistance += onGameFinishedDistance;
        GameController.OnGameStateChanged += onGameStateChanged;
        uiAudio = gameObject.AddComponent<AudioSource>();
    }


    void OnDestroy()
    {
        GameController.OnPrepareRun -= onPrepareRun;
        RoadController.OnThemeChangeCompleted -= onThemeChangeCompleted;
        GameController.OnGameFinishedDistance -= onGameFinishedDistance;
        GameController.OnGameStateChanged -= onGameStateChanged;
    }


	// Use this for initialization
	void Start () {
        // The title clip is looked up by name, so titleMusic must match a name AudioContainer
        // knows.
        GetComponent<AudioSource>().clip = AudioContainer.getMusic (titleMusic);
        GetComponent<AudioSource>().Play();
	}
	
	// Update is called once per frame
	void Update () {
        // Fade-out runs before fade-in, so when fade-out swaps the clip and raises the fade-in
        // flag, fade-in starts in the same frame.
        fadeOutMusic();
        fadeInMusic();

        if (setPitchContinuously && GameController.GetInstance().currentGameState == GameController.gameState.playing) {
            // Maps speed linearly from the start-to-max range onto a pitch of 1 to maxPitch. For
            // example, with start 10, max 20, speed 15 and maxPitch 1.5: (20-15)/(20-10)=0.5, then
            // 1-0.5=0.5, so the goal is 1+0.5*0.5=1.25.
            goalPitch = 1.0f+(maxPitch-1.0f)*(1.0f-((GlobalSettings.GetInstance().playerSpeedMax-GameController.GetInstance().playerController.playerSpeed)/(GlobalSettings.GetInstance().playerSpeedMax-GlobalSettings.GetInstance().playerSpeedStart)));
        }
        else if (setPitchProgressively && GetComponent<AudioSource>().isPlaying){
            // Clip length divided by pitch is the real-time length of one pass, so progress gains
            // the share of a pass played this frame.
            progress+=Time.deltaTime/(GetComponent<AudioSource>().clip.length/GetComponent<AudioSource>().pitch);

            if (progress > 1.0f){
                progress-=1.0f;
                if (GameController.GetInstance().currentGameState == GameController.gameState.playing) {
                    goalPitch = 1.0f+(maxPitch-1.0f)*(1.0f-((GlobalSettings.GetInstance().playerSpeedMax-GameController.GetInstance().playerController.playerSpeed)/(GlobalSettings.GetInstance().playerSpeedMax-GlobalSettings.GetInstance().playerSpeedStart)));
                    // Limits each step to maxPitchChangePerProgress above the current pitch and
                    // never below 1. At pitch 1.0 with the default 0.2, the goal is at most 1.2
                    // for this pass.
                    goalPitch = Mathf.Clamp(goalPitch,1.0f,GetComponent<AudioSource>().pitch+maxPitchChangePerProgress);
                }
            }
        }
	    if (GetComponent<AudioSource>().pitch != goalPitch && GetComponent<AudioSource>().isPlaying)
	    {
	        // The factor is deltaTime*0.001*pitchLerp, so it stays very small: at 60 fps with
	        // pitchLerp 25 it is about 0.0004 per frame, which makes pitch drift slowly.
	        GetComponent<AudioSource>().pitch = Mathf.Lerp(GetComponent<AudioSource>().pitch,goalPitch,Time.deltaTime*.001f*pitchLerp);
	    }
	}

    private void fadeOutMusic()
    {
        if (!_isFadingOutMusic)
            return;

        // The clip is swapped only once volume has dropped to 0.1 or below; until then volume is
        // lowered toward zero each frame.
        if (GetComponent<AudioSource>().volume > .1f){
            GetComponent<AudioSource>().volume = Mathf.Lerp(GetComponent<AudioSource>().volume, 0.0f, Time.deltaTime*_musicLerp);
        }
        else {
            // With no next clip set, the fade stops here and volume stays at the low level with no
            // fade-in.
            if (!string.IsNullOrEmpty(_nextMusic))
            {
                GetComponent<AudioSource>().clip = AudioContainer.getMusic (_nextMusic);
                GetComponent<AudioSource>().Play();
                _isFadingInMusic = true;
            }
            _isFadingOutMusic = false;
        }

    }

    private void fadeInMusic()
    {
        if (!_isFadingInMusic)
            return;

        float musicVolume= PlayerData.settingsMusicVolume;
        // Lerp only approaches its target, so the fade ends once volume is within 0.01 of the
        // player's music setting.
        if (GetComponent<AudioSource>().volume <= musicVolume-.01f) {
            GetComponent<AudioSource>().volume = Mathf.Lerp(GetComponent<AudioSource>().volume, musicVolume, Time.deltaTime*_musicLerp);
        }
        else {
            _isFadingInMusic = false;
        }
    }


    private void onPrepareRun()
    {
        // A new run cancels any pending fades, puts the music volume back and resets pitch, so the
        // first theme's music starts at full volume and normal speed.
        _isFadingInMusic = false;
        _isFadingOutMusic = false;
        GetComponent<AudioSource>().volume = PlayerData.settingsMusicVolume;
        GetComponent<AudioSource>().pitch = 1.0f;
        goalPitch = 1.0f;
        progress = 0;
        // Game fades use gameMusicLerp until a menu state switches the rate back.
        _musicLerp = gameMusicLerp;
        // The run always begins on the first road theme's music.
        GetComponent<AudioSource>().clip = AudioContainer.getMusic (RoadController.GetInstance().roadThemes[0].BGM);
        GetComponent<AudioSource>().Play();
    }

    private void onGameStateChanged(GameController.gameState lastGameState,GameController.gameState currentGameState)
    {
        // Leaving the mission report leads back to the title track unless it is already playing.
        // When titleMusic is empty, the fade-out still starts and _nextMusic keeps whatever it
        // already held.
        if (lastGameState == GameController.gameState.missionReport) {
            _musicLerp = menuMusicLerp;
            if (GetComponent<AudioSource>().clip != null && GetComponent<AudioSource>().clip.name != titleMusic)
            {
                _isFadingInMusic = false;
                _isFadingOutMusic = true;
                if (!string.IsNullOrEmpty(titleMusic))
                {
                    _nextMusic = titleMusic;
                }
            }
        }
        // Entering the title state applies the same switch to the title track.
        if (currentGameState == GameController.gameState.title) {
            _musicLerp = menuMusicLerp;
            if (GetComponent<AudioSource>().clip != null && GetComponent<AudioSource>().clip.name != titleMusic)
            {
                _isFadingInMusic = false;
                _isFadingOutMusic = true;
                if (!string.IsNullOrEmpty(titleMusic))
                {
                    _nextMusic = titleMusic;
                }
            }
        }
        // The shop track is used only when it is named and not already playing.
        if (currentGameState == GameController.gameState.characterStore 
            && !string.IsNullOrEmpty (charShopMusic) 
            && GetComponent<AudioSource> ().clip != null 
            && GetComponent<AudioSource> ().clip.name != charShopMusic) 
        {
            _musicLerp = menuMusicLerp;
            _isFadingInMusic = false;
            _isFadingOutMusic = true;
            _nextMusic = charShopMusic;
        }
    }
    private void onThemeChangeCompleted(RoadTheme rt)
    {
        // A missing clip or a clip whose name differs from the theme's BGM starts a cross-fade to
        // that theme's track.
        if (GetComponent<AudioSource>().clip == null || rt.BGM != GetComponent<AudioSource>().clip.name){
            _nextMusic = RoadController.GetInstance().roadThemes[rt.themeIndex].BGM;
            _isFadingOutMusic = true;
            _isFadingInMusic = false;
        }
        if (setPitchPerStage){
            // In per-stage mode the goal pitch is set once per theme change, using the same speed
            // mapping as continuous mode.
            goalPitch = 1.0f+(maxPitch-1.0f)*(1.0f-((GlobalSettings.GetInstance().playerSpeedMax-GameController.GetInstance().playerController.playerSpeed)/(GlobalSettings.GetInstance().playerSpeedMax-GlobalSettings.GetInstance().playerSpeedStart)));
        }
    }

    private void onGameFinishedDistance(int distance)
    {

    }

    public static AudioController GetInstance()
    {
        return _instance;
    }


    private void play_ui_on_off_items()
    {
        // UI sounds use the separate source, so they do not change the music's volume or pitch.
        uiAudio.PlayOneShot (AudioContainer.getAudioClip ("ui_on_off_items"));
    }
}
