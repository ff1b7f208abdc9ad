/*
 * Runs the player character of an endless runner. Once RoadController and InputController report
 * initialized, Update subscribes InputEvent and calls updateProgress each frame while the game
 * state is playing. updateProgress moves the player through RoadController's cells using
 * _currentCell and _cellProgress. On top of that base path it layers the jump, duck, stumble and
 * tilt offsets, per-cell collision checks, and distance-limited powerups. Swipes only set pending
 * turns or start jumps, ducks and stumbles; updateProgress applies them. reset must run before
 * play starts, because it sets the first cell. Death leads through die to a game-over screen and a
 * score submission.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MPLSDK.DataStructures;
using MPLSDKAppEngine.Communications.Messages;
using MPLSDK.Controllers;
using System;
/// <summary>
/// Expects an Animation and an AudioSource on the same GameObject. Every clip named in the clip
/// lists must be registered on that Animation, because clips are looked up by name.
/// </summary>
public class PlayerController : MonoBehaviour
{    
	/// <summary>
	/// Blocks left and right swipes. It starts true and is cleared only by
	/// SetSupressSwipeValAfteromeTime, four seconds after SetSupressSwipeVal is called. Nothing
	/// here sets it back to true.
	/// </summary>
	bool isSuppressSwiping = true;
	/// <summary>
	/// Raised by both playAnimation overloads with the clip name that was crossfaded.
	/// </summary>
	public static System.Action<string> OnStartAnimation;
	/// <summary>
	/// Raised with true each frame the player is on a tunnel tile while a theme change is in
	/// progress. Raised with false when changeCell moves from a tunnel interior onto a tunnel tile.
	/// </summary>
	public static System.Action<bool> OnTunnelEntered;
	public static System.Action OnBoostStarted;
    // Debug returns to start
    public bool debug;
    /// <summary>
    /// When true, killPlayer does nothing and cell collisions are not checked. Steering is also
    /// done for the player: T cells take a random branch and other cells follow their own path.
    /// </summary>
    public bool auto;
    /// <summary>
    /// When true, a collision that would kill goes down the pass-through branch instead, with the
    /// shield effect and sound.
    /// </summary>
    public bool isDebug = true;
    public GameController gameController;
    // Character
    public string playerCharacter;
    public Transform rootTransform;
    // Animation
    public List<AnimationClip> clipsRun;
    public List<AnimationClip> clipsJump;
    /// <summary>
    /// Sampled at 1 - _playerJump, so the curve's time runs from 0 at take-off to 1 at landing. The
    /// result is multiplied by playerJumpHeight.
    /// </summary>
    public AnimationCurve curveJump;
    public bool hasCustomJumpCurve;
    public List<AnimationClip> clipsDuck;
    public List<AnimationClip> clipsStumble;
    public List<AnimationClip> clipsIdle;
    /// <summary>
    /// The random idle now playing. It is returned to _clipsRemainingIdle before the next draw.
    /// </summary>
    private AnimationClip _clipsCurrentIdle;
    /// <summary>
    /// Start seeds this with clipsIdle from index 1 on. It only ever receives clips drawn from
    /// itself, so clipsIdle[0] is left to playDefaultIdleAnimation.
    /// </summary>
    private List<AnimationClip> _clipsRemainingIdle = new List<AnimationClip>();
    public bool autoRandomPlayIdle = true;
    public List<AnimationClip> clipsActivated;
    public AnimationClip clipDieGap;
    public AnimationClip clipDieWall;
    public AnimationClip clipDieDuck;
    public AnimationClip clipDieJump;
    public AnimationClip clipDieBomb;
    public AnimationClip clipDieMonster;
    public AnimationClip clipStandby;
    public List<AnimationClip> clipsStandbyAlternate;
    public AnimationClip clipActive;
    /// <summary>
    /// Weight of each alternative run clip relative to the default clip, which has weight 1. See
    /// playRandomRunAnimation.
    /// </summary>
    public float alternativeRunAnimationWeight = 0.2f;
    /// <summary>
    /// Stumble timer that counts down from at most 1 to 0. While it is above 0, cell progress is
    /// divided by playerStumbleSlowFactor and the camera wobbles. It starts at 1, so a run begins
    /// slowed until updateProgress decays it.
    /// </summary>
    private float _playerStumble = 1.0f;
    /// <summary>
    /// Minimum seconds between pass-through effects and shield sounds when the player goes through
    /// an obstacle unharmed.
    /// </summary>
    public float upgradeInvincibleInterval = 0.2f;
    // Audio
    AudioClip audioSlide;
    AudioClip audioFall;
    AudioClip audioJump;
    AudioClip audioSplat;
    AudioClip audioStumble;
    AudioClip audioTurn;
    AudioClip GameoverAudio;
    AudioClip audioPickPowerup;
    /// <summary>
    /// Read only once, in Start, so a change made after Start has no effect.
    /// </summary>
    public string pickUpPowerUpSFXName = "game_collect_powerup";
    AudioClip audioShield;

    // Powerups
    [HideInInspector]
    public GameObject rocket;

    public EffectParticle effect_boost;
    public EffectParticle effect_magnet;
    public EffectParticle effect_invisible;
    public EffectParticle effect_x2xBooster;


    public ParticleSystem coinCollect;

    public GameObject effect_slide;
    public GameObject effect_crash;
    public GameObject effect_splash;
    public GameObject effect_resurrection;
    public GameObject effect_thruObstacleAtBoost;
    public GameObject effect_pickPowerup;


    /// <summary>
    /// Holds at most one live effect per powerup type, parented to the player. pickPowerup replaces
    /// an existing entry and removePowerupEffect disables and drops it.
    /// </summary>
    Dictionary<PowerupsController.PowerupType, EffectParticle> _effects = new Dictionary<PowerupsController.PowerupType, EffectParticle>();

    // Dynamic Materials
    public DynamicMat[] dynamicMats;

    // Road Generator stuff
    RoadCell.cellDirection _currentDirection;

    /// <summary>
    /// The exit chosen for the current cell. changeCell follows it, and updateProgress kills the
    /// player if the cell cannot exit that way past the halfway point.
    /// </summary>
    RoadCell.cellDirection _pendingDirection;

    /// <summary>
    /// A turn swiped too early: the current cell could not take it but the next one can. It becomes
    /// _pendingDirection right after the next cell change.
    /// </summary>
    RoadCell.cellDirection _nextPendingDirection;
    bool _isPendingNextDirection;

    playerAction _currentAction;
    playerCollisionResult _deathReason;

    /// <summary>
    /// Fraction of the current cell covered, from 0 to 1. On a cell change the overshoot is kept,
    /// so 1.03 becomes 0.03.
    /// </summary>
    float _cellProgress;
    float _cellProgressLastFrame;
    /// <summary>
    /// True only on frames where updateProgress entered a new cell.
    /// </summary>
    bool _cellProgressAdvancedThisFrame;
    RoadCell _currentCell;
    /// <summary>
    /// Jump timer that goes from 1 at take-off to 0 at landing. It is above 0 for as long as the
    /// jump lasts.
    /// </summary>
    float _playerJump;
    /// <summary>
    /// Duck timer that goes from 1 to 0 in the same way as _playerJump.
    /// </summary>
    float _playerDuck;
    /// <summary>
    /// Height fraction from 0 to 1 used only by the built-in parabola jump.
    /// </summary>
    float _playerVelocityY;
    float _playerSpeed;
    /// <summary>
    /// Sideways offset in world units, eased toward _targetTilt each frame.
    /// </summary>
    float _tilt;

    public RoadCell.cellDirection currentDirection
    {
        get { return _currentDirection; }
        set { _currentDirection = value; }
    }

    public RoadCell.cellDirection pendingDirection
    {
        get { return _pendingDirection; }
        set { _pendingDirection = value; }
    }

    public playerAction currentAction
    {
        get { return _currentAction; }
        set { _currentAction = value; }
    }

    public playerCollisionResult deathReason
    {
        get { return _deathReason; }
        set { _deathReason = value; }
    }

    public float cellProgress
    {
        get { return _cellProgress; }
        set { _cellProgress = value; }
    }

    public float cellProgressLastFrame
    {
        get { return _cellProgressLastFrame; }
        set { _cellProgressLastFrame = value; }
    }

    public bool cellProgressAdvancedThisFrame
    {
        get { return _cellProgressAdvancedThisFrame; }
        set { _cellProgressAdvancedThisFrame = value; }
    }

    public RoadCell currentCell
    {
        get { return _currentCell; }
        set { _currentCell = value; }
    }

    public float playerSpeed
    {
        get { return _playerSpeed; }
    }

    public float tilt
    {
        get { return _tilt; }
    }

    private Vector3 _targetPosition;
    private float _targetTilt;

    /// <summary>
    /// Largest sideways offset that tilt can give, in either direction.
    /// </summary>
    float _xExtent = 0.4f;
    public static bool isTiltedLeft;
    public static bool isTiltedRight;
    public static bool isSwipedUp;
    public static bool isSwipedDown;

    /// <summary>
    /// Whole cells passed plus the truncated part of the current one, in roadDistancePerCell units.
    /// Example: 3 cells, progress 0.47 and 10 per cell give 30 + (int)4.7 = 34. The powerup timers
    /// compare values of this.
    /// </summary>
    public int distanceTravelled
    {
        get
        {
            return (_cellsTraversed * GlobalSettings.GetInstance().roadDistancePerCell) + (int)(_cellProgress * GlobalSettings.GetInstance().roadDistancePerCell);
        }
    }

    // Inputs
    float _maxMobileAccelerationX = 0.15f;

    // event stuff
    public delegate void PlayerEventHandler(playerEventType eventType, PlayerController player);
    /// <summary>
    /// Static, so it is shared by every PlayerController. raiseEvent always passes the raising
    /// instance.
    /// </summary>
    public static PlayerEventHandler PlayerEvent = null;

    /// <summary>
    /// Input is subscribed lazily in Update, once both controllers are initialized. This flag keeps
    /// it from being subscribed twice.
    /// </summary>
    bool _eventsHooked;


    /// <summary>
    /// NoJumpGapOnlyJust and noLeanStumble lead to a stumble instead of death. timeOut marks
    /// session-end or quit deaths: it skips the crash pose and sound and ends the game at once.
    /// </summary>
    public enum playerCollisionResult
    {
        none,
        noTurn,
        noJumpObstacle,
        noJumpGap,
        noJumpGapAlmost,
        NoJumpGapOnlyJust,
        noLean,
        noLeanStumble,
        noDuck,
        hitBomb,
        caughtByMonster,
        timeOut
    }

    public enum playerEventType
    {
        playerDied,
        CellMessage,
        stateChange,
        newCell,
        playerStumbled,
        hardReset
    }

    /// <summary>
    /// dying lasts _deathTimeOut seconds of playing time before it turns into dead and raises
    /// playerDied.
    /// </summary>
    public enum playerAction
    {
        running,
        jumping,
        sliding,
        stumble,
        dying,
        dead
    }

    float _deathTimeOut;
    bool _pendingJump;
    bool _pendingDuck;
    int _cellsTraversed;
    bool _isInvisible;
    /// <summary>
    /// distanceTravelled when invisibility began; its length is measured from here.
    /// </summary>
    int _invisDistanceStart;
    bool _isRocketBoosting = false;
    bool _is2xBoosting = false;
    /// <summary>
    /// Shared by the rocket and the 2x boost. Only one of them runs at a time, because starting
    /// either stops the other.
    /// </summary>
    int _boostDistanceStart;
    bool _magnetActive;
    private int _magnetDistanceStart;
    /// <summary>
    /// Time.time before which a further pass-through effect and sound are held back.
    /// </summary>
    private float _nextBoostVincibleTime;
    bool alreadyDead;

    public bool isInvisible
    {
        get
        {
            return _isInvisible;
        }
    }

    public bool isBoosting
    {
        get
        {
            return _isRocketBoosting;
        }
    }

    public bool is2xBoosting
    {
        get
        {
            return _is2xBoosting;
        }
    }

    public bool magnetActive
    {
        get
        {
            return _magnetActive;
        }
    }

    //Player shadow
    public GameObject shadowProjector;
    public GameObject shadowPlane;
    /// <summary>
    /// Shadow plane scale used while the projector is at or below 2.8 units. It is also the base
    /// scale above that height.
    /// </summary>
    public Vector3 orgShadowSize = new Vector3(1f, 1f, 1f);
    /// <summary>
    /// Multiplier applied to the shrinking shadow scale once the projector is higher than 2.8
    /// units.
    /// </summary>
    public float _magicNumForProjection = 6.5f;
    private void OnEnable()
    {
        this.GetComponent<Animation>().enabled = true;
    }

    /// <summary>
    /// Also cancels a pending swipe unsuppress. If the object is disabled within the four seconds,
    /// swipes stay suppressed.
    /// </summary>
    private void OnDisable()
    {
        this.GetComponent<Animation>().enabled = false;
        CancelInvoke("SetSupressSwipeValAfteromeTime");
    }


    // Use this for initialization
    void Start()
    {
        // Audio clips are cached by name here. reset does not reload them.
        audioSlide = AudioContainer.getAudioClip("game_slide");
        audioFall = AudioContainer.getAudioClip("game_fall_hole");
        audioJump = AudioContainer.getAudioClip("game_jump");
        audioSplat = AudioContainer.getAudioClip("game_hit_obstacle");
        audioStumble = AudioContainer.getAudioClip("game_tripping");
        audioTurn = AudioContainer.getAudioClip("turn");
        GameoverAudio = AudioContainer.getAudioClip("gameover");
        audioPickPowerup = AudioContainer.getAudioClip(pickUpPowerUpSFXName);
        audioShield = AudioContainer.getAudioClip("game_shield");

        configureAnimations();
        // Builds the random-idle pool from clipsIdle without index 0.
        _clipsRemainingIdle.Clear();
        for (int index = 1; index < clipsIdle.Count; index++)
        {
            _clipsRemainingIdle.Add(clipsIdle[index]);
        }

        // Removed again in UnHook. This handler drives timeout deaths through SessionEnd.
        Session.Instance.GameEnd += SessionEnd;
    }

    public void SetSupressSwipeVal()
    {
        // Invoke looks the method up by its name string, so renaming
        // SetSupressSwipeValAfteromeTime breaks this call without any compile error.
        Invoke("SetSupressSwipeValAfteromeTime", 4);
    }


	void SetSupressSwipeValAfteromeTime()
    {
		isSuppressSwiping = false;
    }

    /// <summary>
    /// Movement runs only while the state is playing. The death countdown below also needs the
    /// playing state and uses scaled deltaTime, so it stops when the game pauses or timeScale is 0.
    /// </summary>
    private void Update()
    {
        if (gameController != null)
        {
            if (RoadController.GetInstance().initialized && InputController.GetInstance().initialized)
            {
                if (!_eventsHooked)
                {
                    InputController.InputEvent += InputEvent;
                    _eventsHooked = true;
                }

                if (gameController.currentGameState == GameController.gameState.playing)
                {
                    updateProgress();
                }
            }

            if (_currentAction == playerAction.dying && gameController.currentGameState == GameController.gameState.playing)
            {
                // Example: _deathTimeOut is 2.0 at timeScale 1, so playerDied fires about two
                // seconds after die.
                _deathTimeOut -= Time.deltaTime;

                if (_deathTimeOut <= 0)
                {
                    currentAction = playerAction.dead;
                    raiseEvent(playerEventType.playerDied, this);
                }
            }
        }

    }

    #region make-player-invincible

    /// <summary>
    /// Puts the player back at the start of the cell after the one they died on. A new cell is
    /// generated before the old ones are released, so the road keeps its length. Run animations
    /// restart on both the player and the chaser.
    /// </summary>
    public void resurrect()
    {
        this.cellProgress = 0f;
        this.cellProgressLastFrame = 0f;
        RoadController.GetInstance().createRandomCell();
        RoadController.GetInstance().releaseCells(_currentCell);
        changeCell(_currentCell.getNext(pendingDirection));
        currentAction = playerAction.running;
        if (!_isRocketBoosting && !_is2xBoosting)
        {
            playAnimation(clipsRun[0].name);
        }
        gameController.chaserController.GetComponent<Animation>().CrossFade(clipsRun[0].name);
        // Sets both directions from the new cell's own path at 0.75 progress, so a corner cell
        // does not cause a noTurn death right away.
        this.currentDirection = this.pendingDirection =
            this._currentCell.getCellProgressDirection(0.75f,
                                                        this.currentDirection,
                                                        this.pendingDirection);
    }

    #endregion

    /// <summary>
    /// Advances idle, activated and standby clips once they near their end. It also moves the
    /// shadow after updateProgress has placed the player.
    /// </summary>
    void LateUpdate()
    {
        if (gameController != null)
        {
            updateShadow();
        }

        for (int i = 0; i < clipsRun.Count; i++)
        {
            if (this.GetComponent<Animation>()[clipsRun[i].name].weight == 1.0f && this.GetComponent<Animation>()[clipsRun[i].name].normalizedTime >= 1.0f)
            {
                break;
            }
        }
        // A fully weighted idle clip at 90% hands over to the next idle. With autoRandomPlayIdle
        // off, an alternate idle returns to clipsIdle[0], and index 0 is left to run on.
        for (int i = 0; i < clipsIdle.Count; i++)
        {
            if (this.GetComponent<Animation>()[clipsIdle[i].name].weight == 1.0f && this.GetComponent<Animation>()[clipsIdle[i].name].normalizedTime >= 0.9f)
            {
                if (autoRandomPlayIdle)
                {
                    playRandomIdleAnimation();
                }
                else if (i != 0)
                {
                    playDefaultIdleAnimation();
                }
                break;
            }
        }

        // Unlike the idle loop, the activated clips are not checked for weight; any of them past
        // 90% moves on to an idle.
        for (int i = 0; i < clipsActivated.Count; i++)
        {
            if (this.GetComponent<Animation>()[clipsActivated[i].name].normalizedTime >= 0.9f)
            {
                if (autoRandomPlayIdle)
                {
                    playRandomIdleAnimation();
                }
                else
                {
                    playDefaultIdleAnimation();
                }
                break;
            }
        }
        // Index -1 stands for clipStandby. Whichever standby clip reaches 90% is replaced by a
        // randomly chosen different one.
        if (clipsStandbyAlternate.Count != 0)
        {
            for (int i = -1; i < clipsStandbyAlternate.Count; i++)
            {
                AnimationState animState = null;
                if (i == -1)
                {
                    animState = this.GetComponent<Animation>()[clipStandby.name];
                }
                else
                {
                    animState = this.GetComponent<Animation>()[clipsStandbyAlternate[i].name];
                }

                if (animState.normalizedTime >= 0.9f)
                {
                    // pick a random animation, but be prepare to repick if the current index 
                    // is equal or greater to the current animation (because then we need to go up to the next one)
                    int nextIndex = UnityEngine.Random.Range(0, clipsStandbyAlternate.Count);

                    // if we have picked the same or lower then we need to shift up down (so if i==0 it means
                    // we are on the first alternative(index 1) and the randiom has pick animation index 0)
                    nextIndex = (nextIndex <= i ? nextIndex - 1 : nextIndex);

                    if (nextIndex == -1)
                    {
                        playAnimation(clipStandby.name);
                    }
                    else
                    {
                        playAnimation(clipsStandbyAlternate[nextIndex].name);
                    }
                    break;
                }

            }
        }
    }

    /// <summary>
    /// Removes both subscriptions made by Update and Start. OnDestroy calls it so a destroyed
    /// player no longer receives these events.
    /// </summary>
    public void UnHook()
    {
        InputController.InputEvent -= InputEvent;
        Session.Instance.GameEnd -= SessionEnd;
    }

    void OnDestroy()
    {
        UnHook();
    }

    /// <summary>
    /// The player argument is ignored; listeners always receive this instance.
    /// </summary>
    void raiseEvent(playerEventType eventType, PlayerController player)
    {
        if (PlayerEvent != null)
        {
            PlayerEvent(eventType, this);
        }
    }

    /// <summary>
    /// Ignored outside the playing state, while the utility button is pressed, and inside tunnel
    /// interiors. Turns only set pendingDirection, and updateProgress applies them later.
    /// </summary>
    public void InputEvent(InputController.inputAction action)
    {
        if(gameController.currentGameState != GameController.gameState.playing || gameController.isUtilButtonPressed) {
            return;
        }
        
        if (_currentCell.isTunnelInterior)
        {
            return;
        }

        switch (action)
        {
            case InputController.inputAction.swipeLeft:
			{
				if(UIHandler.Instance.tutorialEnabled || isSuppressSwiping)
					return;
                if (currentAction != playerAction.dead && currentAction != playerAction.dying)
                {
				
                    // Left swipe turns a quarter counter-clockwise: north to west, east to north,
                    // south to east, west to south.
                    if (currentDirection == RoadCell.cellDirection.north)
                        pendingDirection = RoadCell.cellDirection.west;
                    if (currentDirection == RoadCell.cellDirection.east)
                        pendingDirection = RoadCell.cellDirection.north;
                    if (currentDirection == RoadCell.cellDirection.south)
                        pendingDirection = RoadCell.cellDirection.east;
                    if (currentDirection == RoadCell.cellDirection.west)
                        pendingDirection = RoadCell.cellDirection.south;

                    // The cell ahead along this cell's own path at 0.75 progress. It decides
                    // whether a turn that is too early can be buffered for the next cell.
                    RoadCell nextCell = _currentCell.getNext(_currentCell.getCellProgressDirection(0.75f, _currentCell.direction, _currentCell.direction));
                    // A turn the current cell cannot take is either buffered for the next cell or
                    // turned into a stumble while running. Either way pendingDirection goes back
                    // to the current heading.
                    if (_currentCell.isValidTurnDirection(pendingDirection) == false)
                    {
                        if (nextCell != null && nextCell.isValidTurnDirection(pendingDirection))
                        {
                            _isPendingNextDirection = true;
                            _nextPendingDirection = pendingDirection;
                        }
                        else
                        {
                            if (currentAction == playerAction.running)
                            {
                                stumble();
                            }
                        }

                        pendingDirection = currentDirection;
                    }
                }
			}
                break;
            case InputController.inputAction.swipeRight:
			{
				if(UIHandler.Instance.tutorialEnabled || isSuppressSwiping)
					return;
                if (currentAction != playerAction.dead && currentAction != playerAction.dying)
                {
                    // Right swipe turns a quarter clockwise: north to east, east to south, south
                    // to west, west to north.
                    if (currentDirection == RoadCell.cellDirection.north)
                        pendingDirection = RoadCell.cellDirection.east;
                    if (currentDirection == RoadCell.cellDirection.east)
                        pendingDirection = RoadCell.cellDirection.south;
                    if (currentDirection == RoadCell.cellDirection.south)
                        pendingDirection = RoadCell.cellDirection.west;
                    if (currentDirection == RoadCell.cellDirection.west)
                        pendingDirection = RoadCell.cellDirection.north;

                    RoadCell nextCell = _currentCell.getNext(_currentCell.getCellProgressDirection(0.75f, _currentCell.direction, _currentCell.direction));
                    if (_currentCell.isValidTurnDirection(pendingDirection) == false)
                    {
                        if (nextCell != null && nextCell.isValidTurnDirection(pendingDirection))
                        {
                            _isPendingNextDirection = true;
                            _nextPendingDirection = pendingDirection;
                        }
                        else
                        {
                            if (currentAction == playerAction.running)
                            {
                                stumble();
                            }
                        }

                        pendingDirection = currentDirection;
                    }

                }
			}
                break;
            case InputController.inputAction.swipeUp:
                // During the tutorial, a swipe up counts only when the tutorial is waiting for
                // exactly that. It also sets isSwipedUp so the tutorial can move on.
                if (UIHandler.Instance.tutorialEnabled)
                {
                    if (!UIHandler.isWaitingForSwipeUp) return;
                    if (UIHandler.isWaitingForSwipeDown) return;
                    if (UIHandler.isWaitingForSwipeUp) isSwipedUp = true;
                }
                if (currentAction != playerAction.dead && currentAction != playerAction.dying)
                {
                    jump();
                }
                break;
            case InputController.inputAction.swipeDown:
                // Same tutorial gating as swipe up, applied to ducking, with isSwipedDown.
                if (UIHandler.Instance.tutorialEnabled)
                {
                    if (!UIHandler.isWaitingForSwipeDown) return;
                    if (UIHandler.isWaitingForSwipeUp) return;
                    if (UIHandler.isWaitingForSwipeDown) isSwipedDown = true;
                }
                if (currentAction != playerAction.dead && currentAction != playerAction.dying)
                {
                    duck();
                }
                break;

        }
    }

    /// <summary>
    /// Puts the player on the first road cell, facing north at the starting speed, and clears
    /// invisibility, rocket, 2x boost and magnet. It also sets timeScale back to 1, which game over
    /// and the 2x boost may have changed. RoadController.roadCells must already be filled.
    /// </summary>
    public void reset()
    {
        this.transform.position = new Vector3(0f, 0.8f, -3f);

        _playerSpeed = GlobalSettings.GetInstance().playerSpeedStart;

        configureAnimations();

        _currentCell = RoadController.GetInstance().roadCells[0]; // assume starts at 0
        _cellProgress = 0f;
        _cellProgressLastFrame = 0f;

        _tilt = 0f;
        currentDirection = RoadCell.cellDirection.north;
        pendingDirection = RoadCell.cellDirection.north;
        this.transform.rotation = Quaternion.identity;
        currentAction = playerAction.running;


        // The floor is shown only for themes that ask for it, and it follows the current cell's
        // position.
        if (RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].needShowFloor)
        {
            gameController.floor.SetActive(true);
            gameController.floor.transform.position = _currentCell.position;
        }

        else
        {
            gameController.floor.SetActive(false);
        }

        _deathTimeOut = 0f;
        _cellsTraversed = 0;
        _isInvisible = false;

        for (int i = 0; i < dynamicMats.Length; i++)
        {
            dynamicMats[i].renderer.material = dynamicMats[i].matNormal;
        }

        rocket.SetActive(false);
        _magnetActive = false;
        _isRocketBoosting = false;
        _is2xBoosting = false;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Marks the old cell visited and not current, makes newCell current, moves the floor, then
    /// raises newCell. _cellsTraversed goes up only after the event, so newCell listeners read
    /// distanceTravelled one cell short. CellMessage is raised only for a cell with a non-empty
    /// message.
    /// </summary>
    public void changeCell(RoadCell newCell)
    {
        if (this._currentCell != null)
        {
            this._currentCell.visited = true;
            this._currentCell.current = false;
        }

        if (this._currentCell.isTunnelInterior && newCell.type == RoadCell.cellType.I_Tile_Tunnel && OnTunnelEntered != null)
        {
            OnTunnelEntered(false);
        }

        this._currentCell = newCell;

        this._currentCell.visited = true;
        this._currentCell.current = true;

        if (RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].needShowFloor)
        {
            gameController.floor.SetActive(true);
            gameController.floor.transform.position = _currentCell.position;
        }
        else
        {
            gameController.floor.SetActive(false);
        }

        raiseEvent(playerEventType.newCell, this);

        _cellsTraversed++;

        if (this._currentCell.cellMessage != string.Empty)
        {
            raiseEvent(playerEventType.CellMessage, this);
        }
    }
	string gameOverMessage = string.Empty;
    /// <summary>
    /// Keeps the end reason and message so GameOverByTimeOut can show them, then kills with
    /// timeOut. If the player is already dying, killPlayer ignores the call and these values go
    /// unused.
    /// </summary>
    void SessionEnd(DALVORIXNotificationEventArgs arg)
    {
        mplGameEndReason = arg.notification;
        gameOverMessage = arg.message;
        killPlayer(playerCollisionResult.timeOut);
    }

    public void QuitFromGame()
    {
        killPlayer(playerCollisionResult.timeOut);
    }
    Session.DALVORIXGameEndReason mplGameEndReason;

    /// <summary>
    /// Only the first reason counts: once the player is dying or dead, later calls return without
    /// changing deathReason.
    /// </summary>
    public void killPlayer(playerCollisionResult dR)
    {
        if (auto)
        {
            return;
        }

        // if it is already dying, dont care about the new reason
        if (currentAction == playerAction.dying || currentAction == playerAction.dead)
        {
            return;
        }
        deathReason = dR;
        die();
    }

    /// <summary>
    /// The effect is spawned at the player's pose and parented to the player, so it moves with
    /// them.
    /// </summary>
    GameObject createEffect(GameObject prefab)
    {
        GameObject gameObject = Instantiate(prefab, this.transform.position, this.transform.rotation);
        gameObject.transform.parent = this.transform;
        return gameObject;
    }

    /// <summary>
    /// A second call while invisible does nothing. With normalTime false, the start is moved back
    /// so only 50 distance units remain. Example: for a length of 500 at distance 1000, start =
    /// 1000 - 500 + 50 = 550, so invisibility ends at 1050. Only the normal form notifies the UI.
    /// </summary>
    public void makeInvisible(bool normalTime)
    {
        if (_isInvisible)
        {
            return;
        }

        _isInvisible = true;
        _invisDistanceStart = (normalTime ? distanceTravelled : distanceTravelled - StorePowerup.GetInvisibilityDistance() + 50);
        if (normalTime == true)
            UIHandler.Instance.PowerUpCollectHandle(PowerupsController.PowerupType.Invisible);

        for (int i = 0; i < dynamicMats.Length; i++)
        {
            dynamicMats[i].renderer.material = dynamicMats[i].matInvisible;
        }
    }

    /// <summary>
    /// Ends any 2x boost, then measures the rocket's length from the current distance. A second
    /// call while the rocket runs does nothing.
    /// </summary>
    public void StartRocket()
    {
        if (_isRocketBoosting)
        {
            return;
        }
        if (_is2xBoosting)
        {
            Stop2XBoost();
        }
        _isRocketBoosting = true;
        rocket.SetActive(true);
        _boostDistanceStart = (distanceTravelled);
        UIHandler.Instance.PowerUpCollectHandle(PowerupsController.PowerupType.Rocket);
        playAnimation("Flying");
        if (OnBoostStarted != null)
        {
            OnBoostStarted();
        }
    }

    /// <summary>
    /// Makes the same stop steps as the end of updateRocketBoost, including raising a
    /// ShortInvisible powerup event through gameController.
    /// </summary>
    void StopRocketBoost()
    {
        rocketDuration = 0;

        _isRocketBoosting = false;

        rocket.SetActive(false);
        gameController.powerupEvent(PowerupsController.PowerupType.ShortInvisible, Vector3.zero, 0f);
        removePowerupEffect(PowerupsController.PowerupType.Rocket);
        playAnimation(clipsRun[0].name);
    }

    /// <summary>
    /// Puts timeScale back to 1 and returns to the default run clip.
    /// </summary>
    void Stop2XBoost()
    {
        x2xBoostDuration = 0;
        _is2xBoosting = false;
        Time.timeScale = 1;
        removePowerupEffect(PowerupsController.PowerupType.X2XBooster);
        playAnimation(clipsRun[0].name);
    }

    /// <summary>
    /// Remaining distance for each powerup, written each frame by its update method. Values can be
    /// zero or negative once the powerup has run out.
    /// </summary>
    public static int magnetDuration;
    public static int rocketDuration;
    public static int heartDuration;
    /// <summary>
    /// A second call while active does nothing. The magnet's length is measured from
    /// distanceTravelled at this moment.
    /// </summary>
    public void startMagnet()
    {
        if (_magnetActive)
        {
            return;
        }

        _magnetActive = true;
        _magnetDistanceStart = (distanceTravelled);
        UIHandler.Instance.PowerUpCollectHandle(PowerupsController.PowerupType.Magnet);
    }

    /// <summary>
    /// One step of movement. In order it ticks the powerup timers, checks the cell's collider,
    /// enforces turns, changes speed, advances progress and cells, commits turns, places the player
    /// on the cell path, then adds flight or jump, tilt, duck and stumble. It ends by recording the
    /// position for flight smoothing.
    /// </summary>
    void updateProgress()
    {
        if (gameController.currentGameState != GameController.gameState.playing)
            return;


        if (_currentCell.type == RoadCell.cellType.I_Tile_Tunnel && RoadController.GetInstance().themeChangeState != RoadController.themeChangeStates.NONE)
        {
            if (OnTunnelEntered != null) OnTunnelEntered(true);
        }

        if (_currentCell == null)
        {
            return;
        }

        if (_currentAction != playerAction.dead && _currentAction != playerAction.dying)
        {
            raiseEvent(playerEventType.stateChange, this);

            updateInvisibility();
            updateRocketBoost();
            updateMagnet();
            update2xBoost();
            // Collisions are not checked in auto mode or on cells without a collider.
            if (_currentCell.cellCollider != null && !auto)
            {
                playerCollisionResult result = _currentCell.cellCollider.getCollisionResult(this);
                if (result != playerCollisionResult.none)
                {
                    // Near misses only stumble. Other hits kill unless the player is invisible, on
                    // the rocket or in isDebug mode. In that case the pass-through effect and
                    // shield sound play, at most once per upgradeInvincibleInterval.
                    if (result == playerCollisionResult.NoJumpGapOnlyJust || result == playerCollisionResult.noLeanStumble)
                    {
                        stumble();
                    }

                    else if (!_isInvisible && _isRocketBoosting == false && !isDebug)
                    {
                        killPlayer(result);
                    }
                    else
                    {
                        if (_nextBoostVincibleTime < Time.time)
                        {
                            // In flight mode the rocket passes over obstacles with no pass-through
                            // effect.
                            if (!_isRocketBoosting || !GlobalSettings.GetInstance().flightMode)
                            {
                                createEffect(effect_thruObstacleAtBoost);
                                GetComponent<AudioSource>().PlayOneShot(audioShield);
                                _nextBoostVincibleTime = Time.time + upgradeInvincibleInterval;
                            }
                        }
                    }
                }
            }

            // if we're more than halfway to the next cell, but we can't turn - die
            if (_cellProgress > 0.5f && _currentCell.isValidTurnDirection(pendingDirection) == false)
            {
                deathReason = playerCollisionResult.noTurn;
                die();
                return;
            }

            // increase speed

            if (GlobalSettings.GetInstance().playerSpeedUseLerp)
            {
                //lerp towards speedUp lerp
                _playerSpeed = Mathf.Lerp(playerSpeed, GlobalSettings.GetInstance().playerSpeedMax, GlobalSettings.GetInstance().playerSpeedLerp * Time.deltaTime * 0.001f);
            }
            else
            {
                _playerSpeed += (Time.deltaTime * GlobalSettings.GetInstance().playerSpeedIncrement);
            }

            _playerSpeed = Mathf.Clamp(_playerSpeed, GlobalSettings.GetInstance().playerSpeedStart, GlobalSettings.GetInstance().playerSpeedMax);

            cellProgressLastFrame = cellProgress;
            // Progress is in cells per second. A stumble takes priority and divides playerSpeed by
            // playerStumbleSlowFactor. Either boost uses playerBoostingSpeed. Example: speed 2 and
            // deltaTime 0.02 add 0.04.
            cellProgress += Time.deltaTime * (_playerStumble > 0 ? playerSpeed / GlobalSettings.GetInstance().playerStumbleSlowFactor : (_isRocketBoosting || _is2xBoosting) ? GlobalSettings.GetInstance().playerBoostingSpeed : playerSpeed);
            cellProgressAdvancedThisFrame = false;

            // Entering a new cell generates one cell ahead and releases the old ones first.
            // Subtracting 1 from both progress values keeps the overshoot and the per-frame
            // difference intact, so 0.99 becomes -0.01.
            if (cellProgress >= 1.0f)
            {
                RoadController.GetInstance().createRandomCell();
                RoadController.GetInstance().releaseCells(_currentCell);
                cellProgress -= 1.0f;
                cellProgressLastFrame -= 1.0f;
                changeCell(_currentCell.getNext(pendingDirection));

                // A turn that was buffered for this cell now becomes its exit.
                if (_isPendingNextDirection)
                {
                    _isPendingNextDirection = false;
                    _pendingDirection = _nextPendingDirection;
                }

                // In auto mode or on the rocket, a T cell's branch is picked at random on entry,
                // because the player is not steering.
                if (auto == true || _isRocketBoosting == true)
                {
                    if (_currentCell.type == RoadCell.cellType.T_Tile)
                    {
                        _pendingDirection = RoadController.GetInstance().getDirectionAfterT_Random(_currentCell);
                    }
                }

                cellProgressAdvancedThisFrame = true;
            }

            // Past halfway the player takes the new heading. On a T cell the branch taken is
            // reported so RoadController can mark it.
            if (cellProgress > 0.5f)
            {
                currentDirection = pendingDirection;

                if (this._currentCell.type == RoadCell.cellType.T_Tile && RoadController.GetInstance().hasTCell)
                {
                    RoadController.GetInstance().markBranchVisited(_currentCell, this.currentDirection);
                }
            }

            // Position and rotation come from the cell path, then are lifted 0.8 units, the same
            // height reset uses.
            transform.position = _currentCell.getCellProgressPosition(_cellProgress, currentDirection, pendingDirection);
            transform.rotation = _currentCell.getCellProgressRotation(_cellProgress, currentDirection, pendingDirection);
            transform.Translate(Vector3.up * 0.8f);

            // hack for rocket
            if (_isRocketBoosting && GlobalSettings.GetInstance().flightMode)
            {
                if (currentCell.type != RoadCell.cellType.I_Tile_TunnelInterior && currentCell.type != RoadCell.cellType.I_Tile_Tunnel)
                {
                    transform.Translate(Vector3.up * GlobalSettings.GetInstance().flightHeight);
                }
            }

            // update jump / duck
            else if (_playerJump > 0)
            {
                // A jump lasts playerJumpTime * (playerSpeedStart / speed) seconds. Example: 0.8 s
                // at twice the start speed gives 0.4 s. On the rocket outside flight mode the
                // timer runs at 0.7 rate, which makes the jump longer.
                _playerJump -= Time.deltaTime / ((GlobalSettings.GetInstance().playerJumpTime) * (GlobalSettings.GetInstance().playerSpeedStart / _playerSpeed)) * (_isRocketBoosting ? 0.7f : 1);
                _playerJump = Mathf.Clamp01(_playerJump);

                {

                    if (hasCustomJumpCurve)
                    {
                        transform.Translate(Vector3.up * (curveJump.Evaluate(1f - _playerJump)) * GlobalSettings.GetInstance().playerJumpHeight);
                    }
                    else if (GlobalSettings.GetInstance().hasPlayerDefaultJumpCurve)
                    {
                        transform.Translate(Vector3.up * (GlobalSettings.GetInstance().playerDefaultJumpCurve.Evaluate(1f - _playerJump)) * GlobalSettings.GetInstance().playerJumpHeight);
                    }
                    else
                    {
                        // Built-in arc: val runs from 1 to -1 over the jump and the height
                        // fraction is 1 - val². Example: _playerJump 1 gives 0, 0.5 gives 1 (the
                        // peak), and 0.75 gives 0.75.
                        float val = (_playerJump - 0.5f) * 2f;
                        if (val > 0)
                        {
                            _playerVelocityY = 1f - (val * val);
                        }
                        else
                        {
                            _playerVelocityY = 1f - (Mathf.Abs(val) * Mathf.Abs(val));
                        }

                        transform.Translate(Vector3.up * _playerVelocityY * GlobalSettings.GetInstance().playerJumpHeight);
                    }
                }
            }
            else if (_pendingJump)
            {
                _pendingJump = false;
                jump();
            }
            if (GlobalSettings.GetInstance().flightMode)
            {
                // In flight mode, height changes larger than 0.01 are eased from last frame's
                // height, which smooths rising into and dropping out of flight. No jump may be
                // running for this, unless the rocket is active.
                if (_playerJump <= 0 || _isRocketBoosting)
                {
                    if (_positionLastFrame != Vector3.zero)
                    {
                        if (Mathf.Abs(_positionLastFrame.y - transform.position.y) > 0.01f)
                        {
                            transform.position = new Vector3(transform.position.x, Mathf.Lerp(_positionLastFrame.y, transform.position.y, Time.deltaTime * GlobalSettings.GetInstance()._playerFlightLerp), transform.position.z);
                        }
                    }
                }
            }

            // new tilt code
            _targetTilt = (Mathf.Clamp(Input.acceleration.x / _maxMobileAccelerationX, -1f, 1f) * _xExtent);
            if (UIHandler.Instance.tutorialEnabled)
            {
                // During the tilt tutorial, this returns early before duck, stumble and the
                // last-position update. Only the direction being taught is allowed, and reaching
                // ±0.39 records that tilt as done.
                if (!UIHandler.isWaitingForTiltLeft && !UIHandler.isWaitingForTiltRight && !IsTiltingTutorialIsOver()) return;
                if (UIHandler.isWaitingForTiltLeft && !IsTiltingTutorialIsOver() && _targetTilt > 0) _targetTilt = 0;
                if (UIHandler.isWaitingForTiltRight && !IsTiltingTutorialIsOver() && _targetTilt < 0) _targetTilt = 0;
                if (_targetTilt <= -0.39f) isTiltedLeft = true;
                if (_targetTilt >= 0.39f) isTiltedRight = true;

            }
            _tilt = Mathf.Lerp(_tilt, _targetTilt, (Time.deltaTime * GlobalSettings.GetInstance().playerTiltSensitivity));

            transform.Translate(Vector3.right * _tilt);

            if (_playerDuck > 0)
            {
                // A duck lasts playerDuckTime scaled by start/current speed, like a jump. The
                // camera height eases toward the player while ducking.
                _playerDuck -= Time.deltaTime / ((GlobalSettings.GetInstance().playerDuckTime) * (GlobalSettings.GetInstance().playerSpeedStart / _playerSpeed));

                _playerDuck = Mathf.Clamp01(_playerDuck);
                Vector3 camPos = Camera.main.transform.position;
                camPos.y = Mathf.Lerp(camPos.y, transform.position.y, Time.deltaTime * 5f);
                Camera.main.transform.position = camPos;
            }
            else if (_pendingDuck)
            {
                _pendingDuck = false;
                duck();
            }


            if (_playerStumble > 0)
            {
                // The stumble decays on the same speed scaling. The camera yaw jitters by up to
                // ±(remaining stumble × playerCameraWobbleFactor) each frame.
                _playerStumble -= Time.deltaTime / ((GlobalSettings.GetInstance().playerStumbleTime) * (GlobalSettings.GetInstance().playerSpeedStart / _playerSpeed));
                _playerStumble = Mathf.Clamp01(_playerStumble);
                Camera.main.transform.Rotate(Vector3.up, UnityEngine.Random.Range(_playerStumble * -GlobalSettings.GetInstance().playerCameraWobbleFactor, _playerStumble * GlobalSettings.GetInstance().playerCameraWobbleFactor));
            }

            // update character
            if (_playerJump <= 0 && _playerDuck <= 0 && _playerStumble <= 0 && (_currentAction == playerAction.jumping || _currentAction == playerAction.sliding || _currentAction == playerAction.stumble) && _currentAction != playerAction.dead && _currentAction != playerAction.dying)
            {
                currentAction = playerAction.running;
                if (!_isRocketBoosting)
                {
                    playAnimation(clipsRun[0].name);
                }
            }

            // hack for road generation

            if (auto == true || _isRocketBoosting == true)
            {
                if (_currentCell.type != RoadCell.cellType.T_Tile)
                    pendingDirection = _currentCell.getCellProgressDirection(0.75f, currentDirection, pendingDirection);
            }
        }

        _positionLastFrame = transform.position;
    }

    /// <summary>
    /// True once both the left and the right tilt have been reached during the tutorial.
    /// </summary>
    bool IsTiltingTutorialIsOver()
    {
        if (isTiltedLeft && isTiltedRight) return true;
        return false;
    }

    /// <summary>
    /// heartDuration holds the remaining distance. Example: a length of 500 from start 1000 at
    /// distance 1300 leaves 200, and invisibility ends at 1500. On expiry the normal materials come
    /// back and the Invisible effect is removed.
    /// </summary>
    void updateInvisibility()
    {
        if (_isInvisible)
        {
            int dist = StorePowerup.GetInvisibilityDistance();
            heartDuration = dist - (distanceTravelled - _invisDistanceStart);
            if (((distanceTravelled - _invisDistanceStart) >= dist))
            {
                _isInvisible = false;
                for (int i = 0; i < dynamicMats.Length; i++)
                {
                    dynamicMats[i].renderer.material = dynamicMats[i].matNormal;
                }

                removePowerupEffect(PowerupsController.PowerupType.Invisible);
            }
        }
    }

    /// <summary>
    /// Starts the 2x boost, ending any rocket. Boost speed is 1.5 times the current speed, written
    /// into GlobalSettings where updateProgress reads it. A second call while boosting does
    /// nothing.
    /// </summary>
    public void SetBoostSpeed()
    {
        if (_is2xBoosting)
        {
            return;
        }
        if (_isRocketBoosting)
        {
            StopRocketBoost();
        }
        print("<<<<<<<========2X Boost is Started=======>>>>>");
        _boostDistanceStart = (distanceTravelled);
        GlobalSettings.GetInstance().playerBoostingSpeed = playerSpeed * 1.5f;
        _is2xBoosting = true;
        UIHandler.Instance.PowerUpCollectHandle(PowerupsController.PowerupType.X2XBooster);
    }


    /// <summary>
    /// Same distance countdown as invisibility, using StorePowerup.GetBoostDistance. On expiry the
    /// rocket is hidden and a ShortInvisible powerup event is raised.
    /// </summary>
    void updateRocketBoost()
    {
        if (_isRocketBoosting)
        {
            int dist = StorePowerup.GetBoostDistance();
            rocketDuration = dist - (distanceTravelled - _boostDistanceStart);
            if (((distanceTravelled - _boostDistanceStart) >= dist))
            {

                rocketDuration = 0;
                _isRocketBoosting = false;

                rocket.SetActive(false);
                gameController.powerupEvent(PowerupsController.PowerupType.ShortInvisible, Vector3.zero, 0f);
                removePowerupEffect(PowerupsController.PowerupType.Rocket);
                playAnimation(clipsRun[0].name);
            }
        }
    }

    public static int x2xBoostDuration;
    /// <summary>
    /// Counts down StorePowerup.GetBoostDistanceFor2X from _boostDistanceStart. On expiry timeScale
    /// goes back to 1 and the default run clip plays.
    /// </summary>
    void update2xBoost()
    {
        if (_is2xBoosting)
        {
            int dist = StorePowerup.GetBoostDistanceFor2X();
            x2xBoostDuration = dist - (distanceTravelled - _boostDistanceStart);
            if (((distanceTravelled - _boostDistanceStart) >= dist))
            {
                x2xBoostDuration = 0;
                _is2xBoosting = false;
                Time.timeScale = 1;
                removePowerupEffect(PowerupsController.PowerupType.X2XBooster);
                playAnimation(clipsRun[0].name);
            }
        }
    }

    /// <summary>
    /// GetMagnetDuration is compared against distance travelled, in the same way as the other
    /// powerup lengths.
    /// </summary>
    void updateMagnet()
    {
        if (_magnetActive)
        {
            int dist = StorePowerup.GetMagnetDuration();
            magnetDuration = dist - (distanceTravelled - _magnetDistanceStart);
            if (((distanceTravelled - _magnetDistanceStart) >= dist))
            {
                _magnetActive = false;

                removePowerupEffect(PowerupsController.PowerupType.Magnet);
            }
        }
    }



    /// <summary>
    /// No jump in flight-mode rocket, while dying or dead, or within 6 units of the tunnel
    /// entrance. A swipe made mid-jump is buffered in _pendingJump.
    /// </summary>
    void jump()
    {
        if (GlobalSettings.GetInstance().flightMode && _isRocketBoosting)
        {
            return;
        }

        if (this.currentAction == playerAction.dead || this.currentAction == playerAction.dying)
        {
            return;
        }

        if (RoadController.GetInstance().tunnelEntrance != null)
        {
            print("Distance --------->>>> " + Vector3.Distance(RoadController.GetInstance().tunnelEntrance.position, this.transform.position));
            if (Vector3.Distance(RoadController.GetInstance().tunnelEntrance.position, this.transform.position) < 6)
            {
                return;
            }
        }

        // Starting a jump cancels any duck. The jump clip is sped up to last exactly as long as
        // the jump timer.
        if (_playerJump <= 0)
        {
            _playerJump = 1.0f;
            _playerVelocityY = 0;
            _playerDuck = 0;
            currentAction = playerAction.jumping;
            if (!_isRocketBoosting)
            {
                playRandomAnimation(clipsJump, GlobalSettings.GetInstance().playerJumpTime * (GlobalSettings.GetInstance().playerSpeedStart / _playerSpeed));
            }

            this.transform.GetComponent<AudioSource>().clip = this.audioJump;
            GetComponent<AudioSource>().Play();
        }
        else
        {
            _pendingJump = true;
        }
    }

    /// <summary>
    /// A duck may start late in a jump (timer at or below 0.2), while the jump finishes. Otherwise,
    /// or while already ducking, it is buffered in _pendingDuck.
    /// </summary>
    void duck()
    {
        if (this.currentAction == playerAction.dead || this.currentAction == playerAction.dying)
        {
            return;
        }

        if (_playerJump <= 0.2f && _playerDuck <= 0)
        {
            _playerDuck = 1.0f;
            currentAction = playerAction.sliding;
            if (!_isRocketBoosting)
            {
                playRandomAnimation(clipsDuck, GlobalSettings.GetInstance().playerDuckTime * (GlobalSettings.GetInstance().playerSpeedStart / _playerSpeed));
            }
            createEffect(effect_slide);

            GetComponent<AudioSource>().clip = audioSlide;
            GetComponent<AudioSource>().Play();
        }
        else
        {
            _pendingDuck = true;
        }
    }

    /// <summary>
    /// Ignored on the rocket and while invisible. Plays a stumble clip and raises playerStumbled.
    /// </summary>
    void stumble()
    {
        if (_isRocketBoosting || _isInvisible)
        {
            return;
        }

        if (_playerStumble <= 0)
        {
            _playerStumble = 0;
            currentAction = playerAction.stumble;

            playRandomAnimation(clipsStumble);

            GetComponent<AudioSource>().clip = audioStumble;
            GetComponent<AudioSource>().Play();
            raiseEvent(playerEventType.playerStumbled, this);
        }
    }

    /// <summary>
    /// Clears powerup effects and sets a 2 s dying timer. Every reason except timeOut faces the
    /// player along the cell at 0.49 progress, before the turn is committed, and plays the
    /// game-over sound. Reasons without a case here play no death animation.
    /// </summary>
    void die()
    {
        removeAllPowerupEffects();

        this.currentAction = playerAction.dying;
        this._deathTimeOut = 2.0f;

        if (deathReason != playerCollisionResult.timeOut)
        {
            this.transform.rotation = _currentCell.getCellProgressRotation(0.49f, currentDirection, pendingDirection);

            GetComponent<AudioSource>().clip = GameoverAudio;
            GetComponent<AudioSource>().Play();
        }
        print("Death Reson : " + deathReason);
        switch (deathReason)
        {
            case playerCollisionResult.caughtByMonster:
                playAnimation(clipDieMonster.name);
                break;
            case playerCollisionResult.noDuck:
                playAnimation(clipDieDuck.name);
                createEffect(effect_crash);
                break;
            case playerCollisionResult.noJumpGap:
                playAnimation(clipDieGap.name);
                createEffect(effect_splash);
                break;
            case playerCollisionResult.noJumpGapAlmost:
		 		playAnimation(clipDieJump.name);
                createEffect(effect_crash);
		 		// Moves the body a quarter unit forward and down, toward the gap edge.
		 		this.transform.Translate(Vector3.forward * 0.25f);
		 		this.transform.Translate(Vector3.down * 0.25f);
                break;
            case playerCollisionResult.noJumpObstacle:
                playAnimation(clipDieJump.name);
                createEffect(effect_crash);
                break;
            case playerCollisionResult.noLean:
                playAnimation(clipDieGap.name);
                createEffect(effect_splash);
                break;
            case playerCollisionResult.noTurn:
                playAnimation(clipDieWall.name);
                createEffect(effect_crash);
                // Moves half a unit forward, into the wall the player failed to turn away from.
                this.transform.Translate(Vector3.forward * 0.5f);
                break;
        }
        // A collision death ends with OUT_OF_LIVES after a short delay. A timeout ends at once
        // with the reason kept by SessionEnd.
        if (deathReason != PlayerController.playerCollisionResult.timeOut)
        {
            StartCoroutine(CallGameOverAfterSomeTime(Session.DALVORIXGameEndReason.OUT_OF_LIVES));
        }
        else
        {
            GameOverByTimeOut(mplGameEndReason);
        }

    }

    /// <summary>
    /// The end time and whole seconds played are taken before the wait. The one-second wait is in
    /// real time, so it is unaffected by timeScale; then the game is paused, game over is shown and
    /// the score is submitted.
    /// </summary>
    IEnumerator CallGameOverAfterSomeTime(Session.DALVORIXGameEndReason gameEndReason)
    {
        long endTime = System.DateTime.UtcNow.Ticks;
        int duration = UnityEngine.Mathf.FloorToInt(Time.time - gameController.startTime);
        UIHandler.Instance.ResetTimer();
        UIHandler.Instance.DisablePauseScreenIfOpened();
        UIHandler.Instance.DisableTutorialPanel();
        yield return new WaitForSecondsRealtime(1f);
        Time.timeScale = 0f;

        UIHandler.Instance.CallWhenGameOver(gameController.currentCoins, distanceTravelled, gameController.currentScore, gameController.numPowerupsCollected);
        RoadController.GetInstance().SubmitScore(GetSessionInfoToSubmit(), gameController.currentScore,
                                                  gameEndReason, gameController.sessionStartTime,
                                                  gameController.gameStartTime,
                                                  endTime, duration, distanceTravelled,
                                                  gameController.currentCoins, gameController.numPowerupsProduced, gameController.numPowerupsCollected);

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        RoadController.GetInstance().StopAllCoroutines();
    }

    /// <summary>
    /// Ends at once: pauses, shows the session-end message, clears it for the next run, then shows
    /// game over and submits the score just as the delayed path does.
    /// </summary>
    void GameOverByTimeOut(Session.DALVORIXGameEndReason gameEndReason)
    {
        long endTime = System.DateTime.UtcNow.Ticks;
        int duration = UnityEngine.Mathf.FloorToInt(Time.time - gameController.startTime);
        UIHandler.Instance.ResetTimer();
        UIHandler.Instance.DisablePauseScreenIfOpened();
        Time.timeScale = 0f;
        UIHandler.Instance.SetMessageText(gameOverMessage);
        gameOverMessage = string.Empty;
        UIHandler.Instance.DisableTutorialPanel();
        UIHandler.Instance.CallWhenGameOver(gameController.currentCoins, distanceTravelled, gameController.currentScore, gameController.numPowerupsCollected);
        RoadController.GetInstance().SubmitScore(GetSessionInfoToSubmit(), gameController.currentScore,
                                                  gameEndReason, gameController.sessionStartTime,
                                                  gameController.gameStartTime,
                                                  endTime, duration, distanceTravelled,
                                                  gameController.currentCoins, gameController.numPowerupsProduced, gameController.numPowerupsCollected);

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        RoadController.GetInstance().StopAllCoroutines();
    }

    /// <summary>
    /// Copies RoadController's powerup table entries. If there are none, a single default entry is
    /// sent, so the array is never empty.
    /// </summary>
    RunnerSessionInfo GetSessionInfoToSubmit()
    {
        if (RoadController.GetInstance().powerUpTableEntries.Count > 0)
        {
            RunnerSessionInfo runnerSessionInfo = new RunnerSessionInfo();
            runnerSessionInfo.RunnerPowerUpTableEntries = new RunnerPowerUpTableEntry[RoadController.GetInstance().powerUpTableEntries.Count];
            for (int i = 0; i < runnerSessionInfo.RunnerPowerUpTableEntries.Length; i++)
            {
                runnerSessionInfo.RunnerPowerUpTableEntries[i] = RoadController.GetInstance().powerUpTableEntries[i];
            }
            runnerSessionInfo.SessionId = RoadController.GetInstance()._sessionInfo.SessionId;
            return runnerSessionInfo;
        }
        else
        {
            RunnerSessionInfo runnerSessionInfo = new RunnerSessionInfo();
            runnerSessionInfo.RunnerPowerUpTableEntries = new RunnerPowerUpTableEntry[1];
            runnerSessionInfo.RunnerPowerUpTableEntries[0] = new RunnerPowerUpTableEntry();
            runnerSessionInfo.SessionId = RoadController.GetInstance()._sessionInfo.SessionId;
            return runnerSessionInfo;
        }
    }

    #region animation controls

    /// <summary>
    /// Integer Random.Range excludes the upper bound, so every index can be drawn. An empty list
    /// throws.
    /// </summary>
    string getRandomAnimation(List<AnimationClip> anims)
    {
        return anims[UnityEngine.Random.Range(0, anims.Count)].name;
    }

    void setAnimationSpeed(List<AnimationClip> anims, float speed)
    {
        foreach (AnimationClip anim in this.clipsRun)
        {
            this.GetComponent<Animation>()[anim.name].speed = speed;
        }
    }

    /// <summary>
    /// Run clips loop. Jump and duck clips play once. When a jump or duck starts,
    /// playRandomAnimation sets their speed again from clip length.
    /// </summary>
    void configureAnimations()
    {
        foreach (AnimationClip anim in this.clipsRun)
        {
            this.GetComponent<Animation>()[anim.name].wrapMode = WrapMode.Loop;
            updateBootsAnimation(anim.name, 1.0f, WrapMode.Loop);
        }

        foreach (AnimationClip anim in this.clipsJump)
        {
            var jumpSpeed = GlobalSettings.GetInstance().playerJumpTime;
            var wrapMode = WrapMode.Once;

            this.GetComponent<Animation>()[anim.name].wrapMode = wrapMode;
            this.GetComponent<Animation>()[anim.name].speed = jumpSpeed;
            updateBootsAnimation(anim.name, jumpSpeed, wrapMode);
        }

        foreach (AnimationClip anim in this.clipsDuck)
        {
            var duckTime = GlobalSettings.GetInstance().playerDuckTime;
            var wrapMode = WrapMode.Once;

            this.GetComponent<Animation>()[anim.name].wrapMode = wrapMode;
            this.GetComponent<Animation>()[anim.name].speed = duckTime;
            updateBootsAnimation(anim.name, duckTime, wrapMode);
        }

        foreach (AnimationClip anim in this.clipsStumble)
        {
            var stumbleTime = 1.0f;
            var wrapMode = WrapMode.Once;
        }
    }

    void updateBootsAnimation(string name, float speed, WrapMode wm)
    {

    }

    /// <summary>
    /// The current clip goes back into the pool before the draw, so every draw covers all of
    /// clipsIdle from index 1 on. clipsIdle needs at least two entries, or the first draw finds an
    /// empty pool.
    /// </summary>
    public void playRandomIdleAnimation()
    {
        if (_clipsCurrentIdle != null)
        {
            _clipsRemainingIdle.Add(_clipsCurrentIdle);
        }

        _clipsCurrentIdle = (this.GetComponent<Animation>()).GetClip(getRandomAnimation(_clipsRemainingIdle));
        _clipsRemainingIdle.Remove(_clipsCurrentIdle);
        playAnimation(_clipsCurrentIdle.name);
    }
    public void playDefaultIdleAnimation()
    {
        playAnimation(clipsIdle[0].name);

    }
    /// <summary>
    /// Counts any alternate idle with weight still above zero, including one fading out, as
    /// playing.
    /// </summary>
    public bool isNotPlayingAlternateIdleAnimations()
    {
        for (int i = 1; i < clipsIdle.Count; i++)
        {
            if (this.GetComponent<Animation>()[clipsIdle[i].name].weight > 0.0f)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// With a time given, the clip is sped up to fill exactly that time. Example: a 1.2 s clip over
    /// 0.6 s plays at speed 2. Without one, a separate random name is drawn and played at its
    /// current speed.
    /// </summary>
    public void playRandomAnimation(List<AnimationClip> anims, float time = -1)
    {
        AnimationClip clip = (this.GetComponent<Animation>()).GetClip(getRandomAnimation(anims));

        if (time > 0)
        {
            var speed = clip.length / time;
            playAnimation(clip.name, speed);

        }
        else
        {
            playAnimation(getRandomAnimation(anims));
        }

    }

    /// <summary>
    /// The default clip takes a span of 1 and each alternative a span of
    /// alternativeRunAnimationWeight. Example: 3 clips at 0.2 give rand in [0, 1.4). Below 1 is the
    /// default (about 71%), [1, 1.2) is clip 1 and [1.2, 1.4) is clip 2.
    /// </summary>
    public void playRandomRunAnimation()
    {
        float rand = UnityEngine.Random.Range(0, 1 + ((clipsRun.Count - 1) * alternativeRunAnimationWeight));

        if (rand < 1)
        {
            // default running
            playAnimation(clipsRun[0].name);
        }
        else
        {
            for (int i = 1; i < clipsRun.Count; i++)
            {
                float nextWeight = 1.0f + (alternativeRunAnimationWeight * i);
                if (rand < nextWeight)
                {
                    playAnimation(clipsRun[i].name);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sets the clip's speed before a 0.1 s crossfade. The speed stays on that clip for later
    /// plays.
    /// </summary>
    public void playAnimation(string clip, float speed)
    {
        this.GetComponent<Animation>()[clip].speed = speed;
        this.GetComponent<Animation>().CrossFade(clip, 0.1f);

        if (OnStartAnimation != null)
        {
            OnStartAnimation(clip);
        }
    }

    public void playAnimation(string clip)
    {
        this.GetComponent<Animation>().CrossFade(clip, 0.1f);
        if (OnStartAnimation != null)
        {
            OnStartAnimation(clip);
        }
    }

    public void playRandomAnimationQueued(List<AnimationClip> anims)
    {
        playAnimationQueued(getRandomAnimation(anims));
    }

    /// <summary>
    /// Queues a crossfade behind the clips that are already playing.
    /// </summary>
    public void playAnimationQueued(string clip)
    {
        this.GetComponent<Animation>().CrossFadeQueued(clip);
    }

    #endregion

    #region powerups

    /// <summary>
    /// Picking a type that already has an effect replaces it. Every pickup plays the sound and
    /// spawns the pickup effect. Only the four types listed get a lasting effect, parented to the
    /// player.
    /// </summary>
    public void pickPowerup(PowerupsController.PowerupType powerupType)
    {
        if (_effects.ContainsKey(powerupType))
        {
            removePowerupEffect(powerupType);
        }

        this.GetComponent<AudioSource>().PlayOneShot(audioPickPowerup);
        GameObject go = Instantiate(this.effect_pickPowerup, this.transform.position, this.transform.rotation);
        go.transform.parent = this.transform;
        switch (powerupType)
        {
            case PowerupsController.PowerupType.Rocket:
                _effects[powerupType] = Instantiate(this.effect_boost, this.transform.position, this.transform.rotation);
                break;
            case PowerupsController.PowerupType.Magnet:
                _effects[powerupType] = Instantiate(this.effect_magnet, this.transform.position, this.transform.rotation);
                break;
            case PowerupsController.PowerupType.Invisible:
                _effects[powerupType] = Instantiate(this.effect_invisible, this.transform.position, this.transform.rotation);
                break;
            case PowerupsController.PowerupType.X2XBooster:
                _effects[powerupType] = Instantiate(this.effect_x2xBooster, this.transform.position, this.transform.rotation);
                break;
            default:
                break;
        }

        if (_effects.ContainsKey(powerupType))
        {
            _effects[powerupType].transform.parent = this.transform;
        }
    }

    /// <summary>
    /// Calls enable(false) on the effect and drops the entry, so the next pickup of this type
    /// spawns a new one.
    /// </summary>
    void removePowerupEffect(PowerupsController.PowerupType powerupType)
    {
        if (_effects.ContainsKey(powerupType))
        {
            _effects[powerupType].enable(false);
            _effects.Remove(powerupType);
        }
    }

    /// <summary>
    /// Removes only the Invisible, Magnet and Rocket effects.
    /// </summary>
    void removeAllPowerupEffects()
    {
        removePowerupEffect(PowerupsController.PowerupType.Invisible);
        removePowerupEffect(PowerupsController.PowerupType.Magnet);
        removePowerupEffect(PowerupsController.PowerupType.Rocket);
    }

    #endregion

	/// <summary>
	/// Vector3.zero means no position has been recorded yet, and flight smoothing skips such
	/// frames.
	/// </summary>
	private Vector3 _positionLastFrame = Vector3.zero;

    /// <summary>
    /// Above 2.8 units the scale falls linearly to 0 at 5.6, times _magicNumForProjection. Example:
    /// y = 4.2 gives (1 - 0.5) × 6.5 = 3.25 × orgShadowSize. The plane always stays at height 0.85.
    /// </summary>
    void updateShadow()
    {
        float dist = shadowProjector.transform.position.y;
        if (dist > 2.8f)
        {
            float scaleFromDistance = Mathf.Clamp(1f - ((dist - 2.8f) / 2.8f), 0f, 1f) * _magicNumForProjection;
            shadowPlane.transform.localScale = new Vector3(orgShadowSize.x * scaleFromDistance, 1f, orgShadowSize.z * scaleFromDistance);
            shadowPlane.transform.position = new Vector3(shadowPlane.transform.position.x, 0.85f, shadowPlane.transform.position.z);
        }
        else
        {
            shadowPlane.transform.localScale = orgShadowSize;
            shadowPlane.transform.position = new Vector3(shadowPlane.transform.position.x, 0.85f, shadowPlane.transform.position.z);
        }

    }
}
