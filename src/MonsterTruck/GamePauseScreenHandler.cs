using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;


namespace MonsterTruck
{
    // Inherits------------
    // a) GUIItemsHandler -> For the GUIScreen class functions overriding 
    //---------------------

    // This class is be responsible for updating the game/social menu (accessible via the gameMenuActive variable Class: GamePlayScreenHandler)
    // Has all the button handling code of GamePause Screen

    public class GamePauseScreenHandler : GUIItemsHandler
    {
        // Normal Buttons
        public NormalGUIButton _menu;//> Will take user to the mainMenu Screen
        public NormalGUIButton _retry;//> Will restart the game
        public NormalGUIButton _resume;//> Will take user to the LoadingGamePayScreen->gamePlayScreen                 
        /// <summary>
        /// Start pulses this button, shrinking it by 0.05 on x and y from its current scale.
        /// </summary>
        public GameObject _resumeBtn;//Resume Btn will play armation on start,So that it can be easily clicked by user


        public TextMesh _coinCollected; // Contains the total coins collected by the player

        private SoundHandler shInstance;

        
        //MarqueeHandler,which i made here move the text by reducing the local transform from the Dummytext
        //in this case the script will apply DIRECTLY to the text

       

        //(mission)Input Text
        public TextMesh MissionText1;
        public TextMesh MissionText2;
        public TextMesh MissionText3;
        //(dummymission)Dummy Text
        public TextMesh MissionTextDummy1;
        public TextMesh MissionTextDummy2;
        public TextMesh MissionTextDummy3;

        //duummytetPos wil act as rightHalfSpace
        Vector3 Dummy1Pos;
        Vector3 Dummy2Pos;
        Vector3 Dummy3Pos;

        //To store mission/text masterSpace
        Vector3 startPos1;
        Vector3 startPos2;
        Vector3 startPos3;

        //Name of the last clicked button
        private string BtnName;

        //For offset gap between 2 mission string
        float offset = 3f;

        ////Space between mission and dummymission
        float mfgap = 5f;

        
        //time remainning for the player to resume the game        
        public GameObject _TimeRemainningtext;
        public UnityEngine.UI.Image _CircularBar;

        //=======================
        void Awake()
        {
            shInstance = SoundHandler.Instance;
            // GameObject.Find only finds active objects and replaces whatever was assigned in the
            // inspector, so "Canvas/Text" must be active when Awake runs.
            _TimeRemainningtext = GameObject.Find("Canvas/Text");
        }
        private void Start()
        {
            Init(); //Call from guischreen class

            // Setting up coin collected 
            _coinCollected.text = "" + DataHadler.TotalCoinCollected;

            //------Marquee-----
            UpdateMissionString(); //Mission string

          

            //Takiing out the mission/text from its masterspace
            //A text inputted will be called as a text itself even after converting it to mission
            startPos1 = MissionText1.transform.localPosition;
            startPos2 = MissionText2.transform.localPosition;
            startPos3 = MissionText3.transform.localPosition;



            //1)Setting up dummy text at Mastespace
            //2)Input text(dummy1,text)
            //3)Gap in pixel

            //Setting the dummy posiiton by usingtewxtExtends
            MarqueeHandler.SetDummuyMissionPosition(MissionTextDummy1.transform, MissionText1.transform, mfgap);
            // The dummies are placed after UpdateMissionString filled the texts, so their position
            // follows the current mission strings.
            MarqueeHandler.SetDummuyMissionPosition(MissionTextDummy2.transform, MissionText2.transform, mfgap);
            MarqueeHandler.SetDummuyMissionPosition(MissionTextDummy3.transform, MissionText3.transform, mfgap);

            //1)input_text 2)dummyText 3)dummypos
            StartCoroutine(MarqueeHandler.TextMovement(MissionText1.gameObject, MissionTextDummy1.gameObject, MissionTextDummy1.transform.localPosition, MissionText1.text, 38, offset));
            // The dummy position is read after SetDummuyMissionPosition moved it, so each scroll
            // starts from the placed position.
            StartCoroutine(MarqueeHandler.TextMovement(MissionText2.gameObject, MissionTextDummy2.gameObject, MissionTextDummy2.transform.localPosition, MissionText2.text, 38, offset));
            StartCoroutine(MarqueeHandler.TextMovement(MissionText3.gameObject, MissionTextDummy3.gameObject, MissionTextDummy3.transform.localPosition, MissionText3.text, 38, offset));
            //-------------------------



            //-----Playing scaleDown/Up Anim on resume Btn------------
            Animations.Scale(_resumeBtn, _resumeBtn.transform.localScale, _resumeBtn.transform.localScale - new Vector3(0.05f, 0.05f, 0.00f), 0.4f, 1.3f, EaseEffect.easeInOutQuad, -1);
            //------------------------



        }

        //Update All Missdion with relative value to MissionScreen
        void UpdateMissionString()
        {
            MissionText1.text = DataHadler.strMission1;
            MissionText2.text = DataHadler.strMission2;
            MissionText3.text = DataHadler.strMission3;

            //Updating the same value to the dummyMission
            MissionTextDummy1.text = DataHadler.strMission1;
            MissionTextDummy2.text = DataHadler.strMission2;
            MissionTextDummy3.text = DataHadler.strMission3;
        }

        void Update()
        {

            Debug.Log("Vallavex Game Over");
            //IF back button is clicked ,the resume is perfromed whether resume Btn is clicked or not

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                    // AnimationSettled is cleared before the screen change, so a repeated Escape
                    // cannot resume twice. OnEntryAnimationComplete sets it again. Escape follows
                    // the same steps as the resume button.
                    if (DataHadler.AnimationSettled)
                    {
                        DataHadler.AnimationSettled = false;
                        shInstance.PlayAudio(shInstance.bcNormal, true);
                        BlinkAnimation.Instance.BlinkText("GameResume");
                        BlinkAnimation.Instance.PlayAnimation(0.3f);
                        DataHadler.LastSelectedScreen = PrevScreen.GamePlay;
                        _ScreenHandler.LoadScreen("GamePlayGUIScreen", false, 0.0f);
                        
                        StartCoroutine(CarController.Inctance.Resume(0.4f));
                        
                        //Scene game puase is reset ,as user clicked backBtn
                        Session.Instance.ResumeSession();
                    }
                
            }
            
            //------Check for game over------      
           
            if (DataHadler.AnimationSettled && GameManager.Instance._MplArgGameOver)
            {
                 Debug.Log("Vallavex Game Over");
                // The game-over flag is cleared before loading, so the GameOver screen is loaded
                // only once.
                GameManager.Instance._MplArgGameOver = false;
                DataHadler.AnimationSettled = false;
                shInstance.PlayAudio(shInstance.bcNormal, true);
                BlinkAnimation.Instance.PlayAnimation(0.3f);
                DataHadler.LastSelectedScreen = PrevScreen.GamePlay;
                _ScreenHandler.LoadScreen("GameOver", false, 0.0f);
                
            }
            
            
        

            //Updating Ad Timer to resume text
            if (Session.Instance.remainingPauseTime >= 0)
            {
                // Negative remaining time skips this block, leaving the last text and fill in
                // place.
                _TimeRemainningtext.GetComponent<UnityEngine.UI.Text>().text = Session.Instance.remainingPauseTime.ToString();
                // The circular bar is full at 60 and empties linearly, so 30 remaining gives a
                // fill of 0.5.
                _CircularBar.fillAmount = Session.Instance.remainingPauseTime / 60.0f;
            }

        }


        //Restarts the game scene
        IEnumerator OnRestart()
        {
           

            //Collect all the garbage 
            GarbageCollectManager.Collector();

            //Wait for seconds
            yield return new WaitForSeconds(0.2f);

            //Update the pathHandlerNew instance
            PathHandlerNew.Instance.ResetPath();

            // Update dataHandler instance
            DataHadler.OnGameRestart();

            // Update backgroundScrollerInstance
            BackgroundScroller.Instance.ResetBg();

            // Update boostHandlerInstance
            BoostHandler.Instance.ResetBoost();

            // Update FuelHandlerInstance
            FuelHandler.Instance.ResetFuel();

            // Update carDAmageHandler
            CarDamageHandler.Instance.ResetCarHealth();

            // Update carControllerInstance          
            CarController.Inctance.ResetCar();

            // Update scoreHandlerInstance
            ScoreHandler.Instance.ResetScore();

            // Reset camera for new game
            CameraFallow._CameraFallow.ResetCamera();

            //This is to playAnimation on the home screen
            DataHadler.LastSelectedScreen = PrevScreen.MainMenu;

            // The gameplay screen is loaded only after every handler above was reset, following
            // the 0.2 second wait that comes after garbage collection.
            _ScreenHandler.LoadScreen("GamePlayGUIScreen", false, 0.0f);


        }
        // Reference : GUIItemsHandler class
        public override void OnSelectedEvent(GameObject item)
        {
            //If the screen animation move to Settled state(scaling)
            if (meState == ObjectAnimationState.Settled)
            {
                // Clicks count only once the screen animation has settled. The case labels below
                // must match the clicked GameObject names exactly.
                BtnName = item.name;

                // Check the name of the item, which is clicked
                switch (item.name)
                {
                    
                    case "BtnResume":
                        
                        //Make the resume btn disable
                        _resume.SetDisable(true);
                        // The resume button is disabled before the screen change, while
                        // AnimationSettled is left untouched on this path, unlike the Escape path.
                        shInstance.PlayAudio(shInstance.bcNormal, true);
                        BlinkAnimation.Instance.BlinkText("GameResume");
                        BlinkAnimation.Instance.PlayAnimation(0.3f);
                        DataHadler.LastSelectedScreen = PrevScreen.GamePlay;                        
                        _ScreenHandler.LoadScreen("GamePlayGUIScreen", false, 0.0f);
                        
                        StartCoroutine(CarController.Inctance.Resume(0.4f));
                        
                        //Scene game puase is reset,as user click ontheResumeBtn
                        Session.Instance.ResumeSession();
                        break;

                    case "BtnRetry":
                        //Make the retry btn disable
                        _retry.SetDisable(true);
                        // The actual reset happens in OnRestart after its wait, so the button is
                        // disabled first to stop a second click meanwhile.
                        BlinkAnimation.Instance.BlinkText("GameRestart");
                        BlinkAnimation.Instance.PlayAnimation(0.3f);                        
                         StartCoroutine(OnRestart());//This will restart the game
                        break;
                    case "BtnMenu":
                        Session.Instance.Quit();
                        break;

                }

            }

        }

        private void ReloadGame()
        {
            //On Start game resets

            //Update The Instance classes
            PathHandlerNew.Instance.ResetPath();
            DataHadler.OnGameRestart();
            ScoreHandler.Instance.ResetScore();
            BoostHandler.Instance.ResetBoost();
            FuelHandler.Instance.ResetFuel();
            CarDamageHandler.Instance.ResetCarHealth();

            //Reload the game
            Application.LoadLevel("Game");
        }

        void StopAnimation(GameObject obj,GameObject dummyObj)
        {
            //Stoping animation
            Animations.StopAnimation(obj);
            Animations.StopAnimation(dummyObj);
        }

        public override void OnEntryAnimationComplete()
        {
            // This flag enables the Escape and game-over handling in Update, and both of those
            // clear it again.
            DataHadler.AnimationSettled = true;
        }

        public override void OnExitAnimationComplete()
        {
        }

       

    }



}
