/*
 * Holds the game's tuning values as inspector-editable fields and exposes them through one static
 * instance. Awake registers the instance and copies the speed and timing fields into private
 * baselines. The set* methods then rescale the public fields from those baselines, so repeated
 * calls replace each other instead of compounding. Other code reads the values through
 * GetInstance, the public fields and the wrapper properties.
 */
using UnityEngine;
using System;

public class GlobalSettings : MonoBehaviour
{
    public float playerSpeedStart = 1.5F;
    public float playerSpeedMax = 2F;
    public float playerBoostingSpeed = 2.1f;

    public float playerSpeedIncrement = 0.0025f;
    public float playerSpeedLerp = 2.5f;
    public bool playerSpeedUseLerp;
    public float playerTiltSensitivity = 0.1f;
    public float playerCameraWobbleFactor;
    public float playerSpeedJump = 2.25f;
    public float playerSpeedDuck = 1f;
    public float playerSpeedStumble = 2f;
    public float playerStumbleSlowFactor = 2f;
    public float coinCollectDistance = 0.1024f;
    public float coinMagnetCollectDistance = 0.2048f;
    public float coinMagnetAttractDistance = 8;
    public float powerupAppearChance = 0.25f;
    public float playerJumpTime = 0.88f;
    public float playerDuckTime = 1f;
    public float playerStumbleTime = 0.5f;
    public float playerJumpHeight = 1;
    public AnimationCurve playerDefaultJumpCurve;
    public bool hasPlayerDefaultJumpCurve = false;
    public int roadDistancePerCell = 10;
    public int numCellsToSwitchTheme = 100;
    public bool noChaserDeaths = false;
    public bool flightMode = false;
    public float flightHeight = 3;
    public float _playerFlightLerp = 20;
    public float _coinFlightLerp = 20;
    public bool unlockMissionsAtFinish = false;
    public bool saveStatsAtQuit = false;
    public bool saveMissionRewardsNonProgressively = false;
    public bool hasIncreasingDifficulty = false;

    public float[] startDifficulty = { 20, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
    public float[] endDifficulty = { 0, 4, 4, 2.5f, 3, 3, 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
    public float difficultyLerp = 2.5f;

    /// <summary>
    /// Baselines are filled in Awake and stay zero until then. Any set* call made before Awake
    /// therefore scales zero and leaves the affected fields at 0, or makes the times NaN.
    /// </summary>
    private float _playerSpeedStart;
    private float _playerSpeedMax;
    private float _playerBoostingSpeed;
    private float _playerSpeedIncrement;
    private float _playerSpeedJump;
    private float _playerSpeedDuck;
    private float _playerSpeedStumble;
    private float _playerJumpTime;
    private float _playerDuckTime;
    private float _playerStumbleTime;

    private bool _toggleGUI;
    public GUISkin skin;
    private bool _toggleStamina;

    private string playerSpeedLerp_s = "2";
    private string difLerp_s = "0.25";
    private string staminaPerGame_s = "60";
    private string staminaDrainPerSecond_s = "1.2";
    private string staminaSpawnTime_s = "10";
    private string staminaPerPowerup_s = "10";
    private string staminaPenalty_s = "5";

    private static GlobalSettings _Instance;

    public static Action<float> StaminaPerGameChanged;

    /// <summary>
    /// Logs when an instance already exists but still overwrites it, so the last caller wins.
    /// </summary>
    public static void SetInstance(GlobalSettings s)
    {
        if (_Instance != null)
            Debug.LogError("GlobalSettings already has an instance");
        _Instance = s;
    }

    /// <summary>
    /// Logs when no instance exists yet but still returns null, so callers must not run before an
    /// Awake or SetInstance.
    /// </summary>
    public static GlobalSettings GetInstance()
    {
        if (_Instance == null)
            Debug.LogError("GlobalSettings uninitialized");
        return _Instance;
    }

    /// <summary>
    /// These properties only pass through to the public fields, so a change through either one is
    /// the same value the inspector shows.
    /// </summary>
    public bool PlayerSpeedUseLerp
    {
        get { return playerSpeedUseLerp; }
        set { playerSpeedUseLerp = value; }
    }

    public float PlayerSpeedLerp
    {
        get { return playerSpeedLerp; }
        set { playerSpeedLerp = value; }
    }

    public float CoinMagenetAttractDistance
    {
        get { return coinMagnetAttractDistance; }
        set { coinMagnetAttractDistance = value; }
    }

    public float PlayerJumpHeight
    {
        get { return playerJumpHeight; }
        set { playerJumpHeight = value; }
    }

    public int NumCellsPerTheme
    {
        get { return numCellsToSwitchTheme; }
        set { numCellsToSwitchTheme = value; }
    }
    
    public bool FlightMode
    {
        get { return flightMode; }
        set { flightMode = value; }
    }

    public float FlightHeight
    {
        get { return flightHeight; }
        set { flightHeight = value;  }
    }


    void Awake()
    {
        // Assigns the field directly and skips SetInstance's duplicate check. With two
        // GlobalSettings objects, the one whose Awake runs last becomes the instance.
        GlobalSettings._Instance = this;
        _playerSpeedStart = playerSpeedStart;
        _playerSpeedMax = playerSpeedMax;
        _playerBoostingSpeed = playerBoostingSpeed;
        _playerSpeedJump = playerSpeedJump;
        _playerSpeedDuck = playerSpeedDuck;
        _playerSpeedStumble = playerSpeedStumble;
        _playerJumpTime = playerJumpTime;
        _playerDuckTime = playerDuckTime;
        _playerStumbleTime = playerStumbleTime;
        _playerSpeedIncrement = playerSpeedIncrement;
    }

    /// <summary>
    /// Speeds are multiplied by s and durations divided by it, so each speed-times-time product
    /// stays fixed. With the field defaults and s = 2, the start speed goes from 1.5 to 3 and the
    /// jump time from 0.88 to 0.44, while playerSpeedJump × playerJumpTime stays 1.98. s = 0 makes
    /// the times infinite. playerSpeedIncrement is left alone; setSpeedInc handles it.
    /// </summary>
    public void setSpeed(float s)
    {
        playerSpeedStart = _playerSpeedStart * s;
        playerSpeedMax = _playerSpeedMax * s;
        playerBoostingSpeed = _playerBoostingSpeed * s;

        playerSpeedJump = _playerSpeedJump * s;
        playerSpeedDuck = _playerSpeedDuck * s;
        playerSpeedStumble = _playerSpeedStumble * s;

        playerDuckTime = _playerDuckTime / s;
        playerJumpTime = _playerJumpTime / s;
        playerStumbleTime = _playerStumbleTime / s;
    }

    /// <summary>
    /// Each single-field setter rescales only its own value from the baseline. A later setSpeed
    /// overwrites whatever these set for the fields it covers.
    /// </summary>
    public void setSpeedStart(float s)
    {
        playerSpeedStart = _playerSpeedStart * s;
    }

    public void setSpeedMax(float s)
    {
        playerSpeedMax = _playerSpeedMax * s;
    }

    public void setSpeedInc(float s)
    {
        playerSpeedIncrement = _playerSpeedIncrement * s;
    }

    /// <summary>
    /// Only the duration changes here. playerSpeedJump keeps its value, so its product with the
    /// jump time changes by a factor of 1/s.
    /// </summary>
    public void setJumpSpeed(float s)
    {
        playerJumpTime = _playerJumpTime / s;
    }

    public void setDuckSpeed(float s)
    {
        playerDuckTime = _playerDuckTime / s;
    }

    void OnGUI2()
    {
        GUI.skin = skin;
        GUILayout.BeginVertical();

        GUILayout.EndVertical();
    }
}
