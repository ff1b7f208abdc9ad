/*
 * Moves a chaser along the road a short, varying distance behind the player, copying the player's
 * cell and progress each frame while the game is playing and the road and input singletons are
 * initialized. Player stumbles, received through the static PlayerController.PlayerEvent
 * (subscribed in Start, removed in OnDestroy), cut the gap by one step. When the gap falls below
 * half a step, the chaser plays an eat clip and kills the player. reset runs a coroutine that puts
 * the chaser back at the first road cell and starts a run clip after 0.1 seconds. Jump and duck
 * timers count down in updateProgress, which switches back to running once both end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChaserController : MonoBehaviour {
	public enum chaserAction { running, jumping, sliding, caughtPlayer };
	public GameController gameController = null;
	public List<AnimationClip> clipsRun;
	public List<AnimationClip> clipsJump;
	public List<AnimationClip> clipsDuck;
	public List<AnimationClip> clipsEatPlayer;
	RoadCell.cellDirection _currentDirection;
	/// <summary>
	/// Next direction, taken from the cell at 0.75 progress and passed with the current direction
	/// to the RoadCell position and rotation lookups.
	/// </summary>
	RoadCell.cellDirection _pendingDirection;
	chaserAction _currentAction;
	float _cellProgress = 0;
	RoadCell _currentCell;
	float _chaserDuck = 0;
	/// <summary>
	/// -1 means no jump; jump sets it to 1 and updateProgress counts it down past 0 back to -1,
	/// using it as the parameter of the height curve.
	/// </summary>
	float _chaserJump = -1;
	float _chaserVelocityY = 0.0f;
	/// <summary>
	/// Catch margin in steps: each stumble subtracts 1 and it drifts back toward 2.2.
	/// _chaserDistanceBehind follows it at 0.35 cell progress per step.
	/// </summary>
	float _chaserStepsBehind = 0;
	float _chaserDistanceBehind = 0;

	public RoadCell.cellDirection currentDirection { get { return _currentDirection; } set { _currentDirection = value; } }
	public  RoadCell.cellDirection pendingDirection { get { return _pendingDirection; } set { _pendingDirection = value; } }
	public chaserAction currentAction { get { return _currentAction; } set { _currentAction = value; } }
	public float cellProgress  { get { return _cellProgress; } set { _cellProgress = value; } }
	public RoadCell currentCell { get { return _currentCell; } set { _currentCell = value; } }

	// Use this for initialization
	void Start () {
		configureAnimations();
		PlayerController.PlayerEvent += playerEvent;
	}

	void OnDestroy () {
		PlayerController.PlayerEvent -= playerEvent;
	}

	// Update is called once per frame
	void Update () {
		if (gameController != null) {
			// Singletons must be initialized before updateProgress reads road cells and player
			// state.
			if (RoadController.GetInstance().initialized && InputController.GetInstance().initialized && gameController.currentGameState == GameController.gameState.playing) {
				updateProgress();
			}
		}
	}

	public void reset () {
		StartCoroutine(resetAction());
	}

	public IEnumerator resetAction () {
		Debug.Log("resetting");
		// The height 0.8 matches the upward offset that updateProgress applies after placing the
		// chaser on its cell.
		transform.position = new Vector3(0, 0.8f, -3);
		configureAnimations();
		_currentCell = RoadController.GetInstance().roadCells[0];
		_cellProgress = 0;
		// Starting one step behind means a stumble right after reset drops the margin to 0, which
		// is below 0.5, so the player is caught.
		_chaserStepsBehind = 1;
		_chaserDistanceBehind = 0;
		currentDirection = RoadCell.cellDirection.north;
		pendingDirection = RoadCell.cellDirection.north;
		transform.rotation = Quaternion.identity;
		currentAction = chaserAction.running;
		// The run clip starts only if the game is still in the playing state after the short wait.
		yield return new WaitForSeconds(0.1f);
		if (gameController.currentGameState == GameController.gameState.playing ) {
			GetComponent<Animation>().CrossFade(getRandomAnimation(clipsRun));
		}
	}		

	public void playerEvent (PlayerController.playerEventType eventType, PlayerController player) {
		// With noChaserDeaths set, stumbles never reduce the margin, so the chaser cannot catch
		// the player.
		if (GlobalSettings.GetInstance().noChaserDeaths) {
			return;
		}
		if (eventType == PlayerController.playerEventType.playerStumbled) {
			_chaserStepsBehind -= 1;
			// For example, at the resting margin of 2.2 a first stumble leaves 1.2 and a second
			// leaves 0.2, which catches the player.
			if (_chaserStepsBehind < 0.5f) {
				GetComponent<Animation>().CrossFade(getRandomAnimation(clipsEatPlayer));
				gameController.playerController.killPlayer(PlayerController.playerCollisionResult.caughtByMonster);
			}
		}
	}
	
	void updateProgress () {
		if (gameController.currentGameState != GameController.gameState.playing) {
			return;
		}
		if (_currentCell == null) {
			return;
		}
		if (_currentCell.cellCollider != null) {
			PlayerController.playerCollisionResult collisionResult = _currentCell.cellCollider.getCollisionResult(this);
		}
		if (gameController.playerController != null) {
			// The lerp rate is 1.0 per second while boosting and 0.1 otherwise, so a boost
			// restores the margin about ten times faster.
			_chaserStepsBehind = Mathf.Lerp(_chaserStepsBehind, 2.2f, Time.deltaTime * ((gameController.playerController.isBoosting || gameController.playerController.is2xBoosting) ? 1.0f : 0.1f));
			// The distance eases toward 0.35 per step at rate 5, so a margin of 2.2 settles at
			// 0.77 cell progress behind.
			_chaserDistanceBehind = Mathf.Lerp(_chaserDistanceBehind, _chaserStepsBehind * 0.35f, Time.deltaTime * 5);
			if (gameController.playerController.currentAction == PlayerController.playerAction.dead || gameController.playerController.currentAction == PlayerController.playerAction.dying) {
				if (gameController.playerController.deathReason == PlayerController.playerCollisionResult.caughtByMonster) {
					// A catch zeroes the distance so the chaser sits on the player during the
					// death.
					_chaserDistanceBehind = 0;
				}
			}
			// The chaser uses the player's cell with its progress lowered by the distance behind,
			// so it follows every turn the player takes.
			_cellProgress = gameController.playerController.cellProgress - _chaserDistanceBehind;
			_currentCell = gameController.playerController.currentCell;
		}
		// On T tiles the pending direction is not recomputed and keeps its last value.
		if (_currentCell.type != RoadCell.cellType.T_Tile) {
			pendingDirection = _currentCell.getCellProgressDirection(0.75f, currentDirection, pendingDirection);			
		}
		// Position and rotation are rebuilt from the cell every frame, so the lift and jump
		// offsets below never accumulate.
		transform.position = _currentCell.getCellProgressPosition(_cellProgress, currentDirection, pendingDirection);
		transform.rotation = _currentCell.getCellProgressRotation(_cellProgress, currentDirection, pendingDirection);
		transform.Translate(Vector3.up * 0.8f);
		if (_chaserJump > -1) {
			_chaserJump -= Time.deltaTime * GlobalSettings.GetInstance().playerSpeedJump;
			// Height is 1 minus the timer squared: 0 at 1, 0.75 at 0.5, 1 at 0, 0.75 at -0.5, and
			// back to 0 at -1. Both branches give the same curve.
			if (_chaserJump > 0) {
				_chaserVelocityY = 1 - (_chaserJump * _chaserJump);
			}
			else {
				_chaserVelocityY = 1 - (Mathf.Abs(_chaserJump) * Mathf.Abs(_chaserJump));
			}
			transform.Translate (Vector3.up * _chaserVelocityY);
		}
		if (_chaserDuck > 0) {
			_chaserDuck -= Time.deltaTime * GlobalSettings.GetInstance().playerSpeedDuck;
		}
		if (_chaserJump <= -1 && _chaserDuck <= 0) {
			// Checking the action first avoids restarting the run crossfade every frame.
			if (currentAction != chaserAction.running) {
				currentAction = chaserAction.running;
				GetComponent<Animation>().CrossFade(getRandomAnimation(clipsRun));
			}
		}
	}

	void jump () {
		// A jump cannot restart mid-air, and starting one cancels any duck.
		if (_chaserJump <= -1) {
			_chaserJump = 1;
			_chaserVelocityY = 0;
			_chaserDuck = 0;
			currentAction = chaserAction.jumping;
			GetComponent<Animation>().CrossFade(getRandomAnimation(clipsJump));
		}
	}

	void duck () {
		// Ducking is only allowed when neither a jump nor a duck is in progress.
		if (_chaserJump <= -1 && _chaserDuck <= 0) {
			_chaserDuck = 1;
			currentAction = chaserAction.sliding;
			GetComponent<Animation>().CrossFade(getRandomAnimation(clipsDuck));	
		}
	}

	string getRandomAnimation (List<AnimationClip> anims) {
		// The integer Random.Range excludes its maximum, so every index is valid; an empty list
		// throws.
		return anims[Random.Range(0, anims.Count)].name;
	}

	/// <summary>
	/// Needs an Animation component holding each clip by name. Jump clips play once at 1.25x speed,
	/// duck clips play once at 0.75x, and run clips loop.
	/// </summary>
	void configureAnimations () {
		foreach (AnimationClip clip in clipsJump) {
			GetComponent<Animation>()[clip.name].wrapMode = WrapMode.Once;
			GetComponent<Animation>()[clip.name].speed = 1.25f;
		}
		foreach (AnimationClip clip in clipsDuck) {
			GetComponent<Animation>()[clip.name].wrapMode = WrapMode.Once;
			GetComponent<Animation>()[clip.name].speed = 0.75f;
		}
		foreach (AnimationClip clip in clipsRun) {
			GetComponent<Animation>()[clip.name].wrapMode = WrapMode.Loop;
		}
	}
}
