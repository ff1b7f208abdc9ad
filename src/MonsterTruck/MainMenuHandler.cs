/*
 * Drives the main menu screen, where the player steps through a carousel of seven trucks, buys or
 * upgrades the one on screen, and opens the other screens. Taps arrive through OnSelectedEvent and
 * are accepted only while the static DataHadler.AnimationSettled flag is true. Animations that
 * move the camera clear the flag, and callbacks such as CameraSettled set it back. The chosen
 * truck lives in InitialCarProperties.CarOnScreen, and its int value indexes every per-truck array
 * here. Changing it updates the cost texts, the upgrade bars, the lock overlay and the play
 * button, then rotates the carousel. Coins, missions and unlock status are shared through static
 * classes, and some of them are saved with PlayerPrefs.
 */
using UnityEngine;
using MelvinorCommons;
using System.Collections;

namespace MonsterTruck{
	public class MainMenuHandler : GUIItemsHandler {

		public Mesh _gNorm;
		public Mesh _gEnable;
		public GameObject _popUpObj;
		public GameObject _removeAdsBtn;
		public GameObject CashPlayBtn;
		public NormalGUIButton _playBtn,_playCashBtn;
		public NormalGUIButton _Btngiftiz;
		public Transform _Camera,_truckHolder,_propertiesHolder;
		public Transform _GCBtn,_missionBtn,_dailyBonus,_freeCoin,_gameTitle;
		public GameObject[] _FuelBar,_BoostTimingBar,_DamageResistanceBar,_ScoreMultiplierBar;
		public NormalGUIButton[] _FuelBtn,_BoostTimingBtn,_DamageResistanceBtn,_ScoreMultiplierBtn;

		public Mesh _fullyupgrade;
		public Mesh _normalState;
		public Mesh _selectedState;
		public Mesh _disablestate;

		public TextMesh[] _FuelCostText,_boostTimingCostText,_damageCostText,_scoreMultiplierCostText;
		public TextMesh _coinCollected;

		/// <summary>
		/// Trucks in carousel order, filled in Start from the children named Truck1 to Truck7, so
		/// slot i holds the truck for CarType value i.
		/// </summary>
		Transform[] mTransMonsterTruck=new Transform[7];
		/// <summary>
		/// Loop bound for filling and refreshing trucks; it must not exceed the length of
		/// mTransMonsterTruck or of the per-truck bar and button arrays.
		/// </summary>
		int miNoOfTrucks=7;
		float mfRotationSpeed=0.8f;
		/// <summary>
		/// Upgrade level of the stat being drawn, 1-based; level L selects _BarMesh[L-1], and level
		/// 5 counts as fully upgraded in DisableButton.
		/// </summary>
		int miBarType;
		private Mesh mMesh;

		public Mesh[] _BarMesh;
		public GameObject _dailyBonusNotification;
		public GameObject TimerObject;

		public GameObject[] _lockObject;

		public GUIButton _NextButton;
		public GUIButton _PrevButton;

		/// <summary>
		/// Cost of the pending upgrade; each upgrade case sets it before calling OnPropBtnClick,
		/// which reads it for both the coin check and the deduction.
		/// </summary>
		private int UpgradeAmount;
		private ObjectRotation mScrObjectRotationInstance;
		private SoundHandler shInstance;

		/// <summary>
		/// Lets OnPropBtnClick take any of the four InitialCarProperties getter and setter pairs,
		/// so one purchase routine serves fuel, damage, boost and score.
		/// </summary>
		public delegate void CarSetPropertiesDelegate(CarType x,int y);
		public delegate int CarGetPropertiesDelegate (CarType x);

		void CustomBuilt(){

		}

		/// <summary>
		/// Runs before Start, so the cost texts are filled even before the coroutine draws the
		/// bars.
		/// </summary>
		void Awake () {
			DataHadler.SendToGAScreen("MainMenu");
			CashPlayBtn.SetActive (false);
			DataHadler.LastSelectedScreen=PrevScreen.MainMenu;
			shInstance=SoundHandler.Instance;
			if(MelvinorGamesConstraints._LogEnable)
				Debug.Log("Trying To Set Initial Car Cost Value......");
			
			// Reads CarOnScreen, so the cost texts show the truck that was selected before this
			// screen opened.
			SetCarCostValues ();
			// A timer object left over from an earlier visit is destroyed so that only the timer
			// started below remains.
			if(InitialCarProperties.TimerObject!=null){
				Destroy(InitialCarProperties.TimerObject);
				InitialCarProperties.TimerObject=null;
			}

			if(DataHadler.EnableDailyBonus=="true")
				EnableDailyBonusNotification();

			// After DataHadler.Delay runs out, the timer calls EnableDailyBonusNotification, which
			// shows the badge even if the flag above was not "true".
			Animations.CountDownTimer(TimerObject,DataHadler.Delay,false,EnableDailyBonusNotification);
			CustomBuilt ();

			// PlayerPrefs.GetInt returns 0 for a missing key, so this runs once on a fresh install
			// and seeds AngleChange with 30.
			if(PlayerPrefs.GetInt("FirstTime")==0){
				PlayerPrefs.SetFloat("AngleChange",30.0f);
				PlayerPrefs.SetInt("FirstTime",1);
			}
		}
		// Use this for initialization
		void Start () {
			if(MelvinorGamesConstraints._LogEnable)
				Debug.Log("MainMenu... Start");

			// Mission names are upper-cased for display; each slot looks up its active mission
			// index in Missions.MissionName.
			DataHadler.strMission1=Missions.MissionName[Missions.GetActiveMission(1)].ToUpper();
			DataHadler.strMission2=Missions.MissionName[Missions.GetActiveMission(2)].ToUpper();
			DataHadler.strMission3=Missions.MissionName[Missions.GetActiveMission(3)].ToUpper();

			Missions.ActiveMission1=Missions.GetActiveMission(1);
			Missions.ActiveMission2=Missions.GetActiveMission(2);
			Missions.ActiveMission3=Missions.GetActiveMission(3);

			Missions.SetMissionStatus(Missions.ActiveMission1,1);
			Missions.SetMissionStatus(Missions.ActiveMission2,1);
			Missions.SetMissionStatus(Missions.ActiveMission3,1);

			PlayerPrefs.SetInt("Missions" + Missions.GetActiveMission(1), 1);
			PlayerPrefs.SetInt("Missions" + Missions.GetActiveMission(2), 1);
			PlayerPrefs.SetInt("Missions" + Missions.GetActiveMission(3), 1);

			// Three fewer than CompleteMission, which keeps the three missions now active out of
			// the completed count.
			Missions.MissionComplete=Missions.CompleteMission-3;

			_Camera=_ScreenHandler._GUICamera.transform;
			// Needs a scene object tagged "Car" with a child named "TruckContainer", otherwise
			// this line throws.
			_truckHolder=GameObject.FindGameObjectWithTag("Car").transform.Find("TruckContainer");

			// The loop runs from 1 so the names match Truck1 to Truck7, and it stores each truck
			// at i-1.
			for(int i=1;i<=miNoOfTrucks;i++){
				mTransMonsterTruck[i-1]=_truckHolder.Find("Truck"+i);
			}

			// Turns both holders so the selected truck faces the camera, one 51.42 degree step per
			// truck; for truck index 2 the holder gets 323.94 - 102.84 = 221.10 on Y and the
			// properties holder gets -565.62 + 102.84 = -462.78 on Z.
			_truckHolder.localEulerAngles=new Vector3(0.0f,(323.940f) - (int)InitialCarProperties.CarOnScreen*51.42f,0.0f);
			_propertiesHolder.localEulerAngles=new Vector3(0.0f,0.0f,(-565.620f) + (int)InitialCarProperties.CarOnScreen*51.42f);
			// Bars are drawn one frame later and spread over frames by the coroutine.
			StartCoroutine(SetTruckProperties());

			_coinCollected.text=string.Empty + DataHadler.TotalCoinCollected;

			Init();
			gameObject.name="MainMenu";
			transform.position=CirclePoint.DefaultPosition(14.50f,0);
			transform.eulerAngles=new Vector3(0.0f, CirclePoint.DefaultRotation(0),0.0f);
			// The lock overlay is only hidden here; a locked truck keeps the overlay it already
			// has.
			if(InitialCarProperties.GetCurCarStatus(InitialCarProperties.CarOnScreen)=="On"){
				_lockObject[(int)InitialCarProperties.CarOnScreen].SetActive(false);
			}

			// Unlocks depend on completed missions minus skipped ones; with 12 completed and 2
			// skipped the result is 10, which unlocks BluePet but not HammerSlam, and that one
			// needs 20.
			if(Missions.MissionComplete-Missions.SkipedMission>=10)
				InitialCarProperties.SetCurCarStatus(CarType.BluePet,"On");
			if(Missions.MissionComplete-Missions.SkipedMission>=20)
				InitialCarProperties.SetCurCarStatus(CarType.HammerSlam,"On");

			mScrObjectRotationInstance=GetComponent<ObjectRotation>();
			// The rotation script spins whichever truck is on screen; the rotation callbacks hand
			// it the new truck after each carousel step.
			mScrObjectRotationInstance._player=mTransMonsterTruck[(int)InitialCarProperties.CarOnScreen];

			SetButtonStatus();
			// Repeats the side-button nudge every 4.5 seconds, starting after 1 second.
			InvokeRepeating("SideBtnAnimation", 1.0f, 4.50f);
			BtnAnimation();
			GiftizBtn();
			SetPlayBtnStatus();
		}

		void Update(){
			if(Input.GetKeyDown(KeyCode.Escape))
				if(DataHadler.AnimationSettled){
				}
		}

		public override void OnSelectedEvent(GameObject item)
		{
			// Taps are ignored until this screen's own animation has settled and no camera or
			// carousel move has DataHadler.AnimationSettled cleared.
			if(meState==ObjectAnimationState.Settled && DataHadler.AnimationSettled){
				int carno=0;
				switch(item.name){
				case "BtnDailyBonus":
					DataHadler.AnimationSettled=false;
					shInstance.PlayAudio(shInstance.bcNormal,true);
					BlinkAnimation.Instance.BlinkText("Daily Bonus");
					BlinkAnimation.Instance.SetPosition(0);
					BlinkAnimation.Instance.PlayAnimation(0.3f);
					_ScreenHandler.LoadScreen("DailyBonus",false,0.0f);
					break;
				case "BtnUp":
					shInstance.PlayAudio(shInstance.bcCarSwitching,true);
					// Buttons stay disabled until SetButtonStatus runs as the properties-holder
					// rotation callback, which blocks a second step in the middle of a turn.
					DisableAllBtn();					
					// Stepping back from the first value wraps to CarType.FreeTruck, and
					// CarOnScreen changes before anything else reads it.
					InitialCarProperties.CarOnScreen-=1;
					if(InitialCarProperties.CarOnScreen==(CarType)(-1))
						InitialCarProperties.CarOnScreen=CarType.FreeTruck;
					
					StartCoroutine(SetTruckProperties());
					if(InitialCarProperties.GetCurCarStatus(InitialCarProperties.CarOnScreen)=="On"){
						_lockObject[(int)InitialCarProperties.CarOnScreen].SetActive(false);
					}
					
					// Read after the wrap, so the animated truck is the newly selected one.
					int carNo1=(int)InitialCarProperties.CarOnScreen;
					SetCarCostValues();
					// Three rotations run at once: the new truck turns on its own axis, and its
					// callback resets the neighbour's angle; the holder turns the whole carousel;
					// and the properties holder turns the opposite way on Z, and its callback
					// re-enables the buttons.
					Animations.Rotate(mTransMonsterTruck[carNo1].gameObject,mTransMonsterTruck[carNo1].eulerAngles,mTransMonsterTruck[carNo1].eulerAngles+Vector3.up*51.42f, mfRotationSpeed, 0.0f, EaseEffect.easeOutBack, 0, false, false,SetPrevRotationCar);
					Animations.Rotate(_truckHolder.gameObject,_truckHolder.eulerAngles,_truckHolder.eulerAngles+new Vector3(0.0f,51.42f,0.0f),mfRotationSpeed,0.0f,EaseEffect.easeOutQuad, 0, false, false,null);
					Animations.Rotate(_propertiesHolder.gameObject,_propertiesHolder.eulerAngles,_propertiesHolder.eulerAngles+new Vector3(0.0f,0.0f,-51.42f),mfRotationSpeed,0.0f,EaseEffect.easeOutQuad, 0, false, false,SetButtonStatus);

					break;
				case "BtnDown":
					shInstance.PlayAudio(shInstance.bcCarSwitching,true);
					DisableAllBtn();
					// Stepping past the last value, 7, wraps to CarType.AirborneRazer.
					InitialCarProperties.CarOnScreen+=1;
					if(InitialCarProperties.CarOnScreen==(CarType)7)
						InitialCarProperties.CarOnScreen=CarType.AirborneRazer;
						
					StartCoroutine(SetTruckProperties());	
					if(InitialCarProperties.GetCurCarStatus(InitialCarProperties.CarOnScreen)=="On"){
						_lockObject[(int)InitialCarProperties.CarOnScreen].SetActive(false);
					}
					
					int carNo2=(int)InitialCarProperties.CarOnScreen;
					SetCarCostValues();
					Animations.Rotate(mTransMonsterTruck[carNo2].gameObject,mTransMonsterTruck[carNo2].eulerAngles,mTransMonsterTruck[carNo2].eulerAngles+-Vector3.up*51.42f, mfRotationSpeed, 0.0f, EaseEffect.easeOutBack, 0, false, false,SetNextRotationCar);
					Animations.Rotate(_truckHolder.gameObject,_truckHolder.eulerAngles,_truckHolder.eulerAngles+new Vector3(0.0f,-51.42f,0.0f),mfRotationSpeed,0.0f,EaseEffect.easeOutQuad, 0, false, false,null);
					Animations.Rotate(_propertiesHolder.gameObject,_propertiesHolder.eulerAngles,_propertiesHolder.eulerAngles+new Vector3(0.0f,0.0f,51.42f),mfRotationSpeed,0.0f,EaseEffect.easeOutQuad, 0, false, false,SetButtonStatus);

					break;
				case "BtnSetting":
					DataHadler.AnimationSettled=false;
					shInstance.PlayAudio(shInstance.bcNormal,true);
					DataHadler.LastSelectedScreen=PrevScreen.MainMenu;
					// Each side screen sits at its own camera yaw: settings at -144, missions at
					// -72, shop at +72 and free coins at +144. CameraSettled sets the input flag
					// again when the turn ends.
					Animations.Rotate(_Camera.gameObject,_Camera.eulerAngles,_Camera.eulerAngles+new Vector3(0.0f,-144.0f,0.0f),0.8f,0.0f,EaseEffect.easeOutBack, 0, false, false,CameraSettled);
					_ScreenHandler.LoadScreen("SettingsScreen",true,0.2f);

					break;
				case "BtnMission":
					DataHadler.AnimationSettled=false;
					shInstance.PlayAudio(shInstance.bcNormal,true);
					DataHadler.LastSelectedScreen=PrevScreen.MainMenu;
					Animations.Rotate(_Camera.gameObject,_Camera.eulerAngles,_Camera.eulerAngles+new Vector3(0.0f,-72.0f,0.0f),0.8f,0.0f,EaseEffect.easeOutBack, 0, false, false,CameraSettled);
					_ScreenHandler.LoadScreen("MissionScreen",true,0.2f);
					break;
				case "BtnAdd":
					DataHadler.AnimationSettled=false;
					shInstance.PlayAudio(shInstance.bcNormal,true);
					DataHadler.LastSelectedScreen=PrevScreen.MainMenu;
					Animations.Rotate(_Camera.gameObject,_Camera.eulerAngles,_Camera.eulerAngles+new Vector3(0.0f,72.0f,0.0f),0.8f,0.0f,EaseEffect.easeOutBack, 0, false, false,CameraSettled);
					// The shop loads with a 0.8 second delay, longer than the other side screens.
					_ScreenHandler.LoadScreen("ShopScreen",true,0.8f);
					break;
				case "BtnFreeCoins":
					DataHadler.AnimationSettled=false;
					shInstance.PlayAudio(shInstance.bcNormal,true);
					DataHadler.LastSelectedScreen=PrevScreen.MainMenu;
					Animations.Rotate(_Camera.gameObject,_Camera.eulerAngles,_Camera.eulerAngles+ new Vector3(0.0f,144.0f,0.0f),0.8f,0.0f,EaseEffect.easeOutBack, 0, false, false,CameraSettled);
					_ScreenHandler.LoadScreen("FreeCoins",true,0.1f);
					break;
				case "BtnPlay":
					// Same steps as PlayButton: an unlocked truck loads the loading screen, and a
					// locked one grows the pop-up, shrinks it one second later and then re-enables
					// the buttons.
					DataHadler.isCashplay=false;
					DataHadler.AnimationSettled=true;
					if(InitialCarProperties.GetCurCarStatus(InitialCarProperties.CarOnScreen)=="On"){
						shInstance.PlayAudio(shInstance.bcNormal,true);
						DataHadler.LastSelectedScreen=PrevScreen.MainMenu;
						_ScreenHandler.LoadScreen("LoadingScreen",false,0.0f);
					}else{
						shInstance.PlayAudio(shInstance.bcInsufficientCoins,true);
						DisableAllBtn();
						// Pop-up size scales with screen height from a 768 pixel base; at a height
						// of 1536 it grows to 1.334 by 1.24.
						Animations.Scale(_popUpObj, Vector3.zero, new Vector3(0.667f*(Screen.height / 768f), 0.62f*(Screen.height / 768f), 1f), 0.5f, 0.0f, EaseEffect.easeOutExpo, 0, false, false,() => {
							Animations.Scale(_popUpObj, new Vector3(0.667f*(Screen.height / 768f), 0.62f*(Screen.height / 768f), 1f), Vector3.zero, 0.5f, 1f, EaseEffect.easeOutExpo, 0, false, false,EnableAllBtn);
						});
						// Refreshes the play button look right away, while the pop-up is still
						// animating.
						SetPlayBtnStatus();
					}
					break;
				case "BtnCarBuy":
					SetTruckStatus();
					break;
				case "BtnFuelCast":
					// The stored stat is offset by twice the truck index to give a level; truck 3
					// with a stored value of 9 is at level 3, and the cost shown is the price for
					// that level.
					carno=(int)InitialCarProperties.CarOnScreen;
					int temp=InitialCarProperties.GetCurFuelCapacity((CarType)carno)-2*carno;

					// Must be set before OnPropBtnClick, which charges this amount.
					UpgradeAmount=UpgradeCast.CarUpgradeFuelCost((CarType)carno,temp);

					OnPropBtnClick(InitialCarProperties.SetCurFuelCapacity,InitialCarProperties.GetCurFuelCapacity,_FuelBar,_FuelBtn);

					break;
				case "BtnDamageCast":
					carno=(int)InitialCarProperties.CarOnScreen;
					int temp1=InitialCarProperties.GetCurDamageResistance((CarType)carno)-2*carno;

					UpgradeAmount=UpgradeCast.CarUpgradeDamageResistanceCost((CarType)carno,temp1);

					OnPropBtnClick(InitialCarProperties.SetCurDamageResistance,InitialCarProperties.GetCurDamageResistance,_DamageResistanceBar,_DamageResistanceBtn);

					break;
				case "BtnBoostCast":
					carno=(int)InitialCarProperties.CarOnScreen;
					int temp2=	InitialCarProperties.GetCurStuntMultiplier((CarType)carno)-2*carno;

					UpgradeAmount=UpgradeCast.CarUpgradeStuntMuntiplerCost((CarType)carno,temp2);

					OnPropBtnClick(InitialCarProperties.SetCurStuntMultiplier,InitialCarProperties.GetCurStuntMultiplier,_BoostTimingBar,_BoostTimingBtn);
					break;
				case "BtnScoreCast":
					carno=(int)InitialCarProperties.CarOnScreen;
					int temp3=	InitialCarProperties.GetCurScoreMultiplier((CarType)carno)-2*carno;

					UpgradeAmount=UpgradeCast.CarUpgradeScoreMultplierCost((CarType)carno,temp3);

					OnPropBtnClick(InitialCarProperties.SetCurScoreMultiplier,InitialCarProperties.GetCurScoreMultiplier,_ScoreMultiplierBar,_ScoreMultiplierBtn);
					break;
				case "BtnRemoveAds":
					break;
				case "BtnGC":
					break;
				case"Btngiftiz":
					if(MelvinorGamesConstraints._LogEnable)
					Debug.Log("working....");
					break;
				case "BtnCashPlay":
					break;
				}
			}
		}

		/// <summary>
		/// Goes to the loading screen when the truck on screen is unlocked; a locked truck shows
		/// the pop-up instead.
		/// </summary>
		void PlayButton(){
			DataHadler.isCashplay=false;
			DataHadler.AnimationSettled=true;
			if(InitialCarProperties.GetCurCarStatus(InitialCarProperties.CarOnScreen)=="On"){
				shInstance.PlayAudio(shInstance.bcNormal,true);
				DataHadler.LastSelectedScreen=PrevScreen.MainMenu;
				_ScreenHandler.LoadScreen("LoadingScreen",false,0.0f);
			}else{
				shInstance.PlayAudio(shInstance.bcInsufficientCoins,true);
				DisableAllBtn();
				Animations.Scale(_popUpObj, Vector3.zero, new Vector3(0.667f*(Screen.height / 768f), 0.62f*(Screen.height / 768f), 1f), 0.5f, 0.0f, EaseEffect.easeOutExpo, 0, false, false,() => {
					Animations.Scale(_popUpObj, new Vector3(0.667f*(Screen.height / 768f), 0.62f*(Screen.height / 768f), 1f), Vector3.zero, 0.5f, 1f, EaseEffect.easeOutExpo, 0, false, false,EnableAllBtn);
				});
				SetPlayBtnStatus();
			}
		}

		/// <summary>
		/// Completion callback of the carousel rotation; it undoes DisableAllBtn and restores both
		/// arrows.
		/// </summary>
		void SetButtonStatus(){
			_PrevButton.SetDisable(false);
			_NextButton.SetDisable(false);

			EnableAllBtn();
			SetPlayBtnStatus();

		}

		void SetTruckStatus(){
			// Only three trucks have a price; any other truck costs 0, so the purchase branch runs
			// whenever the coin total is not negative.
			int TruckCost=TruckBuyValue(InitialCarProperties.CarOnScreen);
		
			if(DataHadler.TotalCoinCollected>=TruckCost){
				DataHadler.SendToGA("Buy Trucks",InitialCarProperties.CarOnScreen.ToString(),"MainMenu",TruckCost.ToString());
				shInstance.PlayAudio(shInstance.bcSuccessfulPurchase,true);
				DataHadler.TotalCoinCollected-=TruckCost;

				_coinCollected.text=string.Empty + DataHadler.TotalCoinCollected;
				InitialCarProperties.SetCurCarStatus(InitialCarProperties.CarOnScreen,"On");
				_lockObject[(int)InitialCarProperties.CarOnScreen].SetActive(false);
				_playBtn.SetDisable(false);

				SetPlayBtnStatus();
			}else{
				shInstance.PlayAudio(shInstance.bcInsufficientCoins,true);
				// This camera turn has no callback and does not clear DataHadler.AnimationSettled,
				// unlike the other shop turns.
				Animations.Rotate(_Camera.gameObject,_Camera.eulerAngles,_Camera.eulerAngles+new Vector3(0.0f,72.0f,0.0f),0.8f,0.0f,EaseEffect.easeOutBack, 0, false, false,null);
				_ScreenHandler.LoadScreen("ShopScreen",true,0.8f);
			}
		}

		/// <summary>
		/// Prices for the trucks bought with coins; unlisted trucks fall through to the 0 start
		/// value.
		/// </summary>
		int TruckBuyValue(CarType car){
			int buyvalue=0;

			switch(car){
			case CarType.BigRedBeast:
				buyvalue=75000;
				break;
			case CarType.GreenNinja:
				buyvalue=150000;
				break;
			case CarType.WhiteRhino:
				buyvalue=90000;
				break;
			}
			return buyvalue;
		}

		/// <summary>
		/// Callback after stepping to the next truck. It snaps the truck just left to a fixed
		/// angle; leaving index 6 for index 0 resets both ends. Then it hands the rotation script
		/// the new truck.
		/// </summary>
		void SetNextRotationCar(){
			if((int)InitialCarProperties.CarOnScreen==0){
				mTransMonsterTruck[(int)InitialCarProperties.CarOnScreen].eulerAngles=new Vector3(0.0f,118.50f,0.0f);
				mTransMonsterTruck[6].eulerAngles=new Vector3(0.0f,67.080f,0.0f);
			}else{
				mTransMonsterTruck[(int)InitialCarProperties.CarOnScreen-1].eulerAngles=new Vector3(0.0f,66.84002f,0.0f);
			}
			mScrObjectRotationInstance._player=mTransMonsterTruck[(int)InitialCarProperties.CarOnScreen];
			mScrObjectRotationInstance.ResetValue();
		}
		/// <summary>
		/// Mirror of SetNextRotationCar for a step back. The truck at index+1 was just left, and
		/// the FreeTruck case resets trucks 0 and 6 instead.
		/// </summary>
		void SetPrevRotationCar(){
			if(InitialCarProperties.CarOnScreen==CarType.FreeTruck){
				Debug.Log(InitialCarProperties.CarOnScreen);
				mTransMonsterTruck[0].eulerAngles=new Vector3(0.0f,153.72f,0.0f);
				mTransMonsterTruck[6].eulerAngles=new Vector3(0.0f,118.88f,0.0f);
			}else{
				mTransMonsterTruck[(int)InitialCarProperties.CarOnScreen+1].eulerAngles=new Vector3(0.0f,169.68001f,0.0f);
			}
			mScrObjectRotationInstance._player=mTransMonsterTruck[(int)InitialCarProperties.CarOnScreen];
			mScrObjectRotationInstance.ResetValue();
		}

		/// <summary>
		/// The first yield waits one frame after Start or after a step, and each drawn truck yields
		/// once more, so the bars are spread over frames.
		/// </summary>
		IEnumerator SetTruckProperties(){
			yield return null;
			for(int i=0;i<miNoOfTrucks;i++){
				int carNo=i;
				// The status read belongs to the truck on screen, not truck i, so every truck's
				// bars are redrawn when that truck is unlocked and none are redrawn when it is
				// locked.
				if(InitialCarProperties.GetCurCarStatus(InitialCarProperties.CarOnScreen)=="On"){

					// Level must be at least 1 to index _BarMesh, so each stored stat has to be at
					// least 2*index+1.
					miBarType=InitialCarProperties.GetCurFuelCapacity((CarType)carNo)-2*carNo;
					mMesh=_BarMesh[miBarType-1];
					_FuelBar[carNo].GetComponent<MeshFilter>().mesh=mMesh;
					DisableButton(miBarType,_FuelBtn[carNo]);

					miBarType=InitialCarProperties.GetCurStuntMultiplier((CarType)carNo)-2*carNo;
					mMesh=_BarMesh[miBarType-1];
					_BoostTimingBar[carNo].GetComponent<MeshFilter>().mesh=mMesh;
					DisableButton(miBarType,_BoostTimingBtn[carNo]);

					miBarType=InitialCarProperties.GetCurDamageResistance((CarType)carNo)-2*carNo;
					mMesh=_BarMesh[miBarType-1];
					_DamageResistanceBar[carNo].GetComponent<MeshFilter>().mesh=mMesh;
					DisableButton(miBarType,_DamageResistanceBtn[carNo]);

					miBarType=InitialCarProperties.GetCurScoreMultiplier((CarType)carNo)-2*carNo;
					mMesh=_BarMesh[miBarType-1];
					_ScoreMultiplierBar[carNo].GetComponent<MeshFilter>().mesh=mMesh;
					DisableButton(miBarType,_ScoreMultiplierBtn[carNo]);

					yield return null;
				}
			}
		}

		/// <summary>
		/// Only level 5 changes anything: the button gets the fully upgraded mesh, its label hides
		/// and its collider turns off, so it can no longer be tapped. Lower levels leave the button
		/// as it is.
		/// </summary>
		void DisableButton(int pUpgradeValue,NormalGUIButton pBtn){
			if(pUpgradeValue==5){
				pBtn.transform.Find("New Text").gameObject.SetActive(false);
				pBtn.GetComponent<MeshFilter>().mesh=_fullyupgrade;
				pBtn._DisableStateMesh=_fullyupgrade;
				pBtn.SetDisable(true);
				pBtn.GetComponent<Collider>().enabled=false;
			}
		}


		/// <summary>
		/// Shared upgrade path: setProperty writes a stat, getProperty reads it, and the arrays give the bar and
		/// button for each truck.
		/// </summary>
		void OnPropBtnClick(CarSetPropertiesDelegate setProperty,CarGetPropertiesDelegate getProperty,GameObject[] pBarType,NormalGUIButton[] pBtnType) {
			// Needs UpgradeAmount to be set by the caller first.
			if(DataHadler.TotalCoinCollected >= UpgradeAmount){
				shInstance.PlayAudio(shInstance.bcSuccessfulPurchase,true);
				// The same spend is added to all three mission counters, so one purchase advances
				// each of those missions.
				MissionData.Coins5000ForUpgradingTruck+=UpgradeAmount;
				MissionData.Coins15000ForUpgradingTruck+=UpgradeAmount;
				MissionData.Coins25000ForUpgradingTruck+=UpgradeAmount;
				int carno=(int)InitialCarProperties.CarOnScreen;
				// Raises the stat by exactly one step through the setter.
				setProperty(InitialCarProperties.CarOnScreen,getProperty((CarType)carno)+1);
				
				// The level is read back after the write, so a purchase from level 4 gives 5,
				// draws _BarMesh[4] and locks the button.
				miBarType=getProperty((CarType)carno)-2*carno;
				mMesh=_BarMesh[miBarType-1];
                // Refreshes the cost texts so they show the price of the next level.
                SetCarCostValues();
				pBarType[carno].GetComponent<MeshFilter>().mesh=mMesh;
				DisableButton(miBarType,pBtnType[carno]);
				
				// Coins are taken after the stat change; the label below is updated by hand.
				DataHadler.TotalCoinCollected -= UpgradeAmount;
				_coinCollected.text=string.Empty + DataHadler.TotalCoinCollected;
				if(Upgrades.CheckForTruckFullyUpgrade(InitialCarProperties.CarOnScreen)){
					DataHadler.SendToGA("Fully Upgraded",InitialCarProperties.CarOnScreen.ToString(),"MainMenu",UpgradeCast.TruckFullyUpgradeCost(InitialCarProperties.CarOnScreen).ToString());
				}
			}else{
				// Too few coins clears the input flag and turns the camera to the shop, and
				// CameraSettled sets the flag again.
				DataHadler.AnimationSettled=false;
				shInstance.PlayAudio(shInstance.bcInsufficientCoins,true);
				Animations.Rotate(_Camera.gameObject,_Camera.eulerAngles,_Camera.eulerAngles+new Vector3(0.0f,72.0f,0.0f),0.8f,0.0f,EaseEffect.easeOutBack, 0, false, false,CameraSettled);
				_ScreenHandler.LoadScreen("ShopScreen",true,0.8f);
			}
		}

		/// <summary>
		/// Refreshes only the on-screen truck's four cost labels, each priced from the level worked
		/// out the same way as in the upgrade cases.
		/// </summary>
		void SetCarCostValues(){
			
			int carno=(int)InitialCarProperties.CarOnScreen;
			int fuelLevel=InitialCarProperties.GetCurFuelCapacity((CarType)carno)-2*carno;
			SetCarFuelCostText(carno,fuelLevel);
			
			int stuntLevel=InitialCarProperties.GetCurStuntMultiplier((CarType)carno)-2*carno;
			SetCarBoostCostText(carno,stuntLevel);
			
			int damageLevel=InitialCarProperties.GetCurDamageResistance((CarType)carno)-2*carno;
			SetCardamageCostText(carno,damageLevel);
			
			int scoreLevel=InitialCarProperties.GetCurScoreMultiplier((CarType)carno)-2*carno;
			SetCarScoreCostText(carno,scoreLevel);
			if(MelvinorGamesConstraints._LogEnable)
			Debug.Log("Setted Car Cost Value......");
		}
		void SetCarFuelCostText(int car,int upgradevalue){
			_FuelCostText[car].text=string.Empty + UpgradeCast.CarUpgradeFuelCost((CarType)car,upgradevalue);
		}
		
		void SetCarBoostCostText(int car,int upgradevalue){
			_boostTimingCostText[car].text=string.Empty + UpgradeCast.CarUpgradeStuntMuntiplerCost((CarType)car,upgradevalue);
		}
		
		void SetCardamageCostText(int car,int upgradevalue){
			_damageCostText[car].text=string.Empty + UpgradeCast.CarUpgradeDamageResistanceCost((CarType)car,upgradevalue);
		}
		
		void SetCarScoreCostText(int car,int upgradevalue){
			_scoreMultiplierCostText[car].text=string.Empty + UpgradeCast.CarUpgradeScoreMultplierCost((CarType)car,upgradevalue);
		}

		/// <summary>
		/// Only enables the play button and never disables it here, so a locked truck stays
		/// tappable and shows the pop-up when pressed.
		/// </summary>
		void SetPlayBtnStatus(){
			if(InitialCarProperties.GetCurCarStatus(InitialCarProperties.CarOnScreen)=="On")
				_playBtn.SetDisable(false);
			PlayButtonStatus(InitialCarProperties.GetCurCarStatus(InitialCarProperties.CarOnScreen));
		}

		/// <summary>
		/// Each side button moves right by 0.25 scaled by screen width over 1024, which is 0.5 at a
		/// width of 2048, with start delays of 0, 0.2, 0.4 and 0.8 seconds.
		/// </summary>
		void SideBtnAnimation(){
			Animations.Move(_freeCoin.gameObject, _freeCoin.position, _freeCoin.position + new Vector3(0.25f*(Screen.width/1024f),0.0f,0.0f), 0.5f, 0.0f, false, EaseEffect.easeOutQuad, 0, false, true, null);
			Animations.Move(_dailyBonus.gameObject, _dailyBonus.position, _dailyBonus.position + new Vector3(0.25f*(Screen.width/1024f),0.0f,0.0f), 0.5f, 0.2f, false, EaseEffect.easeOutQuad, 0, false, true, null);
			Animations.Move(_missionBtn.gameObject, _missionBtn.position, _missionBtn.position + new Vector3(0.25f*(Screen.width/1024f),0.0f,0.0f), 0.5f, 0.4f, false, EaseEffect.easeOutQuad, 0, false, true, null);
			Animations.Move(_GCBtn.gameObject, _GCBtn.position, _GCBtn.position + new Vector3(0.25f*(Screen.width/1024f),0.0f,0.0f), 0.5f, 0.8f, false, EaseEffect.easeOutQuad, 0, false, true, null);
		}
		/// <summary>
		/// The two arrows move in opposite directions, by 0.1 each.
		/// </summary>
		void BtnAnimation(){
			Animations.Move(_NextButton.gameObject, _NextButton.transform.position, _NextButton.transform.position + new Vector3(0.0f,-0.1f,0.0f), 0.8f, 1.0f, false, EaseEffect.easeInOutQuad, -1, false, true, null);
			Animations.Move(_PrevButton.gameObject, _PrevButton.transform.position, _PrevButton.transform.position + new Vector3(0.0f,0.1f,0.0f), 0.8f, 1.0f, false, EaseEffect.easeInOutQuad, -1, false, true, null);
		}

		void EnableDailyBonusNotification(){
			_dailyBonusNotification.SetActive(true);
		}

		/// <summary>
		/// Unlocked trucks use the normal mesh for normal and hover and the selected mesh for
		/// selected and disabled; locked trucks use the disabled mesh for every state, so the
		/// button looks grey whatever state it is in.
		/// </summary>
		void PlayButtonStatus(string carStatus){
			if(carStatus=="On"){
				_playBtn.GetComponent<MeshFilter>().mesh=_normalState;
				_playBtn._NormalStateMesh=_normalState;
				_playBtn._SelectedStateMesh=_selectedState;
				_playBtn._HoverStateMesh=_normalState;
				_playBtn._DisableStateMesh=_selectedState;
			}else{
				_playBtn.GetComponent<MeshFilter>().mesh=_disablestate;
				_playBtn._NormalStateMesh=_disablestate;
				_playBtn._SelectedStateMesh=_disablestate;
				_playBtn._HoverStateMesh=_disablestate;
				_playBtn._DisableStateMesh=_disablestate;
			}
		}

		/// <summary>
		/// Completion callback of the camera turns; it lets OnSelectedEvent accept taps again.
		/// </summary>
		void CameraSettled(){
			DataHadler.AnimationSettled=true;
		}
		/// <summary>
		/// Entry animation has finished, so the menu starts accepting taps.
		/// </summary>
		public override void OnEntryAnimationComplete ()
		{
			DataHadler.AnimationSettled=true;
		}

		/// <summary>
		/// A stored 0, which is also what a missing key returns, puts _gNorm on every state of the
		/// button, and any other value uses _gEnable.
		/// </summary>
		void GiftizBtn(){
			if(PlayerPrefs.GetInt("Giftiz") == 0){
				_Btngiftiz.GetComponent<MeshFilter>().mesh=_gNorm;
				_Btngiftiz._NormalStateMesh=_gNorm;
				_Btngiftiz._HoverStateMesh=_gNorm;
				_Btngiftiz._SelectedStateMesh=_gNorm;
				_Btngiftiz._DisableStateMesh=_gNorm;
			}else{
				_Btngiftiz.GetComponent<MeshFilter>().mesh=_gEnable;
				_Btngiftiz._NormalStateMesh=_gEnable;
				_Btngiftiz._HoverStateMesh=_gEnable;
				_Btngiftiz._SelectedStateMesh=_gEnable;
				_Btngiftiz._DisableStateMesh=_gEnable;
			}
		}

		public override void OnExitAnimationComplete ()
		{
			
		}
	}
}
