/*
 * Drives the player's paddle each frame while the level handler reports the Running state. Update
 * reads mouse or touch input, moves the paddle, runs the shake, times out size power-ups, checks
 * whether the tracked ball left the screen, clamps the position and plays a spring bounce, in that
 * order. Power-ups arrive through SetPowerUp, which sets the shake, expand and contract flags and
 * timers that the per-frame steps later read and clear. Losing the tracked ball adopts another
 * live ball, spends a life and spawns a new one, or fails the level when no lives remain. The
 * level-end methods destroy balls and return the paddle to its start position.
 */
using UnityEngine;
using System;

public class Paddle : MonoBehaviour
{

    /// <summary>
    /// Set to the most recent instance in Start, giving other code a static handle to the paddle.
    /// </summary>
    public static Paddle instance;


    /// <summary>
    /// When true, a touch slides the paddle at a fixed speed toward the touched half of the screen
    /// instead of following a drag; Start also turns it on when the TapControl preference is 1.
    /// </summary>
    public bool _TwoTouch;

    /// <summary>
    /// Only the magnitude set in the inspector is kept: handleTouch rewrites the sign, positive for
    /// the right half of the screen and negative for the left.
    /// </summary>
    public float _PaddleTwoTouchSpeed;

    public BallManager _BallManager;
	public TouchIndicatorScript _TouchIndicator;

    /// <summary>
    /// The ball this paddle tracks for loss checks; it is null between losing a ball and adopting
    /// or spawning another.
    /// </summary>
    public Transform _Ball;
    public Transform _BgCam, _MainCam;

	public bool _AdjustReslution;
    public float _Sensitivity = 0.6f;
    public float _cameraSensitivity = 2;
    /// <summary>
    /// Base horizontal force per unit of offset from the paddle centre, applied to the ball as it
    /// leaves the paddle in OnCollisionExit.
    /// </summary>
    public float _BallRelCollisionMultiplier = 1000;


    public ScreenManager _screenMag;

    public CollectibleHandler _CollectibleHandler;
    public LevelMag _LevelMag;
    public GameObject _BallHitEffect;

    public TextMesh _Life;
    /// <summary>
    /// Remaining lives, loaded in Start; lifeIsThere decrements it and sets _GameOver once it is
    /// already zero.
    /// </summary>
    public int miLife = 0;
    public bool _GameOver;

    private RaycastHit hit;
    private Ray rayDown = new Ray(Vector3.zero, Vector3.zero);
    private Vector3 mvShakePos, mvBgCamPos, mvMainCamPos;
    private Vector3 mvPlayerOriginalPos, mvIntAngle;
    private Vector2 mvClampPos;
    private Vector2 mvMaxClampY;
    private Vector2 mvScreenRatio;
    private float mfShakeSpeed = 10;
    private float camClampPos = 2;

    /// <summary>
    /// mfMaxClampX is the half-width of allowed travel on x (4 from Start); mfXposToShakeFromThere
    /// is the x that the shake oscillates around.
    /// </summary>
    private float mfMaxClampX, mfXposToShakeFromThere;

    /// <summary>
    /// Start position of the paddle, used to restore it and as the rest height for the bounce
    /// animation.
    /// </summary>
    private Vector3 mfIntPos;

    /// <summary>
    /// Seconds accumulated by the timed effects: once mfDelayFreeze passes 3, freeze is switched
    /// off through SetPowerUp, and once mfDelayResetSize passes 10, expand or contract ends.
    /// </summary>
    private float mfDelaySuperPower = 0, mfDelayFreeze = 0, mfDelayInverse = 0, mfDelayResetSize = 0;
    private float miDelayShakeCount = 0;

    /// <summary>
    /// mbSelected marks an active drag or touch; mbLostInputFlag replaces input handling with the
    /// freeze timer; mbShakeFlag enables ShakeEffect and also blocks input.
    /// </summary>
    private bool mbSelected = false, mbSuperPower = false, mbInverseFlag = false, mbShakeFlag = false, mbLostInputFlag = false;
    private bool mbExpandPaddle = false, mbContractPaddle = false;
    /// <summary>
    /// While true, both input handling and ClampPosition are skipped.
    /// </summary>
    private bool mbNextSecMoveFlag;
    private Camera mcMainCamera;
    private Vector2 mvScreenSize;
    private float mfSantDeerCount;

    private bool leftRight;

    /// <summary>
    /// _Length is the rest offset of the bounce spring and Sencivity its stiffness, both used by
    /// PaddleAni.
    /// </summary>
    public float _Length = 0.5f;
    public float Sencivity = 0.009f;

    void Start()
    {
        instance = this;
        Application.targetFrameRate = 50;

        mcMainCamera = Camera.main;

        // World coordinates of the screen's top-right corner; CheckBallDestroy uses them as bounds
        // of plus and minus x and y, and the tiny padding keeps a ball lying exactly on the edge
        // inside.
        mvScreenSize = mcMainCamera.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        mvScreenSize.x += 0.0001f;
        mvScreenSize.y += 0.0001f;

        // Ratio of a 768 by 1024 reference size to the actual screen size.
        mvScreenRatio = new Vector2(768f / Screen.width, 1024f / Screen.height);

        mbSelected = false;
        mbSuperPower = false;
        mbInverseFlag = false;
        mbLostInputFlag = false;
        mbShakeFlag = false;

        mfMaxClampX = 4;

        mfShakeSpeed = 10;

        mvBgCamPos = _BgCam.position;
        mvMainCamPos = _MainCam.position;

        mvClampPos = new Vector2(-3f, -3f);

        mvMaxClampY = new Vector2(transform.position.y - 1f, transform.position.y + 1f);

        // The start pose is recorded before anything moves the paddle; mvAssignAngle starts from
        // the same angle so PaddleAni only changes its z.
        mfIntPos = transform.position;
        mvIntAngle = transform.eulerAngles;
        mvAssignAngle = mvIntAngle;

        // Lives come from the level handler, and the Session field receives the same value as both
        // old and new value.
        miLife = DALVORIXLevelHandler.mInstance._TotalLife;
        Session.Instance.UpdateField("Lives", miLife, miLife);
        _Life.text = " " + miLife;

        // Spawns the first normal ball and tracks it as _Ball.
        _Ball = _BallManager.createBallOfType(eCollectiblesState.Collectibles_Ball_Normal, true);

        if (PlayerPrefs.GetInt("TapControl") == 1)
        {
            _TwoTouch = true;
        }
    }

    void SantaDeerMovement()
    {
    }

    void playerMovements()
    {

        if (mbSelected)
        {

            if (_TwoTouch)
            {
                // Fixed-speed slide along local x: with _PaddleTwoTouchSpeed at 2 the paddle moves
                // 6 units per second, in the direction chosen by handleTouch.
                transform.Translate(3 * _PaddleTwoTouchSpeed * Time.deltaTime, 0, 0);
            }
            else
            {
                Vector3 mousePos = Input.mousePosition;
                mousePos.z = transform.position.z - mcMainCamera.transform.position.z;
                Vector3 mousePosInWorldCoords = mcMainCamera.ScreenToWorldPoint(mousePos);
                mousePosInWorldCoords += mvPlayerOriginalPos;
                mousePosInWorldCoords -= transform.position;
                mousePosInWorldCoords.y = mfIntPos.y - transform.position.y;

                // UserInputs runs earlier in the same Update and sets mbSelected on the press
                // frame, so this branch sees the press and records the anchors. On later frames x
                // is the anchor x plus the pointer's pixel drag divided by 55; dragging 110 pixels
                // right from x 1 gives x 3.
                if (Input.GetMouseButtonDown(0))
                {
                    mStartPoint = Input.mousePosition;
                    mPaddleStartPosition = transform.position;
                    i++;
                }
                else {
                    mMovingPosition = Input.mousePosition;
                    mDifference = mMovingPosition - mStartPoint;

                    this.transform.position = new Vector3(mPaddleStartPosition.x + mDifference.x / 55, this.transform.position.y, this.transform.position.z);
                }
            }
        }
    }

    void ClampPosition()
    {
        if (!mbNextSecMoveFlag)
        {

            // Pinning x also moves the drag anchors to the current pointer and paddle, so dragging
            // back moves the paddle at once instead of first unwinding the overshoot.
            if (transform.position.x < -mfMaxClampX)
            {
                transform.position = new Vector3(-mfMaxClampX, transform.position.y, transform.position.z);
                mPaddleStartPosition = transform.position;
                mStartPoint = Input.mousePosition;


            }
            else if (transform.position.x > mfMaxClampX)
            {
                transform.position = new Vector3(mfMaxClampX, transform.position.y, transform.position.z);
                mPaddleStartPosition = transform.position;
                mStartPoint = Input.mousePosition;


            }
        }
    }

    bool rayCasting(string tagName)
    {
        // True when a ray from the camera through the pointer hits, within 100 units, a collider
        // whose tag equals tagName.
        rayDown = mcMainCamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(rayDown, out hit, 100))
        {
            if (hit.collider.tag == tagName)
            {
                return true;
            }
        }
        return false;
    }

    void ShakeEffect()
    {

        if (mbShakeFlag)
        {

            miDelayShakeCount += Time.deltaTime;

            // Swings x between the captured centre minus 0.25 and plus 0.25 at mfShakeSpeed; from
            // x 1 the paddle moves between 0.75 and 1.25, while y and z keep the values captured
            // in SetPowerUp.
            mvShakePos.x = (mfXposToShakeFromThere - .25f) + Mathf.PingPong(Time.time * mfShakeSpeed, .5f);
            transform.position = mvShakePos;

            // After more than one second of shaking, SetPowerUp with false ends the shake and
            // snaps the paddle back to the captured x.
            if (miDelayShakeCount > 1f)
            {
                SetPowerUp(eCollectiblesState.Collectibles_Danger, false);
            }
        }
    }

    #region User Input

    public void SetInputs(bool state)
    {
    }
    public bool GetInputs()
    {
        return mbLostInputFlag;
    }

    public bool isPaddleInputActive()
    {
        // True only while the current GUI manager's object name contains GUIGameplay.
        if (_screenMag.mcurGUIItemsManager.gameObject.name.Contains("GUIGameplay"))
        {
            return true;
        }
        return false;
    }

    void UserInputs()
    {
        // No input is read while shaking; while mbLostInputFlag is set, the freeze timer runs
        // instead of input.
        if (!mbShakeFlag && !mbNextSecMoveFlag)
        {
            if (mbLostInputFlag == false)
            {
                if (_screenMag.mcurGUIItemsManager.gameObject.name.Contains("GUIGameplay"))
                {
                    if (Input.GetMouseButtonDown(0))
                    {

                        if (_TwoTouch)
                        {

                            handleTouch();

                        }
                        else
                        {
                            // In drag mode a press only selects the paddle when it lands within 20
                            // world units of it; the distance takes x and y from a conversion of
                            // the raw pointer position.
                            var TouchDistance = Vector2.Distance(transform.position, mcMainCamera.ScreenToWorldPoint(Input.mousePosition));
                            if (TouchDistance < 20)
                            {
                                mbSelected = true;
                                Vector3 mousePos = Input.mousePosition;
                                mousePos.z = transform.position.z - mcMainCamera.transform.position.z;
                             Vector3 mousePosInWorldCoords = mcMainCamera.ScreenToWorldPoint(mousePos);
                                // Offset from pointer to paddle at the moment of grabbing.
                                mvPlayerOriginalPos = transform.position - mousePosInWorldCoords;

                                _TouchIndicator.PlayerTouched();

                            }
                        }

                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        // Releasing ends selection in both control modes.
                        mbSelected = false;
						_TouchIndicator.Reset();
                    }
                }
            }
            else
            {
                mfDelayFreeze += Time.deltaTime;

                if (mfDelayFreeze > 3f)
                {
                    SetPowerUp(eCollectiblesState.Collectibles_Paddle_Freeze, false);
                    mfDelayFreeze = 0;
                }
            }
        }
    }

    void mouseUpOnHandTouch()
    {
        // Once the ball is launched, lifting the only remaining touch ends selection; any other
        // touch state goes to handleTouch, so a new finger can pick the slide direction again.
        if (!_Ball.GetComponent<Ball>().isAttachedToPaddle())
        {
            var lastTocuh = Input.touchCount - 1;

            if (Input.GetTouch(lastTocuh).phase == TouchPhase.Ended && Input.touchCount <= 1)
            {

                mbSelected = false;
				_TouchIndicator.Reset();
            }
            else {
                handleTouch();
            }
        }
    }

    public bool isBallLanched()
    {

        // False when no ball is tracked or the tracked ball is still attached to the paddle.
        if (_Ball != null)
            return !_Ball.GetComponent<Ball>().isAttachedToPaddle();

        return false;
    }

    void handleTouch()
    {
        // Acts only when no ball is tracked or the ball has been launched, and reads only the
        // newest touch.
        if (_Ball == null || !_Ball.GetComponent<Ball>().isAttachedToPaddle())
        {
            var lastTocuh = Input.touchCount - 1;
            Vector3 tocuhPos = Input.GetTouch(lastTocuh).position;


            if (Input.GetTouch(lastTocuh).phase == TouchPhase.Began)
            {

                mbSelected = true;

                // Screen.width / 2 is integer division; on a 1080-pixel-wide screen a touch at x
                // 540 counts as the right half.
                if (tocuhPos.x >= Screen.width / 2)
                {

                    _PaddleTwoTouchSpeed = Mathf.Abs(_PaddleTwoTouchSpeed);
                }
                else if (tocuhPos.x < Screen.width / 2)
                {
                    _PaddleTwoTouchSpeed = -Mathf.Abs(_PaddleTwoTouchSpeed);
                }
				_TouchIndicator.PlayerTouched ();

            }
        }
    }



    #endregion


    #region Power Up Methods

    public void SetPowerUp(eCollectiblesState pWhichPowerUp, bool state)
    {

        // Danger starts or stops the shake: the current position becomes the shake centre and the
        // timer restarts, and stopping snaps x back to that centre.
        if (pWhichPowerUp == eCollectiblesState.Collectibles_Danger)
        {

            mbShakeFlag = state;
            mvShakePos = transform.position;
            mfXposToShakeFromThere = transform.position.x;
            miDelayShakeCount = 0;

            if (state == false)
            {
                mvShakePos.x = mfXposToShakeFromThere;
                transform.position = mvShakePos;
            }
        }
        else if (pWhichPowerUp == eCollectiblesState.Collectibles_Paddle_Expand)
        {

            // Expand only animates when the paddle is not already expanded, setting collider
            // height 3.45 against a normal 2.53; if it was contracted, ContractReset plays first
            // and Expand is queued after it.
            if (!mbExpandPaddle && state)
            {

                GetComponent<CapsuleCollider>().height = 3.45f;
                if (mbContractPaddle)
                {
                    GetComponent<Animation>().CrossFade("ContractReset");
                    GetComponent<Animation>().PlayQueued("Expand", QueueMode.CompleteOthers);
                }
                else
                {
                    GetComponent<Animation>().CrossFade("Expand");
                }

            }

            // Expand and contract exclude each other, and every call, even a repeat, restarts the
            // 10-second size timer.
            mbContractPaddle = false;
            mbExpandPaddle = state;
            mfDelayResetSize = 0;
        }
        else if (pWhichPowerUp == eCollectiblesState.Collectibles_Paddle_Contract)
        {

            // Mirror of expand: collider height 1.54, and coming from expanded plays ExpandReset
            // before Contract.
            if (!mbContractPaddle && state)
            {

                GetComponent<CapsuleCollider>().height = 1.54f;
                if (mbExpandPaddle)
                {
                    GetComponent<Animation>().CrossFade("ExpandReset");
                    GetComponent<Animation>().PlayQueued("Contract", QueueMode.CompleteOthers);
                }
                else
                {
                    GetComponent<Animation>().CrossFade("Contract");
                }
            }
            mbExpandPaddle = false;
            mbContractPaddle = state;
            mfDelayResetSize = 0;
        }
    }

    void ResetPaddleSize()
    {

        if (mbExpandPaddle || mbContractPaddle)
        {

            mfDelayResetSize += Time.deltaTime;

            // After more than 10 seconds of expand or contract, plays the matching reset animation
            // and restores the normal collider height of 2.53.
            if (mfDelayResetSize > 10)
            {

                if (mbExpandPaddle)
                {
                    GetComponent<Animation>().CrossFade("ExpandReset");
                }
                else if (mbContractPaddle)
                {
                    GetComponent<Animation>().CrossFade("ContractReset");
                }
                GetComponent<CapsuleCollider>().height = 2.53f;
                mbExpandPaddle = false;
                mbContractPaddle = false;
                mfDelayResetSize = 0;
            }

        }
    }

    public void ResetExpandAndContact()
    {

        // The reset animation is crossfaded here only if the grow or shrink is still playing;
        // setting the timer to 10 makes the next Running Update push it past the limit, so
        // ResetPaddleSize clears the flags.
        if (mbExpandPaddle)
        {
            if (GetComponent<Animation>().IsPlaying("Expand"))
            {
                GetComponent<Animation>().CrossFade("ExpandReset");
            }
            mfDelayResetSize = 10;
        }
        else if (mbContractPaddle)
        {
            if (GetComponent<Animation>().IsPlaying("Contract"))
            {
                GetComponent<Animation>().CrossFade("ContractReset");
            }
            mfDelayResetSize = 10;
        }


        GetComponent<CapsuleCollider>().height = 2.53f;
    }


    private bool mbLevelCompleted = false;

    public void levelCompleteReset()
    {

        // Time is restored to normal first; on failure, CheckExitingBallAlive sets timeScale to 0
        // right after calling this.
        Time.timeScale = 1;
        mbLevelCompleted = false;
        mbShakeFlag = false;
        if (_Ball != null)
        {
            _Ball.GetComponent<Ball>().Destroy();
            _Ball = null;
        }
        _CollectibleHandler.ClearAllPowerUps();
        mbSelected = false;
        _BallManager.DeleteAllBall();

        transform.position = mfIntPos;
        // The paddle and touch indicator are hidden; forNextSection shows them again and spawns a
        // fresh ball.
        gameObject.SetActive(false);

		_TouchIndicator.gameObject.SetActive (false);
        SoundManager.Instance.OnSlowDown(false);
    }

    public void forNextSection()
    {
        // Size effects are reset and old balls removed before the paddle returns to its start and
        // a new normal ball is spawned there.
        ResetExpandAndContact();
        if (_Ball != null)
        {
            _Ball.GetComponent<Ball>().Destroy();
            _Ball = null;
        }
        _BallManager.DeleteAllBall();
        mbLevelCompleted = false;
        gameObject.SetActive(true);

		_TouchIndicator.gameObject.SetActive (true);
        transform.position = mfIntPos;
        _Ball = _BallManager.createBallOfType(eCollectiblesState.Collectibles_Ball_Normal, true);

    }

    public void levelCompleted()
    {

        Time.timeScale = 1;
        if (_Ball != null)
        {
            _Ball.GetComponent<Ball>().Destroy();
            _Ball = null;
        }
        _BallManager.DeleteAllBall();
        // While set, a ball leaving the screen is dropped without adopting or spawning a
        // replacement.
        mbLevelCompleted = true;


    }

    public void DestroyAllBall()
    {

        if (_Ball != null)
        {
            _Ball.GetComponent<Ball>().Destroy();
            _Ball = null;
        }
        _BallManager.DeleteAllBall();

    }

    void CheckBallDestroy()
    {

        if (_Ball != null)
        {

            // A ball counts as lost once it is outside the screen rectangle on either axis; with
            // bounds of 3 by 5, a ball at y -5.2 is lost.
            if (_Ball.position.x > mvScreenSize.x || _Ball.position.y < -mvScreenSize.y || _Ball.position.x < -mvScreenSize.x || _Ball.position.y > mvScreenSize.y)
            {
                _Ball.GetComponent<Ball>().Destroy();
                _BallManager.removeBallFromList(_Ball.gameObject);
                _Ball = null;
                if (!mbLevelCompleted)
                {       // if level is completed the do not assign any ball inside scene
                    CheckExitingBallAlive();
                }
            }
        }
    }

    public bool lifeIsThere()
    {
        // Spends one life when any remain and reports success; at zero it sets _GameOver and
        // returns false without changing the count, so from 1 life one call succeeds and the next
        // fails.
        int previousLife = miLife;
        if (miLife != 0)
        {
            miLife--;
            Session.Instance.UpdateField("Lives", previousLife, miLife);
            _Life.text = " " + miLife;
            return true;
        }
        _GameOver = true;
        return false;
    }
    public void Resetlife()
    {
    }
    void CheckExitingBallAlive()
    {
        // Resolves a lost ball in order: adopt another live ball from the manager with no life
        // spent, else spend a life and spawn a new ball, else record the failed score, reset,
        // pause time and show the GUIContinue screen.
        if (_Ball == null)
        {
            Transform existingBall = _BallManager.checkExistingBall();
            if (existingBall != null)
            {
                _Ball = existingBall;
            }
            else
            {
                if (lifeIsThere())
                {
                    _Ball = _BallManager.createBallOfType(eCollectiblesState.Collectibles_Ball_Normal, true);
                }
                else {
                    _LevelMag.SetScoreOnLevelFailed();
                    levelCompleteReset();
                    Time.timeScale = 0;
                    GameplayHandler.Instance.OnLevelFailed();
                    _screenMag.LoadScreen("GUIContinue");
                }
            }
        }
    }

    #endregion


    #region Collision

    void OnCollisionExit(Collision pCollision)
    {
        GameObject mColl = pCollision.collider.gameObject;

        if (mColl.tag == "ball")
        {
            SoundManager.Instance.PlaySFX("ball on paddle 2");
            mdPaddleAni = true;


            // tempPosx is the ball's x offset from the paddle centre; the force is that offset
            // times the multiplier plus the direction times the old x velocity. With offset 0.5,
            // multiplier 1000 and velocity 2 that is 501, and with offset -0.5 and velocity -2 it
            // is -501.
            float tempPosx = mColl.transform.position.x - transform.position.x;
            float oldvelocityx = mColl.GetComponent<Rigidbody>().velocity.x;
            int direction = 1;
            if (tempPosx < 0)
            {
                direction = -1;
            }
            
            // Both branches yield -30 times tempPosx, so the tilt direction follows the side of
            // the hit and grows with its distance from the centre.
            if (tempPosx < 0)
            {
                mfDirPaddleAni = 30 * (Mathf.Abs(tempPosx));
            }
            else
            {
                mfDirPaddleAni = -(30 * (tempPosx));
            }
            mColl.GetComponent<Rigidbody>().AddForce(new Vector3(tempPosx * (_BallRelCollisionMultiplier + (direction * oldvelocityx)), 0, 0));
        }
    }

    public void nonHitBlockCount()
    {
        _CollectibleHandler.AfterNonHitObstaclePowerUp();
    }

    #endregion

    /// <summary>
    /// Spring state for PaddleAni: ScaleInSpring is the current vertical offset and velocity its
    /// change per frame.
    /// </summary>
    private float velocity = 0, ScaleInSpring = 0, diff, accleration;


    float mfPaddleAniStopCount;
    float mfDirPaddleAni;
    Vector3 mvInitPos, mvAssignPos, mvAssignAngle;
    /// <summary>
    /// mdPaddleAni is raised when a ball leaves the paddle and lowered once the spring has
    /// travelled far enough.
    /// </summary>
    bool mdPaddleAni, mbStartAni;

    void PaddleAni()
    {

        if (mdPaddleAni)
        {

            // The spring pulls the offset toward _Length: from rest with _Length 0.5 and Sencivity
            // 0.009, the first frame gives acceleration -0.0045 and offset 0.0045. The run stops
            // once total travel passes four times the absolute _Length, which is 2 here.
            diff = ScaleInSpring - _Length;
            accleration = diff * Sencivity;
            velocity -= accleration;
            ScaleInSpring = ScaleInSpring + velocity;
            mfPaddleAniStopCount += Mathf.Abs(velocity);

            if (mfPaddleAniStopCount > Mathf.Abs(_Length) * 4)
            {
                mfPaddleAniStopCount = 0;
                mdPaddleAni = false;
            }

            mvAssignPos = transform.position;
            // The paddle sinks by the offset below its start height and tilts on z by the offset
            // times mfDirPaddleAni.
            mvAssignPos.y = mfIntPos.y - ScaleInSpring;
            transform.position = mvAssignPos;
            mvAssignAngle.z = mvIntAngle.z + ScaleInSpring * mfDirPaddleAni;
            transform.eulerAngles = mvAssignAngle;
        }
    }

    int i = 0;
    /// <summary>
    /// Drag anchors: the pointer and paddle positions at press time, the current pointer, and its
    /// offset from the press.
    /// </summary>
    private Vector3 mStartPoint, mPaddleStartPosition, mMovingPosition, mDifference;

    // Update is called once per frame
    void Update()
    {
        // Nothing moves unless the game is Running. Input sets mbSelected before movement reads
        // it, and clamping follows all movement so each frame ends in bounds before the bounce
        // adjusts y and tilt.
        if (DALVORIXLevelHandler.mInstance._eGameStates != DALVORIXLevelHandler.eGameStates.Running)
        {
            return;
        }
        UserInputs();
        playerMovements();
        ShakeEffect();
        ResetPaddleSize();

        CheckBallDestroy();

        ClampPosition();

        PaddleAni();
    }
}
