/*
 * Runs the settings screen, placed at circle slot 3. It toggles control inversion, notifications
 * and sound through shared flags, each of which holds 0 or 1. After every toggle a matching Set
 * method redraws the button and applies the flag. Start calls the same Set methods, so stored
 * values take effect when the screen opens. Leaving for the main menu or the shop rotates the
 * shared GUI camera: DataHadler.AnimationSettled is cleared first and restored by CameraSettled
 * when the turn ends, which blocks input meanwhile.
 */
using UnityEngine;

namespace MonsterTruck
{
    public class SettingHandler : GUIItemsHandler
    {

        public Transform _Camera;
        public Transform _check;

        public GameObject _normal;
        public GameObject _inverted;

        public GameObject _unmute;
        public GameObject _mute;

        public TextMesh _coinCollected;
        public TextMesh _notificationText;

        public NormalGUIButton _PlaceHolder1;

        public NormalGUIButton _PlaceHolder2;

        public NormalGUIButton _PlaceHolder3;



        public Transform[] _checkBox;

        private Environment meCurrentSelectedEnvironment;

        private SoundHandler shInstance;


        public TextMesh MicButtonName;

        public GameObject MicOn;

        public GameObject MicOff;

        void Awake()
        {
            DataHadler.SendToGAScreen("Setting");
        }

        void MicStatus()
        {
            
        }

        void Start()
        {
            shInstance = SoundHandler.Instance;

            Init();

            gameObject.name = "Settings";

            CheckMicStatus();

            SetControleBtn();
            SetSoundBtn();

            SetNotificationStatus();

            _coinCollected.text = string.Empty + DataHadler.TotalCoinCollected;

            // Uses radius argument 14.5 and slot 3 of the shared circle layout, the slot the
            // camera angles below are turned from.
            transform.position = CirclePoint.DefaultPosition(14.5f, 3);
            transform.eulerAngles = new Vector3(0.0f, CirclePoint.DefaultRotation(3), 0.0f);

            // The camera is the screen handler's GUI camera, so the rotations below move the view
            // for every screen.
            _Camera = _ScreenHandler._GUICamera.transform;

        }

        void Update()
        {
            // Escape does the same as BtnBack, including the 144° turn toward the main menu.
            if (Input.GetKeyDown(KeyCode.Escape) && DataHadler.AnimationSettled)
            {
                DataHadler.AnimationSettled = false;
                shInstance.PlayAudio(shInstance.bcNormal);
                Animations.Rotate(_Camera.gameObject, _Camera.eulerAngles, _Camera.eulerAngles + new Vector3(0.0f, 144.0f, 0.0f), 0.8f,0.0f,EaseEffect.easeOutBack,0,false,false,CameraSettled);
                _ScreenHandler.LoadScreen("MainMenu", true, 0.8f);
            }


        }

        void CheckMicStatus()
        {
        }

        public override void OnSelectedEvent(GameObject item)
        {
            // Input needs both this screen settled and no camera turn in progress.
            if (meState == ObjectAnimationState.Settled && DataHadler.AnimationSettled)
            {
                switch (item.name)
                {
                    case "BtnBack":
                        DataHadler.AnimationSettled = false;
                        shInstance.PlayAudio(shInstance.bcNormal);
                        // The 0.8 s passed to LoadScreen matches the 0.8 s rotation, so the menu
                        // loads as the turn ends.
                        Animations.Rotate(_Camera.gameObject, _Camera.eulerAngles, _Camera.eulerAngles + new Vector3(0.0f, 144.0f, 0.0f), 0.8f, 0.0f, EaseEffect.easeOutBack, 0, false, false, CameraSettled);
                        _ScreenHandler.LoadScreen("MainMenu", true, 0.8f);
                        break;

                    case "MicBtn":

                        if (MicButtonName.text.Equals("ON"))
                        {
                            
                        }
                            
                        break;


                    case "BtnAdd":
                        DataHadler.AnimationSettled = false;
                        shInstance.PlayAudio(shInstance.bcNormal);
                        // Turns 216° toward the shop slot; the shop's own back path returns with
                        // −72° from the main menu.
                        Animations.Rotate(_Camera.gameObject, _Camera.eulerAngles, _Camera.eulerAngles + new Vector3(0.0f, 216.0f, 0.0f), 0.8f, 0.0f, EaseEffect.easeOutBack,0,false,false,CameraSettled);
                        _ScreenHandler.LoadScreen("ShopScreen", true, 0.8f);
                        break;

                    // Credits open in place without a camera turn and without clearing
                    // AnimationSettled.
                    case "BtnCredit":
                        shInstance.PlayAudio(shInstance.bcNormal);
                        BlinkAnimation.Instance.BlinkText("Credit");
                        BlinkAnimation.Instance.SetPosition(3);
                        BlinkAnimation.Instance.PlayAnimation();
                        _ScreenHandler.LoadScreen("CreditScreen", false, 0f);
                        break;

                    case "BtnControle":
                        shInstance.PlayAudio(shInstance.bcNormal);
                        // Only 0 and 1 are flipped. Any other value stays as it is, and
                        // SetControleBtn then changes nothing.
                        if (DataHadler.Inverted == 0)
                        {
                            DataHadler.Inverted = 1;
                        }
                        else if (DataHadler.Inverted == 1)
                        {
                            DataHadler.Inverted = 0;
                        }

                        SetControleBtn();
                        break;


                    case "BtnNotification":
                        shInstance.PlayAudio(shInstance.bcNormal);
                        // Notification status 0 means ON and 1 means OFF, as SetNotificationStatus
                        // shows.
                        if (NotificationHandler.NotificationStaus == 0)
                        {
                            NotificationHandler.NotificationStaus = 1;
                        }
                        else if (NotificationHandler.NotificationStaus == 1)
                        {
                            NotificationHandler.NotificationStaus = 0;
                        }

                        SetNotificationStatus();
                        break;

                    case "BtnSound":
                        shInstance.PlayAudio(shInstance.bcNormal);
                        // SetSoundBtn below sets AudioListener.volume from the new flag: 1 when
                        // MuteSound is 0 and 0 when it is 1.
                        if (DataHadler.MuteSound == 0)
                        {
                            AudioListener.volume = 0f;
                            DataHadler.MuteSound = 1;
                        }
                        else if (DataHadler.MuteSound == 1)
                        {
                            AudioListener.volume = 0f;
                            DataHadler.MuteSound = 0;
                        }

                        SetSoundBtn();
                        break;
                    
                    // Logs the click and opens the policy page through Application.OpenURL.
                    case "Privacy Policy":
                        Debug.Log("Privacy Policy");
                        Application.OpenURL("http://studio.example/privacy-policy/");
                        break;
                }
            }
        }

        void SetControleBtn()
        {
            if (DataHadler.Inverted == 0)
            {
                _normal.SetActive(true);
                _inverted.SetActive(false);
            }
            else if (DataHadler.Inverted == 1)
            {
                _normal.SetActive(false);
                _inverted.SetActive(true);
            }
        }

        /// <summary>
        /// Applies the volume as well as the icons, so calling it in Start restores the stored mute
        /// state.
        /// </summary>
        void SetSoundBtn()
        {
            if (DataHadler.MuteSound == 0)
            {
                AudioListener.volume = 1;
                _unmute.SetActive(true);
                _mute.SetActive(false);
            }
            else if (DataHadler.MuteSound == 1)
            {
                AudioListener.volume = 0;
                _unmute.SetActive(false);
                _mute.SetActive(true);
            }
        }

        /// <summary>
        /// Calls Enable or Disable on NotificationHandler each time it runs, so opening the screen
        /// reapplies the stored choice.
        /// </summary>
        void SetNotificationStatus()
        {
            if (NotificationHandler.NotificationStaus == 0)
            {
                _notificationText.text = "ON";
                NotificationHandler.EnableNotification();
            }
            else if (NotificationHandler.NotificationStaus == 1)
            {
                _notificationText.text = "OFF";
                NotificationHandler.DisableNotification();
            }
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
