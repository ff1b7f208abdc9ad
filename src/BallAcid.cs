/*
 * Acid power-up component added alongside Ball. On Start it takes the acid material from the
 * parent BallManager and starts a 10-second timer; when the timer runs out it switches every
 * block's trigger off through _LevelOpener and removes itself. While present it scores blocks it
 * passes through on trigger contact, in the same way as Ball's collision scoring. Its timer can be
 * restarted by another pickup or copied to a clone ball.
 */
using UnityEngine;

public class BallAcid : MonoBehaviour {

    //For time delay count
    private float mfDelayCount;
    public LevelMag _LevelOpener;
    private float mfTotalTime;
    private BallManager _BallMag;
    private int miExtraScores, miPowerUpExtraScore;
    public int _ScorePoint;
    public int _TotalPoint;

    public LevelMag _LevelMag;
	private bool mbHeavyBall;
    public BallBonusScoreHandler _BallBonusScoreHandler;

    void Start() {
		mfTotalTime = 10;
		// The parent object must carry a BallManager, which supplies the power-up materials.
		_BallMag = gameObject.transform.parent.GetComponent<BallManager>();
		GetComponent<Renderer>().material = _BallMag.GetPowerUpTexture(3);

        _LevelMag = GameObject.Find("LevelManager").GetComponent<LevelMag>();
        _LevelMag.SetScore(0);
		mbHeavyBall = false;
		_ScorePoint = 1;
		_BallBonusScoreHandler 	= this.gameObject.GetComponent<BallBonusScoreHandler>();

    }

    void Update() {
		AcidTimeDelay ();
    }

	void AcidTimeDelay(){
		mfDelayCount += Time.deltaTime;

		if (mfDelayCount > mfTotalTime) {
			SetAcidBallOff ();
		}
	}

	public void SetPatternHandler(LevelMag pObject){
		_LevelOpener = pObject;
	}

	public void SetAcidBallOff(){
		// The plain material comes back only if neither the fast nor the slow timer is running;
		// Ball resets those timers to 0 when those power-ups end.
		if (GetComponent<Ball> ().FastTimeCount () == 0 && GetComponent<Ball> ().SlowTimeCount () == 0) {
			GetComponent<Renderer> ().material = _BallMag.GetPowerUpTexture(0);
		}
		// _LevelOpener must already be set through SetPatternHandler.
		_LevelOpener.SetAllBlockTrigger(false);
        Destroy(this);
	}

    void OnTriggerEnter(Collider pCollision) {
        if (pCollision.gameObject.tag == "block") {

			Block tTempBlock = pCollision.gameObject.GetComponent<Block>();

			if (tTempBlock.GetTypeOfBlock() != 3) {
				miExtraScores += 99 + miPowerUpExtraScore;
			}

			_BallBonusScoreHandler._TotalPoint += _ScorePoint;
			_LevelMag.SetScore(_ScorePoint);
			ScoringHandler.mInstance.ScoringObject(transform.position, _ScorePoint);
			GameObject.Find("Paddle").GetComponent<Paddle>().nonHitBlockCount();
			if (pCollision.gameObject.name == "Cion_Gold_01") {

				DALVORIXLevelHandler.mInstance.UpdateData (eDataSaveType.mTotalCoins);
				pCollision.gameObject.SetActive (false);
			} else {
				DALVORIXLevelHandler.mInstance.UpdateData (eDataSaveType.mTotalBrickBusted);
			}

			// mbHeavyBall is set false in Start and nowhere else here, so the normal block destroy
			// path is the one taken.
			if(!mbHeavyBall){
				tTempBlock.Destory (miExtraScores);
			}else{
				tTempBlock.ImideteDestroyGameObject (miExtraScores);
			}
        }

		if (pCollision.gameObject.tag == "paddle" ) {

			if (miExtraScores != 0) {
				miExtraScores = 0;
			} else {
                pCollision.gameObject.GetComponent<Paddle>().nonHitBlockCount();
            }

            _ScorePoint = 1;
			_BallBonusScoreHandler._TotalPoint = 0;
		}
    }

	/// <summary>
	/// Resetting to 0 gives the acid another full 10 seconds.
	/// </summary>
	public void SetIncressTime(){ 
		mfDelayCount = 0f;
	}


	/// <summary>
	/// The clone takes on the elapsed time, so both balls lose acid together.
	/// </summary>
	public void GetCloneBallFunc(float Count){
		mfDelayCount = Count;
	}


	public void SetCloneBall(GameObject tCloneBall){
		tCloneBall.GetComponent<BallAcid>().GetCloneBallFunc (mfDelayCount);
	}


	public void SetPowerUpAgain(eCollectiblesState ballType){
		switch (ballType) {
			case eCollectiblesState.Collectibles_Ball_Acid:
			SetIncressTime ();
				break;

			default:
				break;
		}
	}

	void OnDestroy(){
		if (_BallBonusScoreHandler._TotalPoint > 0) {
			ScoringHandler.mInstance._ScorePopUpEventBox.BonusScoreUpdate(gameObject.GetComponent<Collider>());
		}
	}

}
