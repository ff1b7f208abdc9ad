/*
 * Drives one ball. It rides the paddle until a mouse release launches it. After that, LateUpdate
 * holds its speed at _Speed every frame and keeps the vertical speed at 2 or more. A block
 * collision adds score, reports to the level handler and destroys the block, while a paddle
 * collision resets the bonus for that rally. Heavy, contract, fast and slow power-ups are switched
 * by the Set*Ball methods, timed in Update against mfPowerUpTime, and copied to clone balls
 * through SetCloneBall and GetCloneBallFunc.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

	public GameObject _Paddle;		//This is a reference to the paddle
	public Vector3 _LaunchVelocity;	//Velocity at which the ball will launch from the paddle
	public Vector3 _OffsetFromPaddle;//How far the ball is located from the paddle
	public bool _AttachedToPaddle;	//Whether or not the ball is currently attached to the paddle
	public float _Speed = 10f;

	public GameObject mAction;
	public AnimationCurve _ScaleUpCurve, _ScaleDownCurve;
	/// <summary>
	/// mvInitSize is the scale read in Awake (or passed in by a clone), and the heavy and contract
	/// sizes are derived from it; mSize records the size the latest scale tween is heading for.
	/// </summary>
	private Vector3 mvInitSize, mSize;
	private Vector3 mvHeavyBallSize, mvContractBallSize;
	/// <summary>
	/// Heavy and contract cancel each other, and so do fast and slow, so at most one of each pair
	/// is on.
	/// </summary>
	private bool mbHeavyBall, mfSlowBallFlag, mbFastBallFlag; 
	private bool mbContractFlag, mbPaddleMagnet;
	private bool mbPowerUpFlag = false;
	/// <summary>
	/// Seconds of game time each power-up lasts; Update counts each active timer up with
	/// Time.deltaTime, so a slowed timeScale stretches it in real time.
	/// </summary>
	private float mfPowerUpTime = 10f;
	private float _InitSpeed;
	private float mfHeavyCount, mfContractCount, mfFastCount, mfSlowCount;
	private Vector3 tNormalizedVel = new Vector3(0,0,0);
	/// <summary>
	/// miExtraScores builds up with every block hit since the last paddle contact and is passed to
	/// each destroyed block; miPowerUpExtraScore is 300 while heavy, contract or slow is on and 0
	/// otherwise.
	/// </summary>
	private int miExtraScores, miPowerUpExtraScore;


	private Vector3 pScreenPoint;

	private Camera mcMainCamera;
	private Vector2 mvScreenSize;//The acceptable viewable area of the screen for level play

	public BallManager _BallMag;//A reference to this ball's initializer
	public int _ScorePoint;
	public int _TotalPoint;

	public LevelMag _LevelMag;
	public BallBonusScoreHandler _BallBonusScoreHandler;


	private Vector3 mvVelocity = Vector3.zero;

	private bool mbForceOnce;
	private Transform mtPaddle;
	private int i;
	public float radius = 5f;

	void Awake(){

		mbPowerUpFlag = false;
		mbHeavyBall = false;
		// Taken before any power-up touches _Speed, so fast (x2), slow (/2) and every reset work
		// from this base value.
		_InitSpeed = _Speed;
        

		mvInitSize = transform.localScale;
		// For a starting scale of (1,1,1), heavy gives (1.5,1.5,1.5) and contract gives
		// (0.6,0.6,0.6).
		mvHeavyBallSize = mvInitSize * 1.5f;
		mvContractBallSize = mvInitSize * 0.6f;
		mSize = mvInitSize;

		//Find the camera and calculate the bonds of the screen
		mcMainCamera = Camera.main;

		//The screen width and height in units coresponding to the unity World Space
		//position relative to 0,0
        mvScreenSize = mcMainCamera.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
		// One unit of margin past the top-right corner; Update uses these bounds as symmetric
		// about the world origin, mirrored for negative x and y.
		mvScreenSize.x += 1;
		mvScreenSize.y += 1;

        //Scoring part
        _LevelMag = GameObject.Find("LevelManager").GetComponent<LevelMag>();
		_LevelMag.SetScore(0);
		_BallBonusScoreHandler = this.gameObject.GetComponent<BallBonusScoreHandler>();

    }

	//Give the ball a reference to the paddle
	//Let the ball know that it's attached to the paddle on start
	//and give it a reference to its ball manager
	public void SetObjectFromBallManager(GameObject pPaddleObject, bool pAttachedToPaddle, BallManager tBallMag){

		_Paddle				 = pPaddleObject;
		_AttachedToPaddle 	 = pAttachedToPaddle;
		_BallMag			 = tBallMag;
		// Each new ball starts scoring 1 point per block.
		_ScorePoint          = 1;
    }

    RaycastHit hit;
    Ray rayDown = new Ray(Vector3.zero, Vector3.zero);

    //Check Screen screen collider
    bool rayCasting(string tagName) {
        // Casts from the cursor up to 100 units and is true only when the first collider hit
        // carries the given tag.
        rayDown = mcMainCamera.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(rayDown, out hit, 100f) && hit.collider.tag == tagName) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Screen coordinates start at the bottom-left, so this is a 200x100 area in the top-right
    /// corner; a release there does not launch the ball. The size is read once, when the component
    /// is created.
    /// </summary>
    Rect rect = new Rect(Screen.width - 200, Screen.height - 100, 200, 100);
    GUIItemButton pause;
    bool pauseDisabled = false;

	void Update(){

		// Nothing below runs outside the Running state, so following the paddle, launching,
		// power-up timers and the bounds check all pause.
		if (DALVORIXLevelHandler.mInstance._eGameStates != DALVORIXLevelHandler.eGameStates.Running) {
			return;
		}


		//If the ball is attached to the paddle move it to the ball holder
		if (_AttachedToPaddle && _Paddle != null)
        {
			 transform.position = _Paddle.transform.position + _OffsetFromPaddle;  
        }


        //Input for the launching of the ball
        if (Input.GetMouseButtonUp(0)){

            if (_AttachedToPaddle && _Paddle.GetComponent<Paddle>().isPaddleInputActive() && !rect.Contains(Input.mousePosition))
            {                
                // A release in the upper 80% of the viewport aims the ball at the cursor. Below
                // that, the ball launches straight up, but only if the cursor is over a collider
                // tagged "ball".
                if (mcMainCamera.ScreenToViewportPoint(Input.mousePosition).y > 0.2f) {

                    LaunchAwayFromPaddle(true);
                }else if (rayCasting("ball")) {                    
                    LaunchAwayFromPaddle(false);
                }
            }
        }




		// Each active power-up switches itself off after more than mfPowerUpTime seconds; the
		// shared flag clears once all four are off, which stops this block from running.
		if (mbPowerUpFlag) {
			if (mbHeavyBall) {
				mfHeavyCount += Time.deltaTime;

				if (mfHeavyCount > mfPowerUpTime) {
					mfHeavyCount = 0;
					SetHeavyBall (false);
				}
			}

			if (mbContractFlag) {
				mfContractCount += Time.deltaTime;

				if (mfContractCount > mfPowerUpTime) {
					mfContractCount = 0;
					SetContractBall (false);
				}
			}

			if (mbFastBallFlag) {
				mfFastCount += Time.deltaTime;

				if (mfFastCount > mfPowerUpTime) {
					mfFastCount = 0;
					SetFastBall (false);
				}
			}

			if (mfSlowBallFlag) {
				mfSlowCount += Time.deltaTime;

				if (mfSlowCount > mfPowerUpTime) {
					mfSlowCount = 0;
					SetSlowBall (false);
				}
			}

			if (mbHeavyBall == false && mbContractFlag == false && mbFastBallFlag == false && mfSlowBallFlag == false) {
				mbPowerUpFlag = false;
			}
		}

		if (transform.position.x > mvScreenSize.x || transform.position.y < -mvScreenSize.y || transform.position.x < -mvScreenSize.x || transform.position.y > mvScreenSize.y) { 	//Out of viewing area
			Destroy ();
		}
	}


	public void Destroy(){
		// childCount includes this ball, so the acid effect is switched off only when the last
		// ball under the parent leaves.
		if (this.gameObject.transform.parent.childCount <= 1 && this.gameObject.GetComponent<BallAcid>()) {
			this.gameObject.GetComponent<BallAcid> ().SetAcidBallOff ();
		}

		// Slow-ball changes global state (time scale and sound), so it is undone here no matter
		// which power-up is active.
		SoundManager.Instance.OnSlowDown(false);
		mfSlowCount = 0;
		_Speed = _InitSpeed;
		Time.timeScale = 1;
		Destroy (gameObject);
	}

	void LateUpdate(){
        //If this ball is not attached to the paddle, set it's movement in the right direction and right speed
        if (!_AttachedToPaddle) {

            // Rescales the physics velocity to _Speed while keeping its direction; for example
            // (3,4,0) has magnitude 5 and with _Speed 10 becomes (6,8,0).
            float tTempSpeed = GetComponent<Rigidbody> ().velocity.magnitude;
			if (tTempSpeed > 0) 
			{
				tNormalizedVel = GetComponent<Rigidbody> ().velocity;

				tNormalizedVel.Set (tNormalizedVel.x / tTempSpeed, tNormalizedVel.y / tTempSpeed, tNormalizedVel.z / tTempSpeed);
				tNormalizedVel.Set (tNormalizedVel.x * _Speed, tNormalizedVel.y * _Speed, tNormalizedVel.z * _Speed);
				GetComponent <Rigidbody> ().velocity = tNormalizedVel;


				// If the vertical part is between -2 and 2 but not zero, it is pushed to ±2 so the
				// ball cannot settle into near-horizontal travel; (9.9,1.4,0) becomes (9.9,2,0).
				// Speed then exceeds _Speed slightly until the next rescale.
				if (GetComponent<Rigidbody> ().velocity.y > -2 )
				{
					if (GetComponent<Rigidbody> ().velocity.y < 2 ) 
					{
						mvVelocity = GetComponent <Rigidbody> ().velocity;
						if (GetComponent<Rigidbody> ().velocity.y > 0) {
							mvVelocity.y = 2;
						} else if(GetComponent<Rigidbody> ().velocity.y < 0){
							mvVelocity.y = -2;
						}
						GetComponent<Rigidbody> ().velocity = mvVelocity;
					}
				}
			}
		}

	}

	public bool isAttachedToPaddle(){
		return _AttachedToPaddle;
	}

	private float movX;
	private float movY;

	/// <summary>
	/// With isDir, the cursor ray is taken 10 units deep and flattened to the ball's z, and the
	/// angle to it becomes a unit vector (cos, sin) in x and y. Otherwise the launch is straight up
	/// at 6. In both cases LateUpdate later rescales the velocity to _Speed.
	/// </summary>
	private void LaunchAwayFromPaddle(bool isDir){
		if (_AttachedToPaddle) {
			_AttachedToPaddle = false;
			mtPaddle = _Paddle.transform;



			if (isDir) {

				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				Vector3 pos = ray.origin + (ray.direction * 10.0f);
				pos.z = transform.position.z;
				Vector3 dir = pos - transform.position;
				float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
				movX = Mathf.Cos(Mathf.Deg2Rad * angle);
				movY = Mathf.Sin(Mathf.Deg2Rad * angle);

				_LaunchVelocity.x = movX;
				_LaunchVelocity.y = movY;
			} else {
				_LaunchVelocity = Vector3.zero;
				_LaunchVelocity.y = 6.0f;
			}




			// The body must stop being kinematic before the velocity is set; SetAttachToPaddle
			// switches kinematic back on.
			GetComponent<Rigidbody> ().isKinematic = false;		//Allow the ball to move as a physical object
			GetComponent <Rigidbody> ().velocity = _LaunchVelocity;	//Set the initial velocity for the ball
		}
	}
		

	void OnCollisionEnter(Collision pCollision) {

		if (pCollision.gameObject.tag == "block") {

			Block tTempBlock = pCollision.gameObject.GetComponent<Block>();


			// Blocks of type 3 add no extra score. Any other block adds 99 plus the power-up
			// bonus, and the total keeps growing until the paddle is hit: with heavy on, the first
			// two hits pass 399, then 798.
			if (tTempBlock.GetTypeOfBlock() != 3) {
				miExtraScores += 99 + miPowerUpExtraScore;
			}

			_BallBonusScoreHandler._TotalPoint += _ScorePoint;
			_LevelMag.SetScore(_ScorePoint);
			ScoringHandler.mInstance.ScoringObject(transform.position, _ScorePoint);
            GameObject.Find("Paddle").GetComponent<Paddle>().nonHitBlockCount();

			// A block object named "Cion_Gold_01" counts as a coin and is hidden; any other block
			// counts as a busted brick.
			if (pCollision.gameObject.name == "Cion_Gold_01") {

				DALVORIXLevelHandler.mInstance.UpdateData (eDataSaveType.mTotalCoins);
				pCollision.gameObject.SetActive (false);
			} else {
				DALVORIXLevelHandler.mInstance.UpdateData (eDataSaveType.mTotalBrickBusted);
			}

			// The heavy ball uses the block's immediate destroy path instead of its normal one.
			if(!mbHeavyBall){
				tTempBlock.Destory (miExtraScores);
			}else{
				tTempBlock.ImideteDestroyGameObject (miExtraScores);
			}
        }

        if (pCollision.gameObject.tag == "paddle" ) {

			// A paddle contact with no block hit since the last one is reported to the paddle; in
			// either case the rally's extra score, point value and bonus total are reset.
			if (miExtraScores != 0) {
				miExtraScores = 0;
			} else {
                pCollision.gameObject.GetComponent<Paddle>().nonHitBlockCount();
            }

			_ScorePoint = 1;
            _BallBonusScoreHandler._TotalPoint = 0;
        }

     }

	public void SetAttachToPaddle(){
		_AttachedToPaddle = true;
		GetComponent<Rigidbody> ().isKinematic = true;		//Stop the ball from moving as a physical object
	}


	/// <summary>
	/// Restarts the timer of an active power-up of the given type without switching it again; other
	/// types are ignored.
	/// </summary>
	public void SetPowerUpAgain(eCollectiblesState ballType){
		switch (ballType) {
			case eCollectiblesState.Collectibles_Ball_Heavy:
				mfHeavyCount = 0;	
				break;

			case eCollectiblesState.Collectibles_Ball_Slow:
				mfSlowCount = 0;
				break;

			case eCollectiblesState.Collectibles_Ball_Fast:
				mfFastCount = 0;
				break;

			case eCollectiblesState.Collectibles_Ball_Contract:
				mfContractCount = 0;
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Reports the flag for the given power-up type; any other type gives false.
	/// </summary>
	public bool GetPowerUpIsActive(eCollectiblesState ballType){
		bool isActive =false;

		switch (ballType) {
			case eCollectiblesState.Collectibles_Ball_Heavy:
			isActive = mbHeavyBall;	
			break;

			case eCollectiblesState.Collectibles_Ball_Slow:
			isActive = mfSlowBallFlag;	
			break;

			case eCollectiblesState.Collectibles_Ball_Fast:
			isActive = mbFastBallFlag;	
			break;

			case eCollectiblesState.Collectibles_Ball_Contract:
			isActive = mbContractFlag;	
			break;

			default:
			break;
			}

		return isActive;
	}

	//HEAVY BALL
	public bool GetHeavyBall(){
		return mbHeavyBall;
	}
	public void SetHeavyAgain(){
		mfHeavyCount = 0;	
	}
	/// <summary>
	/// Each size change spawns a child object with a CScale3dCurve that tweens the scale over 1
	/// second and is destroyed after that second. Any earlier tween object is destroyed first so
	/// two tweens never act on the ball together.
	/// </summary>
	public void SetHeavyBall(bool state){
		if (state) {
			if (mbContractFlag) {
				SetContractBall (false);
			}

			mbPowerUpFlag = true;

			if (mAction != null) {
				Destroy (mAction);
			}

			mAction = new GameObject ();
			mAction.transform.parent = transform;
			CScale3dCurve tCurve = mAction.AddComponent (typeof(CScale3dCurve)) as CScale3dCurve;
			tCurve._Curve = _ScaleUpCurve;
			tCurve.actionWith (gameObject,mvHeavyBallSize, 1.0f);
			tCurve.runAction ();
			Destroy(mAction, 1.0f);
            tCurve.gameObject.AddComponent<ScalingFactor>();
            miPowerUpExtraScore = 300;
			mSize = mvHeavyBallSize;
		} else {
			if (mAction != null) {
				Destroy (mAction);
			}

			mAction = new GameObject ();
			mAction.transform.parent = transform;
			CScale3dCurve tCurve = mAction.AddComponent (typeof(CScale3dCurve)) as CScale3dCurve;
			tCurve._Curve = _ScaleUpCurve;
			tCurve.actionWith (gameObject,mvInitSize, 1.0f);
			tCurve.runAction ();
			Destroy(mAction, 1.0f);
            tCurve.gameObject.AddComponent<ScalingFactor>();
            miPowerUpExtraScore = 0;
			mfHeavyCount = 0;
			mbHeavyBall=false;
			mSize = mvInitSize;
		} 
		// This final assignment decides the heavy flag for both branches.
		mbHeavyBall = state;
	}
	public void SetHeavyBallUpdate(){
		mfHeavyCount = 0;
	}


	//CONTRACT Ball
	public void SetContractBall(bool state){
		mbContractFlag = state;
		if (mbContractFlag) {

			if (mbHeavyBall) {
				SetHeavyBall (false);
			}

			mbPowerUpFlag = true;

			if (mAction != null) {
				Destroy (mAction);
			}

			mAction = new GameObject ();
			mAction.transform.parent = transform;
			CScale3dCurve tCurve = mAction.AddComponent (typeof(CScale3dCurve)) as CScale3dCurve;
			tCurve._Curve = _ScaleDownCurve;
			tCurve.actionWith (gameObject,mvContractBallSize, 1.0f);
			tCurve.runAction ();
			Destroy(mAction, 1.0f);
            tCurve.gameObject.AddComponent<ScalingFactor>();
            miPowerUpExtraScore = 300;
			mSize = mvContractBallSize;
		} else {
			mfContractCount = 0;

			if (mAction != null) {
				Destroy (mAction);
			}

			mAction = new GameObject ();
			mAction.transform.parent = transform;
			CScale3dCurve tCurve = mAction.AddComponent (typeof(CScale3dCurve)) as CScale3dCurve;
			tCurve._Curve = _ScaleUpCurve;
			tCurve.actionWith (gameObject,mvInitSize, 1.0f);
			tCurve.runAction ();
			Destroy(mAction, 1.0f);
            tCurve.gameObject.AddComponent<ScalingFactor>();
            miPowerUpExtraScore = 0;
			mSize = mvInitSize;
		}
	}
	public void SetContractBallUpdate(){
	}


	//FAST BALL
	public void SetFastBall(bool state){
		mbFastBallFlag = state;
		if (mbFastBallFlag) {
			if (mfSlowBallFlag) {
				SetSlowBall (false);
			}
			// Material indices used in this code: 0 plain, 1 fast, 2 slow, and BallAcid uses 3;
			// the plain material is not put back while an acid component is still present.
			GetComponent<Renderer> ().material = _BallMag.GetPowerUpTexture(1);
			mbPowerUpFlag = true;
			_Speed = _InitSpeed * 2;

		} else {
			if (!GetComponent<BallAcid> ()) {
				GetComponent<Renderer> ().material = _BallMag.GetPowerUpTexture (0);
			}
			mfFastCount = 0;
			_Speed = _InitSpeed;

		}
	}
	public float FastTimeCount(){
		return mfFastCount;
	}
	float mTime;

	//SLOW BALL
	public float SlowTimeCount(){
		return mfSlowCount;
	}
	/// <summary>
	/// Slow halves _Speed and sets the global Time.timeScale to 0.6, noting Time.time. Switching it
	/// off credits the game timer with 40% of the elapsed game time; 10 seconds slowed gives 4.
	/// </summary>
	public void SetSlowBall(bool state){
		mfSlowBallFlag = state;
		if (mfSlowBallFlag) {
				SoundManager.Instance.OnSlowDown(true);
			if (mbFastBallFlag) {
				SetFastBall (false);
			}
			GetComponent<Renderer> ().material = _BallMag.GetPowerUpTexture(2);
			mbPowerUpFlag = true;
			_Speed = _InitSpeed/2;
			Time.timeScale = 0.6f;
			miPowerUpExtraScore = 300;
			mTime = Time.time;
		} else {
			if (!GetComponent<BallAcid> ()) {
				GetComponent<Renderer> ().material = _BallMag.GetPowerUpTexture (0);
			}
				SoundManager.Instance.OnSlowDown(false);
			mfSlowCount = 0;
			_Speed = _InitSpeed;
			Time.timeScale = 1;
			GameTimerHandler.mInstance.UpdateExtraTimeValue((Time.time - mTime)*0.4f );
			miPowerUpExtraScore = 0;
		}
	}


	/// <summary>
	/// Copies the source ball's base size, base speed and power-up flags and timers, then derives
	/// the heavy and contract sizes from the copied size. The clone's _Speed, material and scale
	/// are not set here.
	/// </summary>
	public void GetCloneBallFunc(Vector3 InitSize, float tSpeed, bool heavy, float heavyCount, bool contract, float contractCount, bool fast, float fastCount, bool slow, float slowCount){
		_InitSpeed = tSpeed;
		mvInitSize = InitSize;
		mbHeavyBall = heavy;
		mbFastBallFlag = fast;
		mfSlowBallFlag = slow;
		mbContractFlag = contract;
		mfHeavyCount = heavyCount;
		mfContractCount = contractCount;
		mfFastCount = fastCount;
		mfSlowCount = slowCount;
		if (mbHeavyBall || mbContractFlag || mbFastBallFlag || mfSlowBallFlag) {
			mbPowerUpFlag = true;
		}
		mvHeavyBallSize = mvInitSize * 1.5f;
		mvContractBallSize = mvInitSize * 0.6f;
	}


	/// <summary>
	/// The acid timer is copied first when the source ball carries acid; the clone then starts its
	/// own rally with 1 point per block and a zero bonus total.
	/// </summary>
	public void SetCloneBall(GameObject tCloneBall){


		if (gameObject.GetComponent<BallAcid> ()) {
			gameObject.GetComponent<BallAcid> ().SetCloneBall(tCloneBall);
		}

		tCloneBall.GetComponent<Ball>().GetCloneBallFunc (mvInitSize, _InitSpeed, mbHeavyBall, mfHeavyCount, mbContractFlag, mfContractCount, mbFastBallFlag, mfFastCount, mfSlowBallFlag, mfSlowCount);

		tCloneBall.GetComponent<Ball>().mTime = mTime;
		tCloneBall.GetComponent<Ball>()._ScorePoint = 1;
		tCloneBall.GetComponent<BallBonusScoreHandler>()._TotalPoint = 0;

	}

	/// <summary>
	/// A bonus pop-up is shown only when this ball scored points since its last paddle contact.
	/// </summary>
	void OnDestroy(){
		if (_BallBonusScoreHandler._TotalPoint > 0) {
			ScoringHandler.mInstance._ScorePopUpEventBox.BonusScoreUpdate(gameObject.GetComponent<Collider>());
		}
	}

}
