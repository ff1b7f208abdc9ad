/*
 * Runs the in-game HUD for a truck run. Each frame it reads shared state from DataHadler,
 * ScoreHandler and CarController and redraws the score, coins, distance, fuel, health and boost
 * bars and the refuel countdown. Awake and Start label the power-up buttons, apply per-truck perks
 * (magnet, coin doubler or head-start boost), and start an intro chain: FadeOut, then
 * ResetMaterial, FadeOutController and ResetControlsUpdate, which ends by enabling pause and fuel
 * draining. Button presses reach OnSelectedEvent, which spends coins on power-ups or refuels, or
 * opens the pause or shop screen. Static flags keep the used power-ups until ResetPowerUpStatus
 * clears them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace MonsterTruck
{
	/// <summary>
	/// Scene handler for the gameplay HUD; GUIItemsHandler delivers button selections through
	/// OnSelectedEvent and the end of the entry animation through OnEntryAnimationComplete.
	/// </summary>
	public class GameSceneGUIHandler : GUIItemsHandler
	{
        /// <summary>
        /// Published in Awake; DisplayNextDestinationText and the pop-up methods test it so that
        /// their work stops once this handler no longer exists.
        /// </summary>
        public static GameSceneGUIHandler _ScrGameSceneGUIHanderInstance = null;
        #region Public Variable...
		/// <summary>
		/// DamagePopup picks from this array with Random.Range(0, 5), whose int upper bound is
		/// exclusive, so indices 0 to 4 match its five entries; adding a sixth string needs that
		/// bound changed too.
		/// </summary>
		private string[] DamageDisplayText = new string[] { "Heavy BLOW!!", "Car Damaged!!", "Fatal Hit!!", "Devastating!!", "Car Wounded!!" };
		private string[] Instructionstring = new string[] {"Do more FLIPS, get more SCORE", "Play safe, long distance have their benefits"};

		public LayerMask _layer = new LayerMask();
        /// <summary>
        /// FuelColor swaps the fuel button between these two meshes, and Awake puts _landing on
        /// every pause-button state in cash play.
        /// </summary>
        public Mesh _redMesh;
        public Mesh _greenMesh;
        public Mesh _landing;
		public GameObject _LeftUiObject;
        public GameObject _rightUIObject;
        public GameObject _nextDestinationbg;
        /// <summary>
        /// Its renderer is switched on only while HealthDownEffect's fade runs, and the fade
        /// callback switches it off again.
        /// </summary>
        public GameObject _healthDownEffect;
        public GameObject _instruction;
        public GameObject _healthLowEffect;
        public GameObject _healthLowAnimationEffect;
        public GameObject _healthLowAnimationLogo;
        public GameObject _HealthLowLogo;
		/// <summary>
		/// ResetMaterial and ResetControlsUpdate put this material on the power-up and steering
		/// renderers once the intro ends.
		/// </summary>
		public Material _sharedMaterial;
        /// <summary>
        /// Its mainTexture is set to _defaultTexture at each Start because a coin-doubler run swaps
        /// in doublerTexture and leaves it there.
        /// </summary>
        public Material _coinMaterial;
		public Texture2D _defaultTexture;
        public Texture2D doublerTexture;
		public GUIButton _PauseButton;
		public GUIButton BoostBtn;
        public GUIButton _fuelIndicatorBtn;
		public GameObject _ScoreText;
		public GameObject _CoinCollectText;
		public GameObject _bestScoreText;
		public GameObject _magnetText;
		public GameObject _boostText;
		public GameObject _coinMultiplierText;
		public GameObject _boostBuyText;
		public GameObject _magnetBuyText;
		public GameObject _coinBuyText;
		public GameObject _CircleObject;
		public GameObject _boostButton;
		public GameObject _boostImage;
		public GameObject _magnetButton;
		public GameObject _magnetImage;
		public GameObject _coinMultipierBtn;
		public GameObject _coinMultipierImage;
		public GameObject _rigth;
		public GameObject _left;
		public GameObject _BonusPopUp;
		public GameObject _bonusPopText;
		public GameObject _healthBar;
		public GameObject _FuelBar;
		public GameObject _FuelReFillAmount;
		public GameObject _LowFuel;
		public GameObject _coinImageBoost;
		public GameObject _coinImageMagnet;
		public GameObject _coinImageCoinDoubler;
		/// <summary>
		/// Start enables as many of these renderers as the summed perfect-landing counters, and
		/// PerfectLandingBonus disables indices 0 to 9, so the array needs at least ten entries and
		/// the sum must not go past its length.
		/// </summary>
		public GameObject[] _CicleFillerObjects;
		/// <summary>
		/// Update sets each hider's x scale to 1 minus the value it covers, so 0.3 fuel gives a
		/// hider 0.7 wide over the fuel bar.
		/// </summary>
		public Transform _FuelHider;
		public Transform _HealthHider;
		public Transform _boostFiller;
		public TextMesh _nextDestinationText;
        public TextMesh _nextDestinationMsgText;
		public TextMesh _damageText;
		public TextMesh _TextPerfect;
        public TextMesh _TextPerfectLading;
        public TextMesh PerfectLandingBonusText;
        public TextMesh _perfectLandingBonusText;
        public TextMesh _fuelOverText;
		public TextMesh _distanceTravel;
		#endregion

		#region Private Variable..
		private float mfTouchValue = 0f;
        /// <summary>
        /// Low-fuel threshold, read once in Start from UpgradeCast for the current truck; Update
        /// compares RemainingFuel against it.
        /// </summary>
        private float mfFuelIndicatVal = 0f;
		private bool mbPause = false;
		/// <summary>
		/// While true, Update adds frame time to the static time; ResetControlsUpdate clears both
		/// the flag and the time.
		/// </summary>
		private bool mbstartTimer = false;
        /// <summary>
        /// Latch that stops the low-fuel setup in Update from running again every frame while fuel
        /// stays under the threshold; the two recovery branches clear it.
        /// </summary>
        private bool enableFuelIndicator = false;
        private bool fuelOverPopUp = false;
		private TextMesh ScoreText = null;
		private TextMesh mCoinCollected = null;
		private TextMesh mBonusPopText;
		private Vector3 mVec3Position = Vector3.zero;
		private Vector3 mVec3BonusPopUpRotation = Vector3.zero;
		private Vector3 mVec3CircleFinalPos = Vector3.zero;
		private Vector3 mVec3HealthPos = Vector3.zero;
        private Vector3 mVec3Fuel = Vector3.zero;
        private Vector3 mVec3TextStartPosition = Vector3.zero;
		private RaycastHit mHit;
		private Camera mGUICamera = null;
		private GameObject truck;
		/// <summary>
		/// Static, so the count outlives a reload of this handler. FadeOut waits 6 - time seconds;
		/// for example, time 2.5 gives a 3.5 second wait.
		/// </summary>
		public static float time = 0f;
		private CarController mScrCarController = null;
        private Collider mFuelIndicatorCollider = null;
        private Renderer mFuelOverTextRender = null;
        private Renderer _healthDownRen = null;
		/// <summary>
		/// These three static flags last across scene reloads. Start and EnableDefaultText read
		/// them to restore perks and labels, and ResetPowerUpStatus clears them.
		/// </summary>
		public static bool MagnetUsed = false;
		public static bool BoostUsed = false;
		public static bool CoinDoublerUsed = false;
        SoundHandler shInstance = null;
		#endregion

        /// <summary>
        /// ScoreHandler cached in Start; Update reads Score and DistanceTravel from it every frame,
        /// so it must not be null by the first Update.
        /// </summary>
        ScoreHandler instance = null;
        /// <summary>
        /// Text meshes of the three power-up buttons, fetched in Awake; the purchase branches of
        /// OnSelectedEvent write "Activated" into them.
        /// </summary>
        TextMesh textBoost = null;
        TextMesh textMagnet = null;
        TextMesh textCoinDoubler = null;
		public GameObject _CanvasParent;
		public UnityEngine.UI.Image _Image = null;
		public UnityEngine.UI.Image _FuelImage = null;
		public GameObject _Text = null;

        /// <summary>
        /// Filled by SessionEnd with the message of the session's GameEnd event.
        /// </summary>
        public string _GameOverReason;
        /// <summary>
        /// Countdown fill ratio recomputed at the top of every Update.
        /// </summary>
        private float mFillAmount;
		#region Unity Callback...
		/// <summary>
		/// Caches text meshes and renderers, sets up the power-up buttons, publishes the instance,
		/// and picks the intro path from DataHadler.LastSelectedScreen.
		/// </summary>
		void Awake()
		{
            DataHadler.SendToGAScreen("GamePlay");
            textBoost = _boostText.GetComponent<TextMesh>();
            textBoost.text = "Activated"; // For better fits
            textBoost.text = string.Empty;
            textMagnet = _magnetText.GetComponent<TextMesh>();
            textMagnet.text = "Activated"; // For better fits
            textMagnet.text = string.Empty;
            textCoinDoubler = _coinMultiplierText.GetComponent<TextMesh>();
            textCoinDoubler.text = "Activated"; // For better fits
            textCoinDoubler.text = string.Empty;
            shInstance = SoundHandler.Instance;
            mFuelOverTextRender = _fuelOverText.GetComponent<Renderer>();
            _healthDownRen = _healthDownEffect.GetComponent<Renderer>();
            // Runs before EnableDefaultText below, so the button states it sets are then labelled
            // by that call.
            EnablePowerUp();
            _ScrGameSceneGUIHanderInstance = this;
            // On return from the shop, the power-up buttons' entry animation gets zero delay and
            // duration, so they appear at once. LastSelectedScreen then becomes MainMenu, which
            // sends the check at the GamePlay test below into its else branch and starts FadeOut.
            if(DataHadler.LastSelectedScreen == PrevScreen.ShopScreen)
            {
                _boostButton.GetComponent<MenuItemEntryAnimation>()._Spawn._Delay = 0;
                _magnetButton.GetComponent<MenuItemEntryAnimation>()._Spawn._Delay = 0;
                _coinMultipierBtn.GetComponent<MenuItemEntryAnimation>()._Spawn._Delay = 0;

                _boostButton.GetComponent<MenuItemEntryAnimation>()._Spawn._Duration = 0;
                _magnetButton.GetComponent<MenuItemEntryAnimation>()._Spawn._Duration = 0;
                _coinMultipierBtn.GetComponent<MenuItemEntryAnimation>()._Spawn._Duration = 0;

                DataHadler.LastSelectedScreen = PrevScreen.MainMenu;
            }
            ScoreText = _ScoreText.GetComponent<TextMesh>();
            mCoinCollected = _CoinCollectText.GetComponent<TextMesh>();
			// Must follow the caching of ScoreText and mCoinCollected only by order of setup; it
			// touches just the power-up label objects.
			EnableDefaultText(); // To enable and disable power up and their text
            _bestScoreText.GetComponent<TextMesh>().text = string.Empty + DataHadler.BestScore;
            // With GamePlay recorded, the power-up buttons are hidden and the steering controls
            // enter without delay, and OnEntryAnimationComplete later settles the animation. On
            // every other path the pause button stays disabled and AnimationSettled false until
            // the FadeOut chain reaches ResetControlsUpdate.
            if(DataHadler.LastSelectedScreen == PrevScreen.GamePlay)
            {
                _coinMultipierBtn.SetActive(false);
                _boostButton.SetActive(false);
                _magnetButton.SetActive(false);
                _left.GetComponent<MenuItemEntryAnimation>()._Spawn._Delay = 0;
                _rigth.GetComponent<MenuItemEntryAnimation>()._Spawn._Delay = 0;
            }
            else
            {
                DataHadler.AnimationSettled = false;
                _PauseButton.SetDisable(true);
                StartCoroutine(FadeOut());
            }

            // Cached so that Update and FuelOverPopUp can turn fuel-button taps on and off without
            // another lookup.
            mFuelIndicatorCollider = _fuelIndicatorBtn.gameObject.GetComponent<BoxCollider>();

            // In cash play the pause button's collider is turned off and every state mesh becomes
            // _landing, so it cannot be pressed and looks the same in any state; DisablePauseBtn
            // also does nothing in cash play.
            if(DataHadler.isCashplay)
            {
                _PauseButton.GetComponent<Collider>().enabled = false;
                _PauseButton._NormalStateMesh = _landing;
                _PauseButton._HoverStateMesh  = _landing;
                _PauseButton._SelectedStateMesh = _landing;
                _PauseButton._DisableStateMesh = _landing;
                _PauseButton.GetComponent<MeshFilter>().mesh = _landing;
            }
		}
		/// <summary>
		/// Finds the car's collectable trigger, fills the HUD text, starts the game coroutine, and
		/// applies power-ups, either bought earlier (static flags) or granted by the selected
		/// truck.
		/// </summary>
		void Start()
		{   
            instance = ScoreHandler.Instance;
			GameManager.Instance.SoundControle(1f);
			PathHandlerNew.Instance.displayMsg = false;
			mScrCarController = CarController.Inctance;

			_coinMaterial.mainTexture = _defaultTexture;
            // FindGameObjectWithTag and Transform.Find return null when nothing matches, so a car
            // without the "Car" tag or the child BodyCollider/CarCollectable throws a
            // NullReferenceException here or on the next line.
            GameObject carBody = GameObject.FindGameObjectWithTag("Car").transform.Find("BodyCollider").gameObject;

            truck = carBody.transform.Find("CarCollectable").gameObject;
			SphereCollider collider = truck.GetComponent<SphereCollider>();
			// Base pickup radius of the collectable sphere; a magnet, bought or from the truck,
			// raises it to 4.5.
			collider.radius = 1.05f;
			gameObject.name = "GamePlay";
			mBonusPopText = _bonusPopText.GetComponent<TextMesh>();
			Init();
			mVec3Position = _CircleObject.transform.position;
			mVec3BonusPopUpRotation = _BonusPopUp.transform.eulerAngles;
            // Scaled by screen height against a 768 reference: at 768 pixels y is -2.65, at 1536
            // it is -5.3.
            mVec3CircleFinalPos = new Vector3(0,-2.65f * (Screen.height/768f),0);
			mbstartTimer = true;
			// Both strings are replaced two lines later by the real score and coin values.
			mCoinCollected.text = "123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ+-*/.$@.:,;()&";
			ScoreText.text = "123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ+-*/.$@.:,;()&";
            ScoreText.text = string.Empty + ScoreHandler.Instance.Score;
            mCoinCollected.text = string.Empty + DataHadler.OneGameCoinCollected;
            StartCoroutine(StartGame());
            SetControleBtn();
            mGUICamera = _ScreenHandler._GUICamera;
            // Threshold under which Update shows the low-fuel indicator; it depends on the truck
            // on screen.
            mfFuelIndicatVal = (UpgradeCast.FuelIndicatorValue(InitialCarProperties.CarOnScreen));
            // On the GamePlay path the side panels jump straight to x = ±5.1 × (width / 1024), for
            // example ±10.2 at 2048 pixels wide. On other paths ResetMaterial slides them there
            // later and the instruction text is shown first.
            if (DataHadler.LastSelectedScreen == PrevScreen.GamePlay)
            {
                _LeftUiObject.transform.position = new Vector3(-5.1f * (Screen.width / 1024f), _LeftUiObject.transform.position.y, _LeftUiObject.transform.position.z);
                _rightUIObject.transform.position = new Vector3(5.1f * (Screen.width / 1024f), _rightUIObject.transform.position.y, _rightUIObject.transform.position.z);
            }
            else
                ShowInstruction(new Vector3(0, 2.7f * (Screen.height / 650f), 0));
            // Sets the magnet particles to match MagnetUsed; the HammerSlam/magnet branch below
            // turns them on again when needed.
            ParticleManager._Instance.ActivateMagnet(MagnetUsed, CarController._ScrCarController.Magnet, CarController._ScrCarController._OffsetManger);
		    if (InitialCarProperties.CarOnScreen == CarType.BluePet)
                DataHadler.StuntBonusDoubler = 2;
            // HammerSlam gets the magnet free. Like a magnet bought earlier this run, it widens
            // the pickup sphere to 4.5 and disables the magnet button so it cannot be bought
            // twice.
            if (InitialCarProperties.CarOnScreen == CarType.HammerSlam || MagnetUsed)
            {
                ParticleManager._Instance.ActivateMagnet(true, CarController._ScrCarController.Magnet, CarController._ScrCarController._OffsetManger);
                collider.radius = 4.5f;
                _magnetButton.GetComponent<NormalGUIButton>().SetDisable(true);
            }
            // WhiteRhino, or a doubler already used, sets the coin multiplier to 2 and shows coins
            // with the doubler texture.
            if (InitialCarProperties.CarOnScreen == CarType.WhiteRhino || CoinDoublerUsed)
            {
                DataHadler.CoinDoublerMul = 2;
                _coinMaterial.mainTexture = doublerTexture;
                _coinMultipierBtn.GetComponent<NormalGUIButton>().SetDisable(true);
            }

            // GreenNinja starts with a head-start boost, camera shake and boost particles, and its
            // boost button is disabled.
            if (InitialCarProperties.CarOnScreen == CarType.GreenNinja)
            {
                StartCoroutine(CameraShake._CameraShake.HeadStartShake(0.02f));
                BoostHandler.Instance.HeadStartBoost();
                ParticleManager._Instance.ActivateBoost(true, CarController.Inctance.BoostRender);
                _boostButton.GetComponent<NormalGUIButton>().SetDisable(true);
            }
            // Restores the perfect-landing circles: with counters 2, 1, 0, 0, 0 the sum is 3, so
            // fillers 0, 1 and 2 are shown.
            for (int count = 0; count < (DataHadler._PerfectLadingCount0 + DataHadler._PerfectLadingCount20 + DataHadler._PerfectLadingCount50 + DataHadler._PerfectLadingCount80 + DataHadler._PerfectLadingCount100); count++)
                _CicleFillerObjects[count].GetComponent<Renderer>().enabled = true;
		}
		/// <summary>
		/// Redraws the HUD every frame from shared state, runs the refuel countdown and back-key
		/// pause, and drives the low-fuel indicator in three cases.
		/// </summary>
		void Update()
		{
            // Countdown divided by 9 gives the radial fill; a result of 1 or more falls to the
            // else branch, which hides the countdown.
            mFillAmount = CarController.Inctance._CountDown / 9;
            // The countdown is shown only while refuels remain (_TotalFuelSet above 0); a negative
            // countdown hides its text and icon.
            if(DataHadler._TotalFuelSet > 0)
            {
                if (mFillAmount < 1)
                {
                    if (CarController.Inctance._CountDown >= 0)
                    {
                        _Text.GetComponent<UnityEngine.UI.Text>().text = string.Empty + CarController.Inctance._CountDownString;
                        _FuelImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        _Text.GetComponent<UnityEngine.UI.Text>().text = string.Empty;
                        _FuelImage.gameObject.SetActive(false);
                    }
                    _Image.fillAmount = mFillAmount;
                }
                else
                {           
                    _Image.fillAmount = 0;
                    _Text.GetComponent<UnityEngine.UI.Text>().text = string.Empty;
                    _FuelImage.gameObject.SetActive(false);
                }
            }
            else
            {
                _Image.fillAmount = 0;
                _Text.GetComponent<UnityEngine.UI.Text>().text = string.Empty;
                _FuelImage.gameObject.SetActive(false);
            }

			// Escape, which Unity also reports for the Android back key, runs the same pause steps
			// as BtnPause, but only while the game is not over.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
                if(!DataHadler.GameOver)
                {
				    DataHadler.AnimationSettled = false;
				    _PauseButton.SetDisable(true);
				    BlinkAnimation.Instance.BlinkText("GamePause");
				    BlinkAnimation.Instance.PlayAnimation(0.6f);
				    CarController.Inctance.Pause();
				    _ScreenHandler.LoadScreen("GamePause", false, 0);
				    GameManager.Instance.SoundControle(0.5f);
                    if(MelvinorGamesConstraints._LogEnable)
					    Debug.Log("Back Button...");
                    Session.Instance.PauseSession();
                }
			}
			if (mbstartTimer)
				time += Time.deltaTime;

            // Score, coins and distance are rewritten every frame, so anything UpdateScore writes
            // is replaced on the next frame.
            ScoreText.text = string.Empty + instance.Score;
            // The score is passed to JsonDataInputHandler on every frame, with false as the second
            // argument.
            JsonDataInputHandler.mInstance.UpdateSdkPostScoreCall(instance.Score, false);
            mCoinCollected.text = string.Empty + DataHadler.OneGameCoinCollected;
            _distanceTravel.text = string.Empty + (int)instance.DistanceTravel;
            _FuelHider.localScale = new Vector3(1-DataHadler.RemainingFuel, _FuelHider.localScale.y, 1);
            _HealthHider.localScale = new Vector3(1 - DataHadler.TruckHealth, 1, 1);
            // The clamp is written back to DataHadler, so other readers also see a boost between 0
            // and 1; for example, 1.2 becomes 1 and the boost hider width 0.
            DataHadler.RemainingBoost = Mathf.Clamp01(DataHadler.RemainingBoost);
            _boostFiller.localScale = new Vector3(1 - DataHadler.RemainingBoost, 1, 1);
            // Cash play skips the low-fuel indicator entirely. Fuel exactly equal to the threshold
            // matches none of the three branches and leaves the indicator as it is.
            if (!DataHadler.isCashplay)
            {
                // Entering low fuel: fuel is under the threshold, the latch is off and the truck
                // is not damaged.
                if (DataHadler.RemainingFuel < mfFuelIndicatVal && !enableFuelIndicator && !DataHadler.TruckDamaged)
                {
					// With no refuels left, the indicator turns red, loses its collider and refill
					// count, is moved 100 units down, and has its first two children hidden.
					if(DataHadler._TotalFuelSet < 1)
					{	
						FuelColor(true);
						_LowFuel.transform.position += 100 * Vector3.down;
						_LowFuel.transform.GetChild(0).gameObject.SetActive(false);
						_LowFuel.transform.GetChild(1).gameObject.SetActive(false);
						_CanvasParent.SetActive(false);
					}
					else
					{
						// With refuels left, the indicator is green and its collider is on, so a
						// tap reaches OnSelectedEvent as BtnFuel.
						FuelColor(false);
						mFuelIndicatorCollider.enabled = true;
					}
                    // Starts a scale pulse of 0.01 over 0.1 seconds on the low-fuel indicator.
                    Animations.Scale(_LowFuel, _LowFuel.transform.localScale, _LowFuel.transform.localScale + new Vector3(0.01f, 0.01f, 0), 0.1f, 0, EaseEffect.linear, -1, false, false, null);
                    enableFuelIndicator = true;
                    _fuelIndicatorBtn.SetDisable(false);
					_CanvasParent.SetActive(true);
                    if(MelvinorGamesConstraints._LogEnable)
                        Debug.Log("<color=green>Test 1 </color>");
                }
                else if (DataHadler.RemainingFuel > mfFuelIndicatVal && enableFuelIndicator)
                {
                    Animations.StopAnimation(_FuelReFillAmount);
                    enableFuelIndicator = false;
                    _FuelReFillAmount.layer = 14;
                    _LowFuel.layer = 14;
                    _fuelIndicatorBtn.gameObject.layer = 14;
                    mFuelIndicatorCollider.enabled = false;
                    _fuelIndicatorBtn.SetDisable(true);
					_CanvasParent.SetActive(false);
                    if(MelvinorGamesConstraints._LogEnable)
                        Debug.Log("<color=red>Test 2 </color>");
                }
                else if(DataHadler.RemainingFuel < mfFuelIndicatVal && DataHadler.TruckDamaged && enableFuelIndicator)
                {
                    Animations.StopAnimation(_FuelReFillAmount);
                    enableFuelIndicator = false;
                    _FuelReFillAmount.layer = 14;
                    _LowFuel.layer = 14;
                    _fuelIndicatorBtn.gameObject.layer = 14;
                    mFuelIndicatorCollider.enabled = false;
                    _fuelIndicatorBtn.SetDisable(true);
                    _LowFuel.SetActive(false);
					_CanvasParent.SetActive(false);
                    if(MelvinorGamesConstraints._LogEnable)
                        Debug.Log("<color=blue>Test 3 </color>");
                }
            }
		}
        /// <summary>
        /// Stores the end-of-session message and removes itself from Session.Instance.GameEnd, so
        /// later GameEnd events do not reach it.
        /// </summary>
        void SessionEnd(DALVORIXNotificationEventArgs args)
        {
            Debug.Log(args.message);
            _GameOverReason = args.message;
            Session.Instance.GameEnd -= SessionEnd;
        }
		/// <summary>
		/// Locks the pause button outside cash play; clearing AnimationSettled goes with it, as on
		/// every other path here that disables pause.
		/// </summary>
		public void DisablePauseBtn()
		{
            if (!DataHadler.isCashplay)
            {
                _PauseButton.SetDisable(true);
                DataHadler.AnimationSettled = false;
            } 
		}

        /// <summary>
        /// Locks pause and the fuel button, moves the indicator objects to layer 14, then starts
        /// GameManager's fuel-down animation.
        /// </summary>
        public void FuelOverPopUp()
        {
            _PauseButton.SetDisable(true);
            DataHadler.AnimationSettled = false;
            _FuelReFillAmount.layer = 14;
            _LowFuel.layer          = 14;
            _fuelIndicatorBtn.gameObject.layer = 14;
            mFuelIndicatorCollider.enabled = false;
            _fuelIndicatorBtn.SetDisable(true);
            GameManager.Instance._FuelDownCondition.ActivateAnimation();
        }
        /// <summary>
        /// Two frames after BtnFuel stops the fuel-over text's animation, this hides the text and
        /// parks it at y = 5 × (height / 768), which is 5 at 768 pixels.
        /// </summary>
        IEnumerator ResetFuelOverTextPosiotio()
        {
            yield return null;
            yield return null;
            mFuelOverTextRender.enabled = false;
            _fuelOverText.transform.position = new Vector3(0, 5 * (Screen.height / 768f), -0.1f);
        }

        /// <summary>
        /// Public entry point that only forwards to LoadGameOverScreen.
        /// </summary>
        public void GameOverScreen()
        {
            LoadGameOverScreen();
        }

        /// <summary>
        /// Acts only when DataHadler.FuelOver is set: it records "FUEL OVER" as the manual reason,
        /// marks the game over, and loads the GameOver screen.
        /// </summary>
        void LoadGameOverScreen()
        {
            if (DataHadler.FuelOver)
            {
                Debug.Log("Alex Car Oil Finish");
                GameManager.Instance._GameOverReasonManual = "FUEL OVER";
                DataHadler.GameOver = true;
                _ScreenHandler.LoadScreen("GameOver", true, 0);
            }
        }

        /// <summary>
        /// Invoked by name five seconds after a magnet purchase; it clears only the flag, and the
        /// 4.5 pickup radius and disabled button set at purchase stay as they are.
        /// </summary>
        void TestMagnate()
        {
            MagnetUsed = false;
        }
		#endregion

		#region VirtualFunctions...
		/// <summary>
		/// Dispatches on the selected GameObject's name, so scene objects must be named exactly
		/// BtnPause, BtnBoost, BtnMagnet, BtnMultipler or BtnFuel; any other name does nothing.
		/// </summary>
		public override void OnSelectedEvent(GameObject item)
		{
			switch (item.name)
			{
			    // Disables pause, blinks "GamePause", pauses the car, loads the pause screen over
			    // the game, lowers the sound and pauses the session.
			    case "BtnPause":
				    DataHadler.AnimationSettled = false;
				    _PauseButton.SetDisable(true);
				    BlinkAnimation.Instance.BlinkText("GamePause");
				    BlinkAnimation.Instance.PlayAnimation(0.6f);
				    CarController.Inctance.Pause();
				    _ScreenHandler.LoadScreen("GamePause", false, 0);
				    GameManager.Instance.SoundControle(0.5f);
                    Session.Instance.PauseSession();
                    break;

			    // Head start costs 50 coins. With enough coins it starts particles, shake and
			    // sound and calls BoostHandler's head start; otherwise it pauses and opens the
			    // shop.
			    case "BtnBoost":
				    DataHadler.AnimationSettled = true;
				    if (DataHadler.TotalCoinCollected >= 50)
				    {
					    DataHadler.SendToGA("Power Up", "HeadStart", string.Empty, "50");
					    ParticleManager._Instance.ActivateBoost(true, CarController.Inctance.BoostRender);
					    StartCoroutine(CameraShake._CameraShake.HeadStartShake(0.02f));

					    shInstance.PlayAudio(shInstance.gpPowerUpActivation, true);
					    // Together with the decrement further down, this keeps the stock from
					    // going negative: 0 becomes 1 and then 0 again, while 3 becomes 2.
					    if (DataHadler.BoostCount == 0)
						    DataHadler.BoostCount = 1;
					    if (Missions.MissionStaus(MissionData.Mission6) == 1)
					    {	
						    MissionData.HeadStartUsed = true;
					    }
					    MissionData.HeadStartCount15 += 1;
                        BoostUsed = true;
                        DataHadler.BoostCount--;
                        textBoost.fontSize = 30;
                        textBoost.text = "Activated";
                        SetPowerButtonText(_boostText, _boostBuyText);
                        _boostButton.GetComponent<NormalGUIButton>().SetDisable(true);
                        BoostHandler.Instance.HeadStartBoost();
					    // The 50 coins are taken after all boost effects have started.
					    DataHadler.TotalCoinCollected -= 50;
                    }
                    else
                    {
                        GameManager.Instance.SoundControle(0.5f);
                        shInstance.PlayAudio(shInstance.bcInsufficientCoins, true);
                        DataHadler.LastSelectedScreen = PrevScreen.Other;
                        CarController.Inctance.Pause();
                        _ScreenHandler.LoadScreen("ShopScreen", true, 0);
                    }
                    break;

			    // Magnet costs 200 coins. It widens the collectable sphere to 4.5, turns off the
			    // button's collider, and schedules TestMagnate to clear MagnetUsed after 5
			    // seconds.
			    case "BtnMagnet":
				    DataHadler.AnimationSettled = true;
				    if (DataHadler.TotalCoinCollected >= 200)
				    {
				    DataHadler.SendToGA("Power Up", "Magnet", string.Empty, "200");
                    shInstance.PlayAudio(shInstance.gpPowerUpActivation, true);
				    // Same floor as the boost stock: a stock of 0 is raised to 1 before the
				    // decrement below, so it ends at 0.
				    if (DataHadler.MagnetCOunt == 0)
					    DataHadler.MagnetCOunt = 1;
                    ParticleManager._Instance.ActivateMagnet(true, CarController._ScrCarController.Magnet, CarController._ScrCarController._OffsetManger);
				    MagnetUsed = true;
				    if (Missions.MissionStaus(MissionData.Mission15) == 1)
					    MissionData.MagnetUsed = true;
				    DataHadler.MagnetCOunt--;
				    MissionData.MagnetUseCount15 += 1;
				    MissionData.MagnetUseCount30 += 1;
                    textMagnet.fontSize = 30;
                    textMagnet.text = "Activated";
                    SetPowerButtonText(_magnetText, _magnetBuyText);
                    _magnetButton.GetComponent<NormalGUIButton>().SetDisable(true);
				    SphereCollider collider = truck.GetComponent<SphereCollider>();
				    collider.radius = 4.5f;
				    _magnetButton.GetComponent<Collider>().enabled = false;
				    // Like the boost and the doubler, the 200 is taken only after the balance
				    // check above.
				    DataHadler.TotalCoinCollected -= 200;
                    // Invoke looks the method up by its string name, so renaming TestMagnate stops
                    // this silently with no compile error.
                    Invoke("TestMagnate", 5f);
				    }
				    else
				    {
                        GameManager.Instance.SoundControle(0.5f);
                        shInstance.PlayAudio(shInstance.bcInsufficientCoins, true);
                        DataHadler.LastSelectedScreen = PrevScreen.Other;
                        CarController.Inctance.Pause();
                        _ScreenHandler.LoadScreen("ShopScreen", true, 0);
				    }
				    break;

			    // Coin doubler costs 400 coins. It sets the multiplier to 2, swaps the coin
			    // texture to doublerTexture, and disables the button and its collider.
			    case "BtnMultipler":
				    DataHadler.AnimationSettled = true;
                    if (DataHadler.TotalCoinCollected >= 400)
                    {
                        DataHadler.SendToGA("Power Up", "CoinDoubler", string.Empty, "400");
                        shInstance.PlayAudio(shInstance.gpPowerUpActivation, true);
                        if (DataHadler.CoinDoubler == 0)
                            DataHadler.CoinDoubler = 1;
                        if (Missions.MissionStaus(MissionData.Mission21) == 1)
                            MissionData.CoinDoublerUsed = true;
                        MissionData.CoinDublerCount15 += 1;
                        MissionData.CoinDublerCount25 += 1;
                        CoinDoublerUsed = true;
                        DataHadler.CoinDoubler--;
                        DataHadler.CoinDoublerMul = 2;
                        textCoinDoubler.fontSize = 30;
                        textCoinDoubler.text = "Activated";
                        SetPowerButtonText(_coinMultiplierText, _coinBuyText);

                        _coinMultipierBtn.GetComponent<NormalGUIButton>().SetDisable(true);
                        _coinMultipierBtn.GetComponent<Collider>().enabled = false;
                        _coinMaterial.mainTexture = doublerTexture;
                        DataHadler.TotalCoinCollected -= 400;
                    }
                    else
                    {
                        GameManager.Instance.SoundControle(0.5f);
                        shInstance.PlayAudio(shInstance.bcInsufficientCoins, true);
                        DataHadler.LastSelectedScreen = PrevScreen.Other;
                        CarController.Inctance.Pause();
                        _ScreenHandler.LoadScreen("ShopScreen", true, 0);
                    }
                    break;

                // Refuel costs FuelRefillAmount coins, and each refuel raises the price by 200: at
                // a price of 300 the next one costs 500. It uses up one refuel, fills the tank to
                // 1, and clears FuelOver, GameOver and FuelOverPopUp. Without enough coins it only
                // plays a sound.
                case "BtnFuel":
                    if (DataHadler.TotalCoinCollected >= DataHadler.FuelRefillAmount)
                    {
                    DataHadler.TotalCoinCollected -= DataHadler.FuelRefillAmount;
                    GameManager.Instance._FuelDownCondition.ResetAnimation();
                    DataHadler.FuelRefillCount++;
                    DataHadler.SendToGA("Fuel Recharge", string.Empty + DataHadler.FuelRefillCount, string.Empty, string.Empty + DataHadler.FuelRefillAmount);
                    Animations.StopAnimation(_fuelOverText.gameObject);
                    StartCoroutine(ResetFuelOverTextPosiotio());
                    DataHadler.FuelRefillAmount += 200;
					// The decremented count is written to the refill label; when it reaches 0, the
					// next low-fuel dip in Update takes the red, no-refill branch.
					DataHadler._TotalFuelSet--;
					_FuelReFillAmount.GetComponent<TextMesh>().text = string.Empty + DataHadler._TotalFuelSet;
                    DataHadler.RemainingFuel = 1;
                    DataHadler.FuelOver = false;
                    DataHadler.GameOver = false;
                    DataHadler.FuelOverPopUp = false;
                    if (Missions.MissionStaus(MissionData.Mission18) == 1)
                        MissionData.RefuelFirstTime = true;
                    }
                    else
                    {
                        shInstance.PlayAudio(shInstance.bcInsufficientCoins, true);
                    }
				    break;
			}
		}
		/// <summary>
		/// Writes the given value as the score; Update replaces it on the next frame with
		/// ScoreHandler's score.
		/// </summary>
		public void UpdateScore(int distance)
		{
			ScoreText.text = string.Empty + distance;

		}
		public void UpdateCoinCount(int collectedCoin)
		{
		}

		public void PefectLandingPopUp()
		{
            if (_ScrGameSceneGUIHanderInstance != null)
            {
            }
		}
		/// <summary>
		/// Moves the perfect-landing circle from its final spot back to its starting position, and
		/// moves the fuel and health bars 1 unit right and left.
		/// </summary>
		private void PefectLandingPopDown()
		{
            Animations.Move(_CircleObject, mVec3CircleFinalPos, mVec3Position, 0.5f, 0.8f, false, EaseEffect.linear, 0, false, false, null);
			Animations.Move(_FuelBar, _FuelBar.transform.position, _FuelBar.transform.position + new Vector3(1, 0, 0), 0.5f, 0.8f, false, EaseEffect.linear, 0, false, true, null);
			Animations.Move(_healthBar, _healthBar.transform.position, _healthBar.transform.position - new Vector3(1, 0, 0), 0.5f, 0.8f, false, EaseEffect.linear, 0, false, true, null);
		}
		/// <summary>
		/// Turns the red overlay on and fades it from 1 to 0; the fade's callback turns the
		/// renderer off again, so the overlay is hidden between hits.
		/// </summary>
		public void HealthDownEffect()
		{
            _healthDownRen.enabled = true;
            Animations.Fade(_healthDownEffect, 1, 0, 1.5f, 0, EaseEffect.linear, 0, false, false, new ValueChanger.CallBack( delegate () 
            {
                _healthDownRen.enabled = false;
            })); 
		}
        /// <summary>
        /// Shows or hides the low-health overlay, its animated copy and the logo together from one
        /// flag.
        /// </summary>
        public void LowHealthBreathingEffect(bool pValue)
		{
            _healthLowEffect.GetComponent<Renderer>().enabled = pValue;
            _healthLowAnimationEffect.GetComponent<Renderer>().enabled = pValue;
            _HealthLowLogo.SetActive(pValue);
		}
		/// <summary>
		/// The bonus is 100 plus 100 per rotation, so 2 rotations show "+300". The pop-up turns 170
		/// degrees about z with a bounce, and its callback turns it back.
		/// </summary>
		public void ShowBonusPopUp(int RotationCount)
		{
            if (_ScrGameSceneGUIHanderInstance != null)
            {
                mBonusPopText.text = "Perfect Landing  \n  Bonus  +" + (100 + (100 * RotationCount));
                Animations.Rotate(_BonusPopUp, mVec3BonusPopUpRotation, mVec3BonusPopUpRotation + new Vector3(0, 0, 170)
                                  , 0.5f, 0, EaseEffect.easeOutBounce, 0, false, false,
                                  new RTS.CallBack(HideBounsPopUp));
            }
		}
		/// <summary>
		/// Rotates back from wherever the pop-up now is, so it returns to the angle it started from
		/// even if the first rotation changed it.
		/// </summary>
		private void HideBounsPopUp()
		{
			Animations.Rotate(_BonusPopUp, _BonusPopUp.transform.eulerAngles, _BonusPopUp.transform.eulerAngles - new Vector3(0, 0, 170)
			                  , 0.5f, 0.5f, EaseEffect.linear, 0, false, false, null);
		}
		#endregion

		#region Private Functions...
		private void Pause()
		{
			mbPause = true;
		}
		private void Resume()
		{
			mbPause = false;
		}
		/// <summary>
		/// Waits out the rest of a six-second intro, measured by the static time, then turns off
		/// the power-up colliders and fades the buttons out. The thresholds add up: a count above 3
		/// also passes the &gt;1 and &gt;2 checks. A count of 1 or less skips the fades and calls
		/// ResetMaterial directly.
		/// </summary>
		IEnumerator FadeOut()
		{
			yield return new WaitForSeconds(6 - time);
			_boostButton.GetComponent<Collider>().enabled    = false;
			_magnetButton.GetComponent<Collider>().enabled = false;
			_coinMultipierBtn.GetComponent<Collider>().enabled = false;
            if (DataHadler.MisssionBonusCount > 1)
			{
                FadeOutPowerUpPopUp(_boostText, _boostBuyText, _boostButton, _boostImage, _coinImageBoost, ResetMaterial);
            }
            if (DataHadler.MisssionBonusCount > 2)
            {
                FadeOutPowerUpPopUp(_boostText, _boostBuyText, _boostButton, _boostImage, _coinImageBoost);
                FadeOutPowerUpPopUp(_magnetText, _magnetBuyText, _magnetButton, _magnetImage, _coinImageMagnet, ResetMaterial);
            }
            if (DataHadler.MisssionBonusCount > 3)
            {
                FadeOutPowerUpPopUp(_boostText, _boostBuyText, _boostButton, _boostImage, _coinImageBoost);
                FadeOutPowerUpPopUp(_magnetText, _magnetBuyText, _magnetButton, _magnetImage, _coinImageMagnet);
                FadeOutPowerUpPopUp(_coinMultiplierText, _coinBuyText, _coinMultipierBtn, _coinMultipierImage, _coinImageCoinDoubler, ResetMaterial);
            }
            if (DataHadler.MisssionBonusCount <= 1)
            {
                ResetMaterial();
            }
        }

        /// <summary>
        /// Logs the incoming bonus count, sets it to 1, and then picks which power-up buttons to
        /// show from it. Outside cash play the branches pulse the buttons from 0.667 × (height /
        /// 768), which is 0.667 at 768 pixels, down by 0.2 for a lone boost button or by 0.1
        /// otherwise.
        /// </summary>
        void EnablePowerUp()
        {
            if(MelvinorGamesConstraints._LogEnable)
                Debug.Log("DataHadler.MisssionBonusCount......." + DataHadler.MisssionBonusCount);
            DataHadler.MisssionBonusCount = 1;
            if (DataHadler.MisssionBonusCount == 2 && !DataHadler.isCashplay)
            {
                _boostButton.SetActive(true);
                _boostButton.GetComponent<MenuItemEntryAnimation>()._StartPosition.x = 0;
                _boostButton.GetComponent<MenuItemEntryAnimation>()._EndPosition.x = 0;
                Animations.Scale(_boostButton, new Vector3(0.667f * Screen.height / 768, 0.667f * Screen.height / 768, 1), new Vector3(0.667f * Screen.height / 768, 0.667f * Screen.height / 768, 1) - new Vector3(0.2f, 0.2f, 0), 1, 0, EaseEffect.linear, -1, false, true,  null);
            }
            else if (DataHadler.MisssionBonusCount == 3 && !DataHadler.isCashplay)
            {
                _magnetButton.SetActive(true);
                _boostButton.SetActive(true);
                _boostButton.GetComponent<MenuItemEntryAnimation>()._StartPosition.x = -3.5f;
                _boostButton.GetComponent<MenuItemEntryAnimation>()._EndPosition.x = -3.5f;

                _magnetButton.GetComponent<MenuItemEntryAnimation>()._StartPosition.x = 3.5f;
                _magnetButton.GetComponent<MenuItemEntryAnimation>()._EndPosition.x = 3.5f;
                Animations.Scale(_boostButton, new Vector3(0.667f * Screen.height / 768, 0.667f * Screen.height / 768, 1), new Vector3(0.667f * Screen.height / 768, 0.667f * Screen.height / 768, 1) - new Vector3(0.1f, 0.1f, 0), 1, 0, EaseEffect.linear, -1, false, true,  null);
                Animations.Scale(_magnetButton, new Vector3(0.667f * Screen.height / 768, 0.667f * Screen.height / 768, 1), new Vector3(0.667f * Screen.height / 768, 0.667f * Screen.height / 768, 1) - new Vector3(0.1f, 0.1f, 0), 1, 0, EaseEffect.linear, -1, false, true,  null);
            }
            else if (DataHadler.MisssionBonusCount > 3 && !DataHadler.isCashplay)
            {
                _coinMultipierBtn.SetActive(true);
                _magnetButton.SetActive(true);
                _boostButton.SetActive(true);
                Animations.Scale(_boostButton, new Vector3(0.667f * Screen.height / 768, 0.667f * Screen.height / 768, 1), new Vector3(0.667f * Screen.height / 768, 0.667f * Screen.height / 768, 1) - new Vector3(0.1f, 0.1f, 0), 1, 0, EaseEffect.linear, -1, false, true,  null);
                Animations.Scale(_magnetButton, new Vector3(0.667f * Screen.height / 768, 0.667f * Screen.height / 768, 1), new Vector3(0.667f * Screen.height / 768, 0.667f * Screen.height / 768, 1) - new Vector3(0.1f, 0.1f, 0), 1, 0, EaseEffect.linear, -1, false, true,  null);
                Animations.Scale(_coinMultipierBtn, new Vector3(0.667f * Screen.height / 768, 0.667f * Screen.height / 768, 1), new Vector3(0.667f * Screen.height / 768, 0.667f * Screen.height / 768, 1) - new Vector3(0.1f, 0.1f, 0), 1, 0, EaseEffect.linear, -1, false, true,  null);
            }
        }
        /// <summary>
        /// The text is faded only if it is active. The button and image always fade from 1 to 0
        /// over 0.5, and the optional callback is attached only to the image fade, so it fires once
        /// per call.
        /// </summary>
        void FadeOutPowerUpPopUp(GameObject powerUpObjectText, GameObject powerUpBuyText, GameObject powerUpBtn, GameObject powerUpImage, GameObject coinImage, ValueChanger.CallBack fun = null)
        {
            if(powerUpObjectText.activeSelf)
            {
                Animations.Fade(powerUpObjectText, 1, 0, 0.5f, 0, EaseEffect.linear, 0, false, false, null);
            }
            else
            {

            }

            Animations.Fade(powerUpBtn, 1, 0, 0.5f, 0, EaseEffect.linear, 0, false, false, null);
            Animations.Fade(powerUpImage, 1, 0, 0.5f, 0, EaseEffect.linear, 0, false, false, fun);
        }
		/// <summary>
		/// Ends the intro: slides the side panels out to x = ±5.1 × (width / 1024), ends the
		/// head-start boost, sets StartBoost, hides all three power-up buttons, resets their
		/// materials, then schedules the controls.
		/// </summary>
		private void ResetMaterial()
		{
            Animations.Move(_LeftUiObject, _LeftUiObject.transform.position, new Vector3(-5.1f * (Screen.width / 1024f), _LeftUiObject.transform.position.y, _LeftUiObject.transform.position.z), 1, 0, false, EaseEffect.linear, 0, false, false, null);
            Animations.Move(_rightUIObject, _rightUIObject.transform.position, new Vector3(5.1f * (Screen.width / 1024f), _rightUIObject.transform.position.y, _rightUIObject.transform.position.z), 1, 0, false, EaseEffect.linear, 0, false, false, null);
            BoostHandler.Instance.EndBoost();
            DataHadler.StartBoost = true;
            _boostButton.SetActive(false);
            _magnetButton.SetActive(false);
            _coinMultipierBtn.SetActive(false);
            _boostButton.GetComponent<Renderer>().sharedMaterial = _sharedMaterial;
            _boostImage.GetComponent<Renderer>().sharedMaterial = _sharedMaterial;
            _magnetButton.GetComponent<Renderer>().sharedMaterial = _sharedMaterial;
            _magnetImage.GetComponent<Renderer>().sharedMaterial = _sharedMaterial;
            _coinMultipierImage.GetComponent<Renderer>().sharedMaterial = _sharedMaterial;
            _boostButton.GetComponent<Renderer>().sharedMaterial = _sharedMaterial;
            _coinImageBoost.GetComponent<Renderer>().sharedMaterial = _sharedMaterial;
            _coinImageMagnet.GetComponent<Renderer>().sharedMaterial = _sharedMaterial;
            _coinImageCoinDoubler.GetComponent<Renderer>().sharedMaterial = _sharedMaterial;

		    FadeOutController();
		}
		/// <summary>
		/// Invoke goes by string name, so ResetControlsUpdate runs one second later and must keep
		/// that exact name.
		/// </summary>
		private void FadeOutController()
		{
            Invoke("ResetControlsUpdate", 1.0f);
		}
        /// <summary>
        /// Last step of the intro: fuel starts draining, the animation counts as settled, pause is
        /// enabled, the steering buttons get the shared material, and the intro timer stops and
        /// goes back to 0.
        /// </summary>
        private void ResetControlsUpdate()
        {
            DataHadler.StartFuelDraining = true;
            DataHadler.AnimationSettled = true;
            _PauseButton.SetDisable(false);
            _rigth.GetComponent<Renderer>().sharedMaterial = _sharedMaterial;
            _left.GetComponent<Renderer>().sharedMaterial = _sharedMaterial;
            mbstartTimer = false;
            time = 0;
        }
        /// <summary>
        /// Does the same as ResetControlsUpdate but also deactivates both steering buttons.
        /// </summary>
        private void ResetControllerMaterial()
        {
            DataHadler.StartFuelDraining = true;
            DataHadler.AnimationSettled = true;
            _PauseButton.SetDisable(false);
            _rigth.SetActive(false);
            _left.SetActive(false);
            _rigth.GetComponent<Renderer>().sharedMaterial = _sharedMaterial;
            _left.GetComponent<Renderer>().sharedMaterial = _sharedMaterial;
            mbstartTimer = false;
            time = 0;
        }
		/// <summary>
		/// Sets each power-up's label. A truck that grants it shows "Free". Otherwise stock above 0
		/// and unused shows "X" and the count (2 shows "X2"), and stock 0 after use shows
		/// "Activated". Every other case shows the buy text, including stock above 0 after use.
		/// </summary>
		private void EnableDefaultText()
		{
            if (InitialCarProperties.CarOnScreen != CarType.GreenNinja)
            {
                if (DataHadler.BoostCount > 0 && !BoostUsed)
                {
                    _boostText.SetActive(true);
                    _boostText.GetComponent<TextMesh>().text = "X" + DataHadler.BoostCount;
                    _boostBuyText.SetActive(false);
                }
                else if (DataHadler.BoostCount == 0 && BoostUsed)
                {
                    _boostText.SetActive(true);
                    // This local shadows the field of the same name but fetches the same TextMesh
                    // from _boostText; the magnet and doubler branches below do the same.
                    TextMesh textBoost = _boostText.GetComponent<TextMesh>();
                    textBoost.fontSize = 30;
                    textBoost.text = "Activated";
                    _boostBuyText.SetActive(false);
                }
                else
                {
                    _boostText.SetActive(false);
                    _boostBuyText.SetActive(true);
                }
            }
            else
            {
                _boostText.GetComponent<TextMesh>().text = "Free";
                _boostText.SetActive(true);
                _boostBuyText.SetActive(false);
            }
            if (InitialCarProperties.CarOnScreen != CarType.HammerSlam)
            {
                if (DataHadler.MagnetCOunt > 0 && !MagnetUsed)
                {
                    _magnetText.SetActive(true);
                    _magnetText.GetComponent<TextMesh>().text = "X" + DataHadler.MagnetCOunt;
                    _magnetBuyText.SetActive(false);
                }
                else if (DataHadler.MagnetCOunt == 0 && MagnetUsed)
                {
                    _magnetText.SetActive(true);
                    TextMesh textMagnet = _magnetText.GetComponent<TextMesh>();
                    textMagnet.fontSize = 30;
                    textMagnet.text = "Activated";
                    _magnetBuyText.SetActive(false);
                }
                else
                {
                    _magnetText.SetActive(false);
                    _magnetBuyText.SetActive(true);
                }
            }
            else
            {
                _magnetText.GetComponent<TextMesh>().text = "Free";
                _magnetText.SetActive(true);
                _magnetBuyText.SetActive(false);
            }
            if (InitialCarProperties.CarOnScreen != CarType.WhiteRhino)
            {
                if (DataHadler.CoinDoubler > 0 && !CoinDoublerUsed)
                {
                    _coinMultiplierText.SetActive(true);
                    _coinMultiplierText.GetComponent<TextMesh>().text = "X" + DataHadler.CoinDoubler;
                    _coinBuyText.SetActive(false);
                }
                else if (DataHadler.CoinDoubler == 0 && CoinDoublerUsed)
                {
                    _coinMultiplierText.SetActive(true);
                    TextMesh textCoinDoubler = _coinMultiplierText.GetComponent<TextMesh>();
                    textCoinDoubler.fontSize = 30;
                    textCoinDoubler.text = "Activated";
                    _coinBuyText.SetActive(false);
                }
                else
                {
                    _coinMultiplierText.SetActive(false);
                    _coinBuyText.SetActive(true);
                }
            }
            else
            {
                _coinMultiplierText.GetComponent<TextMesh>().text = "Free";
                _coinMultiplierText.SetActive(true);
                _coinBuyText.SetActive(false);
            }
		}
        /// <summary>
        /// Shows the button's normal label and hides its buy label, so "Activated" is visible after
        /// a purchase.
        /// </summary>
        void SetPowerButtonText(GameObject powerUpBtnNormalText, GameObject buyText)
        {
            powerUpBtnNormalText.SetActive(true);
            buyText.SetActive(false);
        }
        /// <summary>
        /// Inverted 0 turns the left button 180 degrees about y and the right one to 0; 1 swaps
        /// them; any other value leaves both rotations as they are.
        /// </summary>
        void SetControleBtn()
        {
            if (DataHadler.Inverted == 0)
            {
                _left.transform.eulerAngles  = Vector3.up * 180;
                _rigth.transform.eulerAngles = Vector3.up * 00;
            }
            else if (DataHadler.Inverted == 1)
            {
                _left.transform.eulerAngles  = Vector3.up * 00;
                _rigth.transform.eulerAngles = Vector3.up * 180;
            }
        }
		/// <summary>
		/// If GameOver is still set from an earlier run, this waits one second first. It then
		/// clears the flag and waits one more frame before releasing the car's brake.
		/// </summary>
		IEnumerator StartGame()
		{
            if (DataHadler.GameOver)
            {
			    yield return new WaitForSeconds(1.0f);
            }
			DataHadler.GameOver = false;
			yield return null;
			CarController.Inctance.RemoveBreak();
		}
		/// <summary>
		/// Flashes the health overlay, then waits a frame. this != null uses Unity's equality,
		/// which also treats a destroyed object as null. The empty-text check allows only one
		/// damage pop-up at a time until ResetDamageText clears it.
		/// </summary>
		public IEnumerator DamagePopup()
		{
            HealthDownEffect();
            yield return null;
            if (this != null)
            {
                if (_damageText.text == string.Empty)
                {
                    _damageText.text = DamageDisplayText[UnityEngine.Random.Range(0, 5)];
                    // Scales from zero to 0.1 scaled by width/1024 and height/768, which is 0.1 ×
                    // 0.1 at 1024×768; the callback clears the text.
                    Animations.Scale(_damageText.gameObject, Vector3.zero, new Vector3(0.1f * (Screen.width / 1024f), 0.1f * (Screen.height / 768f), 0.1f), 0.9f, 0, EaseEffect.easeOutElastic, 0, false, false, new RTS.CallBack(ResetDamageText));
                }
            }
		}
		private void ResetDamageText()
		{
			_damageText.text = string.Empty;
		}
		/// <summary>
		/// Shows "PERFECT", the passed landing text and the bonus percentage, so 20 gives "BONUS
		/// +20 %". It is skipped while an earlier pop-up still has text. All three scale animations
		/// call ResetPerfectLadingText at their end.
		/// </summary>
		public IEnumerator PerfectLadingPopUp(string pString, int pBonusValues)
		{
			yield return null;
			if (this != null)
			{
				if(_TextPerfectLading.text == string.Empty)
				{
					_TextPerfectLading.text = pString;
					_TextPerfect.text = "        PERFECT";
					PerfectLandingBonusText.text = "BONUS +" + pBonusValues + " %";
					Animations.Scale(_TextPerfectLading.gameObject, Vector3.zero,
					 				 new Vector3(0.1f * (Screen.width / 1024f), 0.1f * (Screen.height / 768f), 0.1f),
					                 1.2f, 0, EaseEffect.easeOutElastic, 0, false, false, new RTS.CallBack(ResetPerfectLadingText));
					Animations.Scale(_TextPerfect.gameObject, Vector3.zero,
					 				 new Vector3(0.1f * (Screen.width / 1024f), 0.1f * (Screen.height / 768f), 0.1f),
					                 1.2f, 0, EaseEffect.easeOutElastic, 0, false, false, new RTS.CallBack(ResetPerfectLadingText));
					Animations.Scale(PerfectLandingBonusText.gameObject, Vector3.zero,
					 				 new Vector3(0.1f * (Screen.width / 1024f), 0.1f * (Screen.height / 768f), 0.1f),
					                 1.2f, 0, EaseEffect.easeOutElastic, 0, false, false, new RTS.CallBack(ResetPerfectLadingText));
				}
			}
		}
		private void ResetPerfectLadingText()
		{	
            _TextPerfectLading.text = string.Empty;
			_TextPerfect.text = string.Empty;
			PerfectLandingBonusText.text = string.Empty; 
		}
		/// <summary>
		/// Slides the destination text down by 0.8 × (height / 768), then polls every two frames
		/// until the distance left reaches 0. It stops early if the instance is gone, and changes
		/// the environment only if the game is not over.
		/// </summary>
		public IEnumerator DisplayNextDestinationText(int endDitance)
		{
			if (_nextDestinationText != null)
			{
				Animations.Move(_nextDestinationText.gameObject, mVec3TextStartPosition, mVec3TextStartPosition - new Vector3(0,0.8f * (Screen.height/768f),0), 0.2f, 0, false, EaseEffect.linear, 0, false, false, null);
			}
			ScoreHandler scrHandler = ScoreHandler.Instance;
		    // The cast truncates toward zero, so with a target of 1000 and 999.4 travelled,
		    // (int)0.6 is 0 and the loop ends before the exact distance is reached.
		    while ((int)(endDitance - scrHandler.DistanceTravel) > 0)
            {
                if (_ScrGameSceneGUIHanderInstance)
                {
                    yield return null;
                    yield return null;
                }
                else
                {
                    break;
                }
            }
            if(_ScrGameSceneGUIHanderInstance && !DataHadler.GameOver)
            { 
                if (_ScrGameSceneGUIHanderInstance != null)
                {
                    GameManager.Instance.CameraFlash();
                    PathHandlerNew.Instance.ChangeEnvironment();
                }
            }
		}

        /// <summary>
        /// Static, so it can run without a live handler: turns the magnet particles off and clears
        /// the intro time and all three used flags.
        /// </summary>
        public static void ResetPowerUpStatus()
        {
            ParticleManager._Instance.ActivateMagnet(false, CarController._ScrCarController.Magnet, CarController._ScrCarController._OffsetManger);
            time             = 0;
            MagnetUsed       = false;
            BoostUsed        = false;
            CoinDoublerUsed  = false;
        }
        /// <summary>
        /// Adds 500 to the landing bonus, this run's coins and the total coins, refreshes the coin
        /// text, plays the extra effect, and hides the ten circle fillers so the count can start
        /// again.
        /// </summary>
        void PerfectLandingBonus()
        {
            DataHadler.landingBonusAmount     += 500;
            DataHadler.OneGameCoinCollected   += 500;
            DataHadler.TotalCoinCollected     += 500;
            mCoinCollected.text = string.Empty + DataHadler.OneGameCoinCollected;
            GameManager.Instance._PerfectLandingExtraEffect.ActivateAnimation();
            for (int count = 0; count < 10; count++)
            {
                _CicleFillerObjects[count].GetComponent<Renderer>().enabled = false;
            }
        }
        /// <summary>
        /// Picks one of three tips (Random.Range(0, 3) excludes 3) and slides it by pos. Its
        /// callback calls HideInstruction with the same pos, so the text returns to where it
        /// started.
        /// </summary>
        void ShowInstruction(Vector3 pos)
        {
            string[] ins = { "Do more FLIPS,\n get more SCORE", "Play safe,\n long distance have their benefits", "Hit those PERFECT LANDINGS and,\n SCORE MORE!!!!"};
            _instruction.GetComponent<TextMesh>().text = ins[UnityEngine.Random.Range(0, 3)];
            Animations.Move(_instruction, _instruction.transform.position, _instruction.transform.position + pos
                          , 1, 1, false, EaseEffect.linear,0,false,false, delegate() 
                {
                    HideInstruction(pos);
                });
        }
        void HideInstruction(Vector3 pos)
        {
            Animations.Move(_instruction, _instruction.transform.position, _instruction.transform.position - pos
                          , 1, 4, false, EaseEffect.linear, 0, false, false, null);
        }
        /// <summary>
        /// Red means no refills: the button's renderer, collider and refill count are all hidden.
        /// Green keeps the red mesh for the disabled state, so a disabled fuel button still shows
        /// red.
        /// </summary>
        void FuelColor(bool enable)
        {
            if(enable)
            {
                _fuelIndicatorBtn.GetComponent<MeshFilter>().mesh = _redMesh;
                _fuelIndicatorBtn._NormalStateMesh     = _redMesh;
                _fuelIndicatorBtn._SelectedStateMesh   = _redMesh;
                _fuelIndicatorBtn._HoverStateMesh      = _redMesh;
                _fuelIndicatorBtn._DisableStateMesh    = _redMesh;
                _fuelIndicatorBtn.GetComponent<Renderer>().enabled = false;
                _fuelIndicatorBtn.GetComponent<BoxCollider>().enabled = false;
                _FuelReFillAmount.SetActive(false);
            }
            else
            {
                _fuelIndicatorBtn.GetComponent<MeshFilter>().mesh = _greenMesh;
                _fuelIndicatorBtn._NormalStateMesh = _greenMesh;
                _fuelIndicatorBtn._SelectedStateMesh = _greenMesh;
                _fuelIndicatorBtn._HoverStateMesh = _greenMesh;
                _fuelIndicatorBtn._DisableStateMesh = _redMesh;
            }
        }

        /// <summary>
        /// Only the GamePlay path settles the animation here; the other paths settle it in
        /// ResetControlsUpdate at the end of the intro.
        /// </summary>
        public override void OnEntryAnimationComplete()
        {
            if(DataHadler.LastSelectedScreen == PrevScreen.GamePlay)
                DataHadler.AnimationSettled = true;
        }

        /// <summary>
        /// This opens the pause screen only when the app is suspended during a running game.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            // Returns when the app resumes or the game is already over; otherwise it runs the same
            // steps as the pause button, with a blink argument of 0.0001 in place of 0.6.
            if (!pause || DataHadler.GameOver)
                return;
			DataHadler.AnimationSettled = false;
		    _PauseButton.SetDisable(true);
		    BlinkAnimation.Instance.BlinkText("GamePause");
		    BlinkAnimation.Instance.PlayAnimation(0.0001f);
		    CarController.Inctance.Pause();
		    _ScreenHandler.LoadScreen("GamePause", false, 0);
		    GameManager.Instance.SoundControle(0.5f);
            Session.Instance.PauseSession();
        }

        #endregion
    }
}
