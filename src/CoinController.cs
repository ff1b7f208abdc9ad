/*
 * Makes a spinning coin that the player collects by coming close to it. On each player
 * state-change event, it measures the distance from two points on the player, optionally pulls
 * itself toward the player with a magnet, and when near enough hides itself and raises the static
 * CoinEvent. While the player boosts in flight mode, the coin eases up to flight height and later
 * returns to its resting local position. init records that resting position once, and
 * CoinControllerEvent snaps the coin back to it. Player events are heard only while the coin is
 * enabled, while CoinControllerEvent is heard from Start until OnDestroy.
 */
using System;
using UnityEngine;

public class CoinController : MonoBehaviour
{
	
	public delegate void CoinEventHandler(CoinController.CoinValue coinValue, Vector3 worldPos);
	
	public enum CoinValue { One = 0, Two = 1, Three = 2 };
	/// <summary>
	/// Shared by all coins; invoked with the coin's value and world position when a coin is
	/// collected.
	/// </summary>
	public static CoinEventHandler CoinEvent;

	public CoinController.CoinValue coinValue;
	public GameObject shadow;
	private RoadCell _belongedTo;	
	/// <summary>
	/// Captured on the first init only; it is the target of the flight return lerp and the position
	/// restored after collection.
	/// </summary>
	private Vector3 _originalPos;

	/// <summary>
	/// Set when the magnet starts pulling and cleared by init. While it is set, Update skips the
	/// flight height adjustment.
	/// </summary>
	private bool attracted;
	private float currentVelocity;
	private float acceleration = 0.01f;

	private GameObject glow;
	private bool inited = false;

	private bool _hooked = false;
	
	// Use this for initialization
	private void Start () {
		// The glow is cloned as a child from the CoinsController template, and each coin starts at
		// a random yaw.
		this.glow = UnityEngine.Object.Instantiate<GameObject>(CoinsController.GetInstance().glow, base.transform);
		base.transform.rotation = Quaternion.Euler(0f, UnityEngine.Random.Range(0f, 360f), 0f);
		CoinsController.CoinControllerEvent += CoinControllerEvent;
	}

	private void OnEnable(){
		PlayerController.PlayerEvent += playerEvent;
	}

	private void OnDisable(){
		PlayerController.PlayerEvent -= playerEvent;
	}

	private void OnDestroy(){
		CoinsController.CoinControllerEvent -= CoinControllerEvent;
	}
	
	// Update is called once per frame
	void Update () {
		// Spinning is skipped when no camera sees the coin.
		if (GetComponent<Renderer>().isVisible) {
			transform.RotateAround(Vector3.up, Time.deltaTime * 5);
		}

		if (!attracted){
			if (GlobalSettings.GetInstance().flightMode && GameController.GetInstance().playerController.isBoosting){
				// Moves a fraction of the remaining gap toward flightHeight plus 1.13 each frame,
				// scaled by _coinFlightLerp.
				if(transform.localPosition.y != GlobalSettings.GetInstance().flightHeight + 1.13f){
					transform.localPosition = new Vector3(transform.localPosition.x, 
														Mathf.Lerp(transform.localPosition.y, GlobalSettings.GetInstance().flightHeight + 1.13f, Time.deltaTime * GlobalSettings.GetInstance()._coinFlightLerp),
														transform.localPosition.z);
														
				}
			}

			if (GlobalSettings.GetInstance().flightMode && !GameController.GetInstance().playerController.isBoosting){
				// The 0.01 tolerance stops the return lerp once the coin is close to its resting
				// height.
				if(Mathf.Abs(transform.localPosition.y - _originalPos.y) > 0.01f){
					transform.localPosition = new Vector3(transform.localPosition.x, 
														Mathf.Lerp(transform.localPosition.y, _originalPos.y, Time.deltaTime * GlobalSettings.GetInstance()._coinFlightLerp),
														transform.localPosition.z);
														
														
				}
			}			
		}
	}

	public void init (RoadCell cell) {
		// The guard keeps a reused coin's first local position instead of one left displaced by
		// flight or attraction.
		if (!inited) {
			_originalPos = transform.localPosition;
			inited = true;
		}
		if (glow != null) {
			glow.SetActive(true);
		}
		_belongedTo = cell;
		attracted = false;
		currentVelocity = 0;

		// A coin set up during a flight-mode boost goes straight to flight height with no lerp.
		if (GlobalSettings.GetInstance().flightMode && GameController.GetInstance().playerController.isBoosting){
			transform.localPosition = new Vector3(transform.localPosition.x, GlobalSettings.GetInstance().flightHeight + 1.13f, transform.localPosition.z);
		}		
	}

	public void CoinControllerEvent()
	{	
		transform.localPosition = _originalPos;

		if (GlobalSettings.GetInstance().flightMode && GameController.GetInstance().playerController.isBoosting){
			transform.localPosition = new Vector3(transform.localPosition.x, GlobalSettings.GetInstance().flightHeight + 1.13f, transform.localPosition.z);
		}		
	}

	public void playerEvent (PlayerController.playerEventType eventType, PlayerController player) {
		// Coins not on the player's cell and outside the magnet attract radius ignore the event;
		// both sides are squared to avoid a square root.
		if (player.currentCell != _belongedTo && (player.transform.position - transform.position).sqrMagnitude >= GlobalSettings.GetInstance().coinMagnetAttractDistance * GlobalSettings.GetInstance().coinMagnetAttractDistance){
			return;
		}
		if (eventType == PlayerController.playerEventType.stateChange) {
			if (GetComponent<Renderer>().enabled) {
				if (shadow && !shadow.active) {
					shadow.active = true;
				}
				// An active magnet swaps in the wider magnet collect distance.
				float distCollect = player.magnetActive ? GlobalSettings.GetInstance().coinMagnetCollectDistance : GlobalSettings.GetInstance().coinCollectDistance;
				Vector3 playerCenter;
				float dist;
				float attractDistOffset = 0;
				// Three passes: the first measures from the player's root, and the second and
				// third measure from 0.5 behind it along the player's forward direction.
				for (int i = 1; i < 4; i++) {
					if (i == 1) {
						attractDistOffset = 0;
					}
					else if  (i == 2) {
						attractDistOffset = 0.5f;
					}

					playerCenter = player.rootTransform.position - player.transform.forward * attractDistOffset;

					dist = Vector3.SqrMagnitude(transform.position - playerCenter);

					// dist is a squared distance, so it is compared against the squared attract
					// distance.
					if (player.magnetActive && dist < GlobalSettings.GetInstance().coinMagnetAttractDistance * GlobalSettings.GetInstance().coinMagnetAttractDistance && !attracted) {
						attracted = true;
						currentVelocity = 0;
					}
					bool clipThrough = false;
					if (attracted) {
						// Each attracted pass shrinks the collect distance by 0.75, compounding to
						// 0.5625 and then 0.42, adds 0.01 to the velocity and moves the coin. One
						// event can therefore move the coin up to three steps.
						distCollect *= 0.75f;
						currentVelocity += acceleration;
						Vector3 oldPos = transform.position;
						transform.position = transform.position + Vector3.Normalize(GameController.GetInstance().playerController.rootTransform.position - transform.position) * currentVelocity;

						// If this step's length squared reaches the squared distance to the
						// player, the coin would reach or pass the player, so it counts as
						// collected.
						if (currentVelocity*currentVelocity >= Vector3.SqrMagnitude(oldPos - GameController.GetInstance().playerController.transform.position)) {
							clipThrough = true;
						}
					}

					if (dist < distCollect || clipThrough) {
						GetComponent<Renderer>().enabled = false;
						glow.SetActive(false);
						if (shadow && shadow.active) {
							shadow.active = false;
						}
						// The collect sound plays only when some handler is subscribed to
						// CoinEvent.
						if (CoinEvent != null) {
							CoinEvent.Invoke(coinValue, transform.position);
							GameController.GetInstance().playerController.coinCollect.Play();
						}

						// reset inside pool
						transform.localPosition = _originalPos;
						// Stops the remaining passes so a collected coin is not processed again.
						break;
					}
				}
			}
		}
	}
}
