/*
 * Runs the coin shop, which can be opened from the main menu, Mission, Revive, GameOver or
 * gameplay. DataHadler.LastSelectedScreen records where it came from. That value decides whether
 * the screen sits at circle slot 1 with camera turns, and where the back button goes. Input is
 * blocked while the shared DataHadler.AnimationSettled flag is false; CameraSettled sets it again
 * after a turn. Purchase buttons report an event and play a sound.
 */
using UnityEngine;

namespace MonsterTruck
{
    public class ShopHandler : GUIItemsHandler
    {
        public Transform _Camera;


        public TextMesh _coinCollected;

        public NormalGUIButton _ShopButton;

        public NormalGUIButton _backBtn;

        private SoundHandler shInstance;

        bool AnimationSettled;
        void Awake()
        {
            DataHadler.SendToGAScreen("Shop");
        }

        void Start()
        {
            shInstance = SoundHandler.Instance;
            Init();
            _coinCollected.text = string.Empty + DataHadler.TotalCoinCollected;
            // The rotations below turn the shared GUI camera.
            _Camera = _ScreenHandler._GUICamera.transform;

            // Placed at circle slot 1 only when opened from the main menu (MainMenu) or Mission. From
            // Revive, GameOver or GamePlay it keeps its current position, with no camera turn.
            if (DataHadler.LastSelectedScreen == PrevScreen.MainMenu || DataHadler.LastSelectedScreen == PrevScreen.Mission)
            {
                transform.position = CirclePoint.DefaultPosition(14.5f, 1);
                transform.eulerAngles = new Vector3(0.0f, CirclePoint.DefaultRotation(1), 0.0f);
            }

        }



        void Update()
        {
            // Escape takes the same route as BtnBack.
            if (Input.GetKeyDown(KeyCode.Escape) && DataHadler.AnimationSettled)
            {
                OnClickBackButton();
            }
        }

        public override void OnSelectedEvent(GameObject item)
        {
            if (meState == ObjectAnimationState.Settled && DataHadler.AnimationSettled)
            {
                switch (item.name)
                {
                    // In this method each buy button only reports the pack and plays the purchase
                    // sound.
                    case "BtnBuy1":
                      DataHadler.SendToGA("BuyCoins", "GetCoins", "0.99$", "5000");
                     shInstance.PlayAudio(shInstance.bcSuccessfulPurchase);
                     break;

                     case "BtnBuy2":
                     DataHadler.SendToGA("BuyCoins", "GetCoins", "1.99$", "17500");
                     shInstance.PlayAudio(shInstance.bcSuccessfulPurchase);
                     break;

                     case "BtnBuy3":
                     DataHadler.SendToGA("BuyCoins", "GetCoins", "2.99$", "40000");
                     shInstance.PlayAudio(shInstance.bcSuccessfulPurchase);
                     break;

                     case "BtnBuy4":
                     DataHadler.SendToGA("BuyCoins", "GetCoins", "3.99$", "92000");
                     shInstance.PlayAudio(shInstance.bcSuccessfulPurchase);
                     break;

                     case "BtnBuy5":
                     DataHadler.SendToGA("BuyCoins", "GetCoins", "4.99$", "145500");
                     shInstance.PlayAudio(shInstance.bcSuccessfulPurchase);
                     break;

                     case "BtnBuy6":
                     DataHadler.SendToGA("BuyCoins", "GetCoins", "5.99$", "333300");
                     shInstance.PlayAudio(shInstance.bcSuccessfulPurchase);
                     break;

                     case "BtnBuy7":
                     DataHadler.SendToGA("BuyCoins", "GetCoins", "6.99$", "766050");
                     shInstance.PlayAudio(shInstance.bcSuccessfulPurchase);
                     break;

                     case "BtnBuy8":
                     DataHadler.SendToGA("BuyCoins", "GetCoins", "7.99$", "1500000");
                     shInstance.PlayAudio(shInstance.bcSuccessfulPurchase);
                     break;

                    case "BtnFreecoins":
                        DataHadler.AnimationSettled = false;
                        shInstance.PlayAudio(shInstance.bcNormal);
                        // From the circle slot the camera turns 72° to the free-coins slot. From
                        // other screens there is no turn, so the flag is restored at once.
                        if (DataHadler.LastSelectedScreen == PrevScreen.MainMenu || DataHadler.LastSelectedScreen == PrevScreen.Mission)
                        {
                            Animations.Rotate(_Camera.gameObject, _Camera.eulerAngles, _Camera.eulerAngles + new Vector3(0.0f, 72.0f, 0.0f), 0.8f, 0.0f, EaseEffect.easeOutBack,0,false,false,CameraSettled);
                            _ScreenHandler.LoadScreen("FreeCoins", true, 0.8f);
                        }
                                
                        else
                        {
                            DataHadler.AnimationSettled = true;
                            _ScreenHandler.LoadScreen("FreeCoins", true);
                        }

                        break;

                    case "BtnBack":
                        OnClickBackButton();
                        break;
                }
            }
        }

        /// <summary>
        /// Returns to whichever screen opened the shop. For Revive and GameOver it marks the shop
        /// as the previous screen, so those screens know they are being re-entered.
        /// </summary>
        void OnClickBackButton()
        {
            DataHadler.AnimationSettled = false;
            shInstance.PlayAudio(shInstance.bcNormal);
            // Disabling the button stops a second back press while the transition runs.
            _backBtn.SetDisable(true);
            if (DataHadler.LastSelectedScreen == PrevScreen.MainMenu)
            {
                Animations.Rotate(_Camera.gameObject, _Camera.eulerAngles, _Camera.eulerAngles + new Vector3(0.0f, -72.0f, 0.0f), 0.8f, 0.0f, EaseEffect.easeOutBack,0,false,false,CameraSettled);
                _ScreenHandler.LoadScreen("MainMenu", true, 0.8f);
            }
            else if (DataHadler.LastSelectedScreen == PrevScreen.Revive)
            {
                // Marking ShopScreen here keeps ReviveScreenHandler.Start from raising
                // ReviveCount, so the revive price stays the same.
                DataHadler.LastSelectedScreen = PrevScreen.ShopScreen;
                BlinkAnimation.Instance.BlinkText("Revive");
                BlinkAnimation.Instance.PlayAnimation();
                _ScreenHandler.LoadScreen("ReviveScreen");
            }
            else if (DataHadler.LastSelectedScreen == PrevScreen.Mission)
            {
                // From Mission the camera turns 216° back to that slot.
                Animations.Rotate(_Camera.gameObject, _Camera.eulerAngles, _Camera.eulerAngles + new Vector3(0.0f, 216.0f, 0.0f), 0.8f, 0.0f, EaseEffect.easeOutBack,0,false,false,CameraSettled);
                _ScreenHandler.LoadScreen("MissionScreen", true, 0.8f);
            }
            else if (DataHadler.LastSelectedScreen == PrevScreen.GameOver)
            {
                DataHadler.LastSelectedScreen = PrevScreen.ShopScreen;
                _ScreenHandler.LoadScreen("GameOver", true);
            }
            else if (DataHadler.LastSelectedScreen == PrevScreen.GamePlay)
            {
                // Gameplay is resumed 0.4 s later through CarController.
                DataHadler.LastSelectedScreen = PrevScreen.GamePlay;
                _ScreenHandler.LoadScreen("GamePlayGUIScreen");
                StartCoroutine(CarController.Inctance.Resume(0.4f));
            }
            else
            {
                // Any other origin is treated like gameplay, but the previous screen is recorded
                // as ShopScreen.
                DataHadler.LastSelectedScreen = PrevScreen.ShopScreen;
                _ScreenHandler.LoadScreen("GamePlayGUIScreen");
                StartCoroutine(CarController.Inctance.Resume(0.4f));
            }
        }

        /// <summary>
        /// Adds pCoin to the shared coin total and refreshes the label from it.
        /// </summary>
        void AdddAmountAfterBuy(int pCoin)
        {
            DataHadler.TotalCoinCollected += pCoin;
            _coinCollected.text = string.Empty + DataHadler.TotalCoinCollected;

        }

        /// <summary>
        /// Callback for the camera rotations that re-enables input on the shared flag.
        /// </summary>
        void CameraSettled()
        {
            DataHadler.AnimationSettled = true;
        }


    }
}
