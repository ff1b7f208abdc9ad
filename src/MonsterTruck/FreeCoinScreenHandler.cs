/*
 * Runs the free coins screen. It shows the coin total, hides the share and tweet buttons once
 * their PlayerPrefs keys equal 1, and sends Back and Escape to a destination chosen from
 * DataHadler.LastSelectedScreen. Main menu and mission origins return by turning the GUI camera
 * 144 degrees one way or the other, and CameraSettled restores the global input flag when the turn
 * ends. Revive, game over and gameplay origins switch screens directly, and the gameplay routes
 * resume the car. The shop button turns the camera 72 degrees back when the screen is on the menu
 * circle. OnFreeCoinsSuccess adds the awarded coins and marks the free coin mission as done.
 */
using UnityEngine;
using DG.Tweening;

namespace MonsterTruck
{
    public class FreeCoinScreenHandler : GUIItemsHandler
    {
        public Transform _Camera;
        public TextMesh _coinCollected;
        public NormalGUIButton _FreeCoin;
        public GameObject _shareBtn;
        public GameObject tweetBtn;

        ///SoundHandler instance
        private SoundHandler shInstance;

        private void Awake()
        {
            DataHadler.SendToGAScreen("FreeCoins");

            if(PlayerPrefs.GetInt("share")==1)
            {
                _shareBtn.SetActive(false);
            }

            if(PlayerPrefs.GetInt("tweet")==1)
            {
                tweetBtn.SetActive(false);
            }
        }

        void Start()
        {
            shInstance = SoundHandler.Instance;
            // This replaces any _Camera set in the inspector with the GUI camera's transform,
            // which the rotations below turn.
            _Camera = _ScreenHandler._GUICamera.transform;

            Init ();

            _coinCollected.text = string.Empty + DataHadler.TotalCoinCollected;

            // Only when arriving from the menu circle (main menu, shop) or missions is the screen placed on the camera
            // circle at slot 2; other sources leave its position unchanged.
            if (DataHadler.LastSelectedScreen == PrevScreen.MainMenu || DataHadler.LastSelectedScreen == PrevScreen.Mission)
            {
                transform.position = CirclePoint.DefaultPosition(14.5f,2);
                transform.eulerAngles = new Vector3(0,CirclePoint.DefaultRotation(2),0);
            }
        }

        void Update()
        {
            // Escape follows the same global flag rule as the Back button: it is handled only
            // while the flag is set, and the flag is cleared at once.
            if (Input.GetKeyDown(KeyCode.Escape) && DataHadler.AnimationSettled)
            {
                DataHadler.AnimationSettled = false;
                shInstance.PlayAudio (shInstance.bcNormal, true);

                if(DataHadler.LastSelectedScreen == PrevScreen.MainMenu)
                {
                    // The main menu lies 144 degrees back, which is two of the 72-degree steps the
                    // shop button uses. The mission route turns +144 instead.
                    Animations.Rotate(_Camera.gameObject, _Camera.eulerAngles, _Camera.eulerAngles + new Vector3(0,-144,0),0.8f, 0, EaseEffect.easeOutBack,0,false,false, CameraSettled);
                    _ScreenHandler.LoadScreen("MainMenu",true, 0.1f);
                }
                else if(DataHadler.LastSelectedScreen == PrevScreen.Revive)
                {
					// LastSelectedScreen is overwritten with ShopScreen before the switch, so it
					// no longer holds Revive afterwards.
					DataHadler.LastSelectedScreen = PrevScreen.ShopScreen;

					BlinkAnimation.Instance.BlinkText("Revive");
					BlinkAnimation.Instance.PlayAnimation (0.3f);
					_ScreenHandler.LoadScreen("ReviveScreen", false,0);
                }
                else if(DataHadler.LastSelectedScreen == PrevScreen.Mission)
                {
                    Animations.Rotate(_Camera.gameObject, _Camera.eulerAngles, _Camera.eulerAngles + new Vector3(0,144,0),0.8f, 0, EaseEffect.easeOutBack,0,false,false, CameraSettled);
                    _ScreenHandler.LoadScreen("MissionScreen",true, 0.1f);
                }
                else if(DataHadler.LastSelectedScreen == PrevScreen.GameOver)
                {
					DataHadler.LastSelectedScreen = PrevScreen.ShopScreen;
                    _ScreenHandler.LoadScreen("GameOver",true, 0f);
                }
                else
                {
                      // This fallback covers GamePlay and any other value. Unlike the matching
                      // Back paths, it starts the resume before loading the screen and leaves
                      // LastSelectedScreen unchanged.
                      StartCoroutine(CarController.Inctance.Resume (0.4f));
                      _ScreenHandler.LoadScreen("GamePlayGUIScreen",true, 0f);
                }
            }
        }

        public override void OnSelectedEvent(GameObject item)
        {
            // Buttons respond only when this item has settled and the global flag is set, so taps
            // during a camera turn are ignored.
            if (meState == ObjectAnimationState.Settled && DataHadler.AnimationSettled)
            {
                switch(item.name)
                {
                    // This button and BtnCoin3 only log an analytics event and play a click sound.
                    // The coin total changes only in OnFreeCoinsSuccess.
                    case "BtnCoin1":
                        DataHadler.SendToGA ("Free Coins", "Like Page", " Free Coins Tab","200");
                        shInstance.PlayAudio (shInstance.bcNormal, true);
                        break;

                    case "BtnCoin3":
                        DataHadler.SendToGA("Free Coins", "Watch Videos", " Free Coins Tab","200" );
                        shInstance.PlayAudio (shInstance.bcNormal, true);
                        break;

                    case "BtnBack":
                        DataHadler.AnimationSettled = false;
                        shInstance.PlayAudio (shInstance.bcNormal, true);
                        if(DataHadler.LastSelectedScreen == PrevScreen.MainMenu)
                        {
                            Animations.Rotate(_Camera.gameObject, _Camera.eulerAngles, _Camera.eulerAngles + new Vector3(0,-144,0),0.8f, 0, EaseEffect.easeOutBack,0,false,false, CameraSettled);
                            _ScreenHandler.LoadScreen("MainMenu",true, 0.1f);
                        }
                        else if(DataHadler.LastSelectedScreen == PrevScreen.Revive)
                        {
							DataHadler.LastSelectedScreen = PrevScreen.ShopScreen;

							BlinkAnimation.Instance.BlinkText("Revive");
							BlinkAnimation.Instance.PlayAnimation (0.3f);
							_ScreenHandler.LoadScreen("ReviveScreen", false,0);
                        }
                        else if(DataHadler.LastSelectedScreen == PrevScreen.Mission)
                        {
                            Animations.Rotate(_Camera.gameObject, _Camera.eulerAngles, _Camera.eulerAngles + new Vector3(0,144,0),0.8f, 0, EaseEffect.easeOutBack,0,false,false, CameraSettled);
                            _ScreenHandler.LoadScreen("MissionScreen",true, 0.1f);
                        }
                        else if(DataHadler.LastSelectedScreen == PrevScreen.GameOver)
                        {
							DataHadler.LastSelectedScreen = PrevScreen.ShopScreen;
                            _ScreenHandler.LoadScreen("GameOver",true, 0f);
                        }
                        else if(DataHadler.LastSelectedScreen == PrevScreen.GamePlay)
                        {
                            // This assigns the value LastSelectedScreen already holds. The branch
                            // differs from the final else only in leaving it as GamePlay.
                            DataHadler.LastSelectedScreen = PrevScreen.GamePlay;
                            _ScreenHandler.LoadScreen("GamePlayGUIScreen",false,0f);
                            StartCoroutine(CarController.Inctance.Resume(0.4f));
                        }
                        else
                        {
                            // Any origin not matched above is recorded as ShopScreen, and the
                            // gameplay GUI is shown with the car resumed.
                            DataHadler.LastSelectedScreen = PrevScreen.ShopScreen;
                            _ScreenHandler.LoadScreen("GamePlayGUIScreen",false,0f);
                            StartCoroutine(CarController.Inctance.Resume(0.4f));
                        }
                        break;

                    case "BtnShop":
                        DataHadler.AnimationSettled = false;
                        shInstance.PlayAudio (shInstance.bcNormal, true);
                        if(DataHadler.LastSelectedScreen == PrevScreen.MainMenu || DataHadler.LastSelectedScreen == PrevScreen.Mission)
                        {
                            // On the menu circle the camera turns 72 degrees back to the shop;
                            // otherwise there is no rotation, so the input flag is restored at
                            // once because no CameraSettled callback will run.
                            Animations.Rotate(_Camera.gameObject, _Camera.eulerAngles, _Camera.eulerAngles + new Vector3(0,-72,0),0.8f, 0, EaseEffect.easeOutBack,0,false,false, CameraSettled);
                            _ScreenHandler.LoadScreen("ShopScreen",true, 0.1f);
                        }
                        else
                        {
                            DataHadler.AnimationSettled = true;
                            _ScreenHandler.LoadScreen("ShopScreen",true, 0f);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Every camera rotation here passes this as its completion callback, so input is
        /// re-enabled only after the turn finishes.
        /// </summary>
        void CameraSettled()
        {
            DataHadler.AnimationSettled = true;
        }

        void OnFreeCoinsSuccess(int value)
        {
            // Example: a total of 500 plus an award of 200 stores and shows 700. The mission flag
            // is stored as the string "true".
            DataHadler.TotalCoinCollected += value;
            _coinCollected.text = string.Empty + DataHadler.TotalCoinCollected;
            MissionData.FreeCoinCollected = "true";
        }
    }
}
