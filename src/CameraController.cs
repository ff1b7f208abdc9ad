/*
 * Drives a follow camera that trails a target transform at a per-mode offset and eases toward it
 * each frame. It also plays a field-of-view pulse on boost and swaps skybox textures on theme
 * change. Game, player and road events switch the mode and target: preparing a run aims at the
 * player in game mode, the title state returns to the default target, and entering or leaving a
 * tunnel toggles tunnel mode. Update blends the working offsets toward the mode's values, then
 * updateCamera computes the wanted pose on a hidden anchor object and moves the camera toward it
 * with per-mode damping.
 */
using UnityEngine;
using UnityEngine.Assertions;
using DG.Tweening;

public class CameraController : MonoBehaviour {

    /*Variables*/
    public GameObject particleOnCam;

    public enum cameraMode
    {
        title,
        game,
        tunnel,
        characterStore,
        characterStore_upgrade
    }

    public Transform defaultTargetTransform;
    public Transform targetTransform;

    public float followDistanceZ_RUN;
    public float followDistanceX_RUN;
    public float followDistanceY_RUN;
    public bool snap_START_CHAR_STORE;
    public bool snap_CHAR_STORE_START;
    public bool snap_START_RUN;
    public bool snap_CHAR_STORE_CHAR_STORE;

    public float followDistanceZ_START;
    public float followDistanceX_START;
    public float followDistanceY_START;

    public float followDistanceZ_TUNNEL;
    public float followDistanceX_TUNNEL;
    public float followDistanceY_TUNNEL;
    public float followDistanceX_CHAR_STORE;
    public float followDistanceY_CHAR_STORE;
    public float followDistanceZ_CHAR_STORE;
    public float followDistanceX_CHAR_STORE_UPGRADE;
    public float followDistanceY_CHAR_STORE_UPGRADE;
    public float followDistanceZ_CHAR_STORE_UPGRADE;
    public float lookAhead;

    /// <summary>
    /// Working offsets and look-ahead used by updateCamera; the mode-specific fields above are the
    /// values these are blended or snapped to.
    /// </summary>
    public float _followDistanceZ;
    public float _followDistanceX;
    public float _followDistanceY;
    public float _lookAhead;
    /// <summary>
    /// Helper object created in Start; it holds the wanted camera pose so the real transform can be
    /// eased toward it.
    /// </summary>
    GameObject _anchor;

    /*Camera properties*/
    public float damp_RUN = 10f;
    public float damp_START = 7f;
    public float damp_TUNNEL = 10f;
    public float damp_CHAR_STORE = 8f;
    public float damp_CHAR_STORE_UPGRADE = 10f;
    float _damp;

    /*Skybox*/
    Skybox _skybox;
    /// <summary>
    /// Shader texture names of the skybox faces; the theme handlers set only the first four
    /// entries.
    /// </summary>
    public string[] shaderFaceParams = new string[] {"_FrontTex", "_BackTex", "_RightTex", "_LeftTex", "_UpTex", "_DownTex"};

    /*Camera mode: See enum cameraMode*/
    cameraMode _cameraMode;

    /*Dolly*/
    public bool dollyMode;
    /// <summary>
    /// Set by HandleOnBoost and cleared when the dolly timer reaches dollyTime.
    /// </summary>
    bool enabledDolly = false;
    public AnimationCurve dollyCurve;
    public float dollyTime;
    float dollyTimer = 0f;
    public float dollyFOV;

    /// <summary>
    /// The setter goes through SwitchCamMode so a title-to-game change can snap.
    /// </summary>
    public cameraMode camMode
    {
        get { return _cameraMode; }
        set { SwitchCamMode(value); }
    }

    private void HandleGameControllerOnGameStateChanged(GameController.gameState oldState, GameController.gameState newState)
    {
        // Outside these in-run states the field of view is forced back to 60, the same base value
        // the dolly starts from and returns to.
        if (newState != GameController.gameState.playing &&
            newState != GameController.gameState.resumeCountDown &&
            newState != GameController.gameState.askForContinue &&
            newState != GameController.gameState.pauseMenu)
        {
            GetComponent<Camera>().fieldOfView = 60f;
        }
    }

    private void HandleOnBoost()
    {
        if (dollyMode)
        {
            enabledDolly = true;
            dollyTimer = 0f;
        }
    }

    void Start(){

        _skybox = GetComponent<Skybox>();

        /*Initialisation*/
        _anchor = new GameObject();
        // _anchor must exist before reset, because reset calls updateCamera, which moves it.
        reset();
        targetTransform = defaultTargetTransform;
    }

    public void reset()
    {
        _followDistanceX = followDistanceX_START;
        _followDistanceY = followDistanceY_START;
        _followDistanceZ = followDistanceZ_START;

        _lookAhead = 0;
        // Not a snap, so the camera eases toward the start pose instead of jumping.
        updateCamera(false);
    }

    void Awake() {
        addListeners();
    }

    void OnDestroy() {
        removeListeners();
    }

    void Update()
    {
        if (targetTransform != null)
        {
            if (_cameraMode == cameraMode.game)
            {

                // The Lerp factor is Time.deltaTime * 0.5, so at 60 frames per second about 0.8%
                // of the remaining gap closes each frame and the offsets drift slowly away from
                // the start pose.
                _followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_RUN, Time.deltaTime * 0.5f);
                _followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_RUN, Time.deltaTime * 0.5f);
                _followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_RUN, Time.deltaTime * 0.5f);

                _lookAhead = Mathf.Lerp(_lookAhead, lookAhead, Time.deltaTime * 0.25f);
  
            }
            if (_cameraMode == cameraMode.tunnel)
            {
                // A factor of 10 closes about a sixth of the gap per frame at 60 frames per
                // second, so the tunnel framing arrives quickly.
                float lerpSpeed = 10f;
                _followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_TUNNEL, Time.deltaTime * lerpSpeed);
                _followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_TUNNEL, Time.deltaTime * lerpSpeed);
                _followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_TUNNEL, Time.deltaTime * lerpSpeed);

                _lookAhead = Mathf.Lerp(_lookAhead, lookAhead, Time.deltaTime * lerpSpeed);
     
            }

            // Runs in every mode, including title and the store modes, whose offsets are not
            // blended above and keep their current values.
            updateCamera(false);

        }

        if (enabledDolly)
        {
            dollyTimer += Time.deltaTime;
            // Clamping makes the timer land exactly on dollyTime, so the equality test below ends
            // the pulse.
            dollyTimer = Mathf.Clamp(dollyTimer, 0f, dollyTime);
            // The curve scales the change away from 60; with dollyFOV 80 and a curve value of 0.5
            // the field of view is 70.
            GetComponent<Camera>().fieldOfView = 60f + (dollyFOV - 60f) * dollyCurve.Evaluate(dollyTimer / dollyTime);
            if (dollyTimer == dollyTime)
            {
                dollyTimer = 0f;
                enabledDolly = false;
                GetComponent<Camera>().fieldOfView = 60f;
            }
        }

    }

    /**camera controlling functions**/
    void updateCamera(bool snap)
    {
        if (targetTransform != null) /*No update if no target*/
        {
            
            _anchor.transform.position = targetTransform.position;
            _anchor.transform.rotation = targetTransform.rotation;
            // Translate moves in the anchor's local space, which was just copied from the target,
            // so X is to the target's right, Y is up and the negated Z is behind it.
            _anchor.transform.Translate(new Vector3(_followDistanceX, _followDistanceY, -_followDistanceZ));

            /*transform lookat*/
            Vector3 lookAtPos = targetTransform.position + (targetTransform.forward * _lookAhead);
            // The camera faces a point _lookAhead units ahead of the target along its forward
            // axis, not the target itself.
            _anchor.transform.LookAt(lookAtPos);

            if (!snap)
            {
                // Picks the damping for the current mode; Time.deltaTime * _damp is the share of
                // the gap covered this frame, so damping 10 at 60 frames per second covers about a
                // sixth.
                if (_cameraMode == cameraMode.game)
                {
                    _damp = damp_RUN;
                }

                else if (_cameraMode == cameraMode.characterStore)
                {
                    _damp = damp_CHAR_STORE;
                }

                else if (_cameraMode == cameraMode.characterStore_upgrade)
                {
                    _damp = damp_CHAR_STORE_UPGRADE;
                }
                else if (_cameraMode == cameraMode.title)
                {
                    _damp = damp_START;
                }

                else if (_cameraMode == cameraMode.tunnel)
                {
                    _damp = damp_TUNNEL;
                }
                transform.position = Vector3.Slerp(transform.position, _anchor.transform.position, Time.deltaTime * _damp);
                transform.rotation = Quaternion.Slerp(transform.rotation, _anchor.transform.rotation, Time.deltaTime * _damp);
            }
            else
            {
                transform.position = _anchor.transform.position;
                transform.rotation = _anchor.transform.rotation;
            }
        }
    }

    /*
    * Handlers Zone
    */
    void addListeners()
    {
        GameController.OnPrepareRun += onPrepareRun;
       
        GameController.OnGameStateChanged += onGameStateChanged;

        PlayerController.OnTunnelEntered += onTunnelEntered;    /* Player in tunnel : For zooming tunnel */

        // Both handlers listen to the same completion event; onSwitchThemesBegin is the one that
        // applies the current theme's skybox.
        RoadController.OnThemeChangeCompleted += onSwitchThemesBegin; /*Change skybox*/
        RoadController.OnThemeChangeCompleted += onThemeChangeCompleted;

        GameController.OnGameStateChanged += HandleGameControllerOnGameStateChanged;

        PlayerController.OnBoostStarted += HandleOnBoost;

    }

    void removeListeners()
    {
        GameController.OnPrepareRun -= onPrepareRun;

        GameController.OnGameStateChanged -= onGameStateChanged;
     
        PlayerController.OnTunnelEntered -= onTunnelEntered;

        RoadController.OnThemeChangeCompleted -= onSwitchThemesBegin;
        RoadController.OnThemeChangeCompleted -= onThemeChangeCompleted;

        GameController.OnGameStateChanged -= HandleGameControllerOnGameStateChanged;

        PlayerController.OnBoostStarted -= HandleOnBoost;
    }

    void onPrepareRun()
    {
        // reset puts the offsets at their start values before the mode switch, so either the snap
        // in SwitchCamMode or the gradual blend in Update starts from them.
        reset();
        resetSkybox();
        targetTransform = GameController.GetInstance().playerController.transform; 
        SwitchCamMode(cameraMode.game);
    }

    void onGameStateChanged(GameController.gameState oldState, GameController.gameState newState)
    {
        if (newState == GameController.gameState.title)
        {
            reset();
            targetTransform = defaultTargetTransform;
            SwitchCamMode(cameraMode.title);

            if (particleOnCam) Destroy(particleOnCam);
        }

        /*For Character Store*/
        else if (newState == GameController.gameState.store)
        {
            camMode = cameraMode.characterStore;       
        }
    }

    void onTunnelEntered(bool entered)
    {
        if (entered) SwitchCamMode(cameraMode.tunnel);
        else SwitchCamMode(cameraMode.game);
    }
   

    void resetSkybox()
    {
        // Applies the current theme's skybox to the four side faces; the Up and Down faces keep
        // their textures.
        if (_skybox != null && RoadController.GetInstance().roadThemes[0].t_skybox != null)
        {
            for (int i = 0; i < 4; i++)
            {
                _skybox.material.SetTexture(shaderFaceParams[i], RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].t_skybox);
            }
        }
    }

    void onSwitchThemesBegin(RoadTheme rt)
    {
        if (_skybox != null)
            {
            for (int i = 0; i < 4; i++)
            {
                if (RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].t_skybox != null)
                {
                    _skybox.material.SetTexture(shaderFaceParams[i], RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].t_skybox);
                }
            }
        }

        if (particleOnCam) Destroy(particleOnCam);
    }

    void onThemeChangeCompleted(RoadTheme rt)
    {
    }

    void SwitchCamMode(cameraMode mode)
    {
        cameraMode _cameraModeOld = _cameraMode;
        _cameraMode = mode;

        // Only a title-to-game change with snap_START_RUN set jumps straight to the run pose;
        // every other change, such as leaving a tunnel, eases in over several frames.
        if (_cameraModeOld == cameraMode.title && mode == cameraMode.game)
        {
            if (snap_START_RUN)
            {
                // UpdateSnap must run first so the snap uses the run offsets rather than the start
                // ones.
                UpdateSnap();
                updateCamera(true);
            }
        }
    }

    void UpdateSnap()
    {
        // Copies the mode's offsets and look-ahead at once; in modes other than game and tunnel
        // the working values are left unchanged.
        if (_cameraMode == cameraMode.game)
        {
            _followDistanceX = followDistanceX_RUN;
            _followDistanceY = followDistanceY_RUN;
            _followDistanceZ = followDistanceZ_RUN;
            _lookAhead = lookAhead;
        }

        if (_cameraMode == cameraMode.tunnel)
        {
            _followDistanceX = followDistanceX_TUNNEL;
            _followDistanceY = followDistanceY_TUNNEL;
            _followDistanceZ = followDistanceZ_TUNNEL;
            _lookAhead = lookAhead;
        }
    }
}
