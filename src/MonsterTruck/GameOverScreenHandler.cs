/*
 * Drives the game-over screen. Awake works out the run's results and stores them: stunt bonus,
 * total score, best score, best distance and the trophies already lit. Start then fills the three
 * mission rows and starts their scrolling text, spread over several frames. After that a chain of
 * animations plays, each step passing the next method to an Animations call as its completion
 * callback: first trophy flights for finished missions, then distance, score, flip and landing
 * counts, then the stunt and mission bonus popups, ending in BestScoreAnimation, which enables the
 * buttons. Two multipliers scale the chain's durations and drop to zero after a shop visit or any
 * tap.
 */
using System.Collections;
using UnityEngine;

namespace MonsterTruck
{
    public class GameOverScreenHandler : GUIItemsHandler
    {
        /// <summary>
        /// Multiplies score plus stunt bonus into the total; only this initializer assigns it in
        /// the class, so at 1 the total is simply score plus stunt bonus.
        /// </summary>
        int miScoreMultiplier = 1;
        public GameObject cashplayPopup;
        public TextMesh _coinAmount;
        public GameObject _retryBtn;
        public Mesh _enableTrophy;
        public Mesh _fullyUpgrade;
        public Mesh _disableTrophymesh;
        public NormalGUIButton _btnupgrade;
        public NormalGUIButton _btnshop;
        public NormalGUIButton _btntruckBuy;
        public NormalGUIButton[] _skipButton;
        public TextMesh[] _skipAmount;
        public GameObject _bar;
        public Mesh[] _barMeshes;
        public GameObject[] _disableTrophy;
        public GameObject[] _smallTruck;
        public Transform _trophy1;
        public Transform _trophy2;
        public Transform _trophy3;
        public Transform _coinEarnedText;
        public Transform _distanceTravelText;
        public Transform _containerMissions;
        public Transform _containerUpgrade;
        public Transform _bonusPopup;
        public Transform _BonusPopBg;
        public Transform _totalFlip;
        public Transform _totalPerfectLading;
        public GameObject _stuntPopUp;
        public GameObject _missionBonus;
        public GameObject _bestScoreSymbole;
        public TextMesh MissionText1;
        public TextMesh MissionText2;
        public TextMesh MissionText3;
        public TextMesh MissionTextDummy1;
        public TextMesh MissionTextDummy2;
        public TextMesh MissionTextDummy3;
        public TextMesh _scoreMultiplier,_scoreMultiplierPopUpText;
        public TextMesh _bestScoreNEW;
        public TextMesh _bestScoreCur;
        public TextMesh _distanceTravel;
        public TextMesh _coinCollected;
        public TextMesh _stuntBonusText;
        public TextMesh UpradeDisplay;
        public TextMesh _costText;
        public TextMesh _upgradeTypeText;
        public TextMesh _missionBonusText;
        public TextMesh[] _missionValue;
        public TextMesh[] CompleteMissionValue;

        int miScore = 0;
        int miMissionBonus = 0;
        int miStuntBonus = 0;
        int miTotaScore;
        int miEnableTrophyCount;
        int miBestScore = 0;
        int miMissionBestScore = 0;
        /// <summary>
        /// Spacing values passed to MarqueeHandler for every mission row: offset goes to
        /// TextMovement and mfgap to the dummy-text placement, so all three rows scroll the same
        /// way.
        /// </summary>
        float offset = 3.0f;
        float mfgap = 3.5f;
        Vector3 Dummy1Pos;
        Vector3 Dummy2Pos;
        Vector3 Dummy3Pos;
        /// <summary>
        /// Each row's resting position, read in Start after the text is set; it is restored one
        /// frame after a mission change so the new text scrolls from the same spot.
        /// </summary>
        Vector3 startPos1;
        Vector3 startPos2;
        Vector3 startPos3;
        Vector3 mVec3coinTextFinalPos,mVec3DisTravelFinalPos;
        /// <summary>
        /// Static, so the chosen submenu outlives this instance and is still seen by Start when the
        /// screen is loaded again.
        /// </summary>
        private static SubMenu selectedMenu;
        private bool playSound;
        /// <summary>
        /// Duration multipliers for the trophy flights and the text tallies: 1 plays them at normal
        /// speed, 0 turns every scaled duration and delay into zero.
        /// </summary>
        float mfTrophyAnimationTime = 1.0f, mfTextAnimationTime = 1.0f;
        SoundHandler shInstance;
        TickerSound tksInstance;
        public TextMesh _GameOverTextReason;
        string strBtnName;
        int mPrefectLadingCount;
        int mFlipCount;
        /// <summary>
        /// Set when the tally chain reaches BestScoreAnimation; OnEntryAnimationComplete reads it
        /// to decide whether to disable the buttons.
        /// </summary>
        bool mbTallyDone;
        /// <summary>
        /// Settles every result before anything is drawn. The later animations only display values
        /// that are already stored here.
        /// </summary>
        private void Awake()
        {
            GameOverManage();
            DataHadler.SendToGAScreen("GameOver");
            shInstance = SoundHandler.Instance;
            // Forces a collection while the screen is loading, before the animations start.
            System.GC.Collect();
            tksInstance = TickerSound.instance;
            GameManager.Instance.SoundControle(0.5f);
            _coinAmount.text = string.Empty + DataHadler.TotalCoinCollected;
            // Runs before any stored mission values are read below, so the trophy count and the
            // mission checks see this run's results.
            MissionHandler.CheckForMissionComplete();
            // Returning from the shop replays the screen with zeroed animation times and no tally
            // sounds. It also skips the game-over counter and the distance flag, so a shop visit
            // is not counted as another game over.
            if (DataHadler.LastSelectedScreen == PrevScreen.ShopScreen)
            {
                mfTrophyAnimationTime = 0.0f;
                mfTextAnimationTime = 0.0f;
                playSound = false;
            }
            else
            {
                DataHadler.GameOverCount++;
                // One-time flag: set to 1 the first time a run covers more than 750 distance, and
                // not reset here afterwards.
                if (PlayerPrefs.GetInt("Giftiz") == 0 && ScoreHandler.Instance.DistanceTravel > 750f)
                {
                    PlayerPrefs.SetInt("Giftiz", 1);
                }
                playSound = true;
                mfTrophyAnimationTime = 1.0f;
            }
            // miBestScore keeps the best score from before this run. The update below may raise
            // DataHadler.BestScore, and BestScoreAnimation compares the two to decide whether to
            // play the high-score sound.
            miMissionBestScore = DataHadler.BestScore;
            _bestScoreCur.text = string.Empty + DataHadler.BestScore;
            miBestScore = DataHadler.BestScore;
            miScore = ScoreHandler.Instance.Score;
            if (ScoreHandler.Instance.DistanceTravel > DataHadler.BestDistance)
            {
                DataHadler.BestDistance = ScoreHandler.Instance.DistanceTravel;
            }
            int miMultiFlip = 1;
            // Flip multiplier for the car on screen: the car's stunt multiplier minus twice its
            // enum index. For example, a stunt multiplier of 5 on car index 1 gives 3.
            miMultiFlip = InitialCarProperties.GetCurStuntMultiplier(InitialCarProperties.CarOnScreen) - 2 * (int)InitialCarProperties.CarOnScreen;
            // Each perfect landing pays 50, 60, 75, 90 or 100 according to its bucket, and each
            // flip pays the flip multiplier times 100. Example: two landings in bucket 0, one in
            // bucket 100 and three flips at multiplier 2 give 100 + 100 + 600 = 800, and a doubler
            // of 2 makes 1600.
            miStuntBonus = DataHadler._PerfectLadingCount0 * 50 + DataHadler._PerfectLadingCount20 * 60 + DataHadler._PerfectLadingCount50 * 75 + DataHadler._PerfectLadingCount80 * 90 + DataHadler._PerfectLadingCount100 * 100 + DataHadler.OneGameFlipCount * miMultiFlip * 100;
            miStuntBonus *= DataHadler.StuntBonusDoubler;
            _stuntBonusText.text = string.Empty + miStuntBonus;
            // Trophies lit in the current row of five are the completed missions minus the skipped
            // ones, modulo 5. Seven completed with none skipped lights 2; ten, or none at all,
            // lights 0, because a full row starts again empty.
            if ((Missions.MissionComplete - Missions.SkipedMission) % 5 != 0)
            {
                miEnableTrophyCount = (Missions.MissionComplete - Missions.SkipedMission) % 5;
            }
            else if ((Missions.MissionComplete - Missions.SkipedMission) != 0)
            {
                miEnableTrophyCount = 0;
            }
            else
            {
                miEnableTrophyCount = 0;
            }
            // Example: score 4000 and stunt bonus 1600 give a total of 5600 at multiplier 1. The
            // total is sent out here, before any animation plays.
            miTotaScore = (miScore + miStuntBonus) * miScoreMultiplier;
            JsonDataInputHandler.mInstance._TotalScore = miTotaScore;
            JsonDataInputHandler.mInstance.UpdateSdkPostScoreCall(miTotaScore, true);
            // Lights slots from the first up to that count; slots after it are left untouched
            // here.
            for (int i = 0; i < miEnableTrophyCount; i++)
            {
                _disableTrophy[i].GetComponent<MeshFilter>().mesh = _enableTrophy;
            }
            // A new best bumps both beat-best counters and is stored, while miBestScore still
            // holds the old value for the later comparison.
            if (DataHadler.BestScore < miTotaScore)
            {
                MissionData.BeatBestScore2++;
                MissionData.BeatBestScore3++;
                DataHadler.BestScore = miTotaScore;
            }
            // Runs after BestScore and BestDistance are updated, so any check that reads them sees
            // this run's values.
            MissionHandler.CheckForCurMission(Missions.ActiveMission1);
            MissionHandler.CheckForCurMission(Missions.ActiveMission2);
            MissionHandler.CheckForCurMission(Missions.ActiveMission3);
            DALVORIXInputHandler.mInstance.InitPowerUp(null, false);
        }
        // Use this for initialization
        IEnumerator Start()
        {
            // Awake raises GameOverCount on each visit that does not come from the shop. Reaching
            // 5 resets it here, so it cycles from 1 to 4 and back to 0.
            if (DataHadler.GameOverCount == 5)
            {
                DataHadler.GameOverCount = 0;
            }
            SetMissionsValue(1);
            SetMissionsValue(2);
            SetMissionsValue(3);
            yield return null;
            Init();
            DisableSkipButton(1);
            DisableSkipButton(2);
            DisableSkipButton(3);
            SetSkipAmountText(1);
            SetSkipAmountText(2);
            SetSkipAmountText(3);
            yield return null;
            UpdateMissionString(0);
            // Positions are read only after UpdateMissionString has set the text and before the
            // marquees start moving it.
            startPos1 = MissionText1.transform.localPosition;
            startPos2 = MissionText2.transform.localPosition;
            startPos3 = MissionText3.transform.localPosition;
            // Each dummy copy is placed relative to its row before TextMovement scrolls the pair.
            MarqueeHandler.SetDummuyMissionPosition(MissionTextDummy1.transform, MissionText1.transform, mfgap);
            MarqueeHandler.SetDummuyMissionPosition(MissionTextDummy2.transform, MissionText2.transform, mfgap);
            MarqueeHandler.SetDummuyMissionPosition(MissionTextDummy3.transform, MissionText3.transform, mfgap);
            StartCoroutine(MarqueeHandler.TextMovement(MissionText1.gameObject, MissionTextDummy1.gameObject, MissionTextDummy1.transform.localPosition, MissionText1.text, 22, offset));
            StartCoroutine(MarqueeHandler.TextMovement(MissionText2.gameObject, MissionTextDummy2.gameObject, MissionTextDummy2.transform.localPosition, MissionText2.text, 22, offset));
            StartCoroutine(MarqueeHandler.TextMovement(MissionText3.gameObject, MissionTextDummy3.gameObject, MissionTextDummy3.transform.localPosition, MissionText3.text, 22, offset));
            if (selectedMenu == SubMenu.Upgrade)
            {
                Vector3 moveOffset;
                moveOffset = Vector3.zero;
                if (!ScreenHandler._shoppingIsDone)
                {
                    moveOffset = new Vector3(0.0f, -0.4f * (Screen.height / 768.0f), 0.0f);
                }
                Vector3 finalPos = _containerUpgrade.position + moveOffset;
            }
            yield return null;
            // Starts the trophy and tally chain; the upgrade panel is refreshed right afterwards,
            // separately from the chain.
            TrophyAnimation();
            Upgrades.CheckForUpgradeAvailability(UpradeDisplay, _bar, _barMeshes, _upgradeTypeText, _costText, _smallTruck, _btntruckBuy.gameObject, _btnupgrade.gameObject, _btnshop.gameObject);
        }
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
            }
        }
        /// <summary>
        /// Shows the manual game-over reason text; the value that is logged is a different field.
        /// </summary>
        private void GameOverManage()
        {
            Debug.Log("GameManager.Instance._GameOverReason " + GameManager.Instance._GameOverReason);
            _GameOverTextReason.text = GameManager.Instance._GameOverReasonManual;
        }
        /// <summary>
        /// Copies the three stored mission strings into the rows. Rank 0 skips the number refresh;
        /// a rank from 1 to 3 also rewrites that row's progress numbers.
        /// </summary>
        private void UpdateMissionString(int rank)
        {

            MissionText1.text = DataHadler.strMission1;
            MissionText2.text = DataHadler.strMission2;
            MissionText3.text = DataHadler.strMission3;
            if (rank != 0)
                SetMissionsValue(rank);
        }
        /// <summary>
        /// Collects garbage, waits 0.2 seconds, then resets the path, background, boost, fuel, car
        /// health, car, score and camera. It sets the previous screen to MainMenu, so the next game
        /// over is counted as a new one, and then loads the gameplay GUI screen.
        /// </summary>
        IEnumerator OnRestart()
        {
            GarbageCollectManager.Collector();
            yield return new WaitForSeconds(0.2f);
            selectedMenu = SubMenu.Mission;
            PathHandlerNew.Instance.ResetPath();
            DataHadler.OnGameRestart();
            BackgroundScroller.Instance.ResetBg();
            BoostHandler.Instance.ResetBoost();
            FuelHandler.Instance.ResetFuel();
            CarDamageHandler.Instance.ResetCarHealth();
            CarController.Inctance.ResetCar();
            ScoreHandler.Instance.ResetScore();
            CameraFallow._CameraFallow.ResetCamera();
            DataHadler.LastSelectedScreen = PrevScreen.MainMenu;
            _ScreenHandler.LoadScreen("GamePlayGUIScreen");
        }
        /// <summary>
        /// Any tap, settled or not, first zeroes both animation times and mutes the tally sounds,
        /// so a tap during the tally makes the remaining steps run without duration. The button
        /// action itself runs only when meState is Settled.
        /// </summary>
        public override void OnSelectedEvent(GameObject item)
        {
            strBtnName = item.name;
            mfTrophyAnimationTime = 0.0f;
            mfTextAnimationTime = 0.0f;
            playSound = false;

            if (meState == ObjectAnimationState.Settled)
            {
                switch (item.name)
                {
                    // Menu starts two resets at once: the OnRestart coroutine, and the exit
                    // animation whose callback ReloadGame resets again and loads the Game level
                    // asynchronously.
                    case "BtnMenu":
                        DALVORIXInputHandler.mInstance.InitAgain();
                        DataHadler._TotalFuelSet = 0;
                        DisableAllBtn();
                        StartCoroutine(OnRestart());
                        BlinkAnimation.Instance.ExitAnimation(ReloadGame);
                        BoostHandler.Instance.BoostRemaining = 0;
                        CarController.Inctance.DeLoadPowerUp();
                        break;

                    // Retry reapplies the on-screen car's properties, then OnRestart resets
                    // everything and reloads the gameplay screen.
                    case "BtnRetry":
                        DisableAllBtn();
                        BlinkAnimation.Instance.BlinkText("GameRestart");
                         BlinkAnimation.Instance.PlayAnimation(0.3f);
                         CarController.Inctance.mScrCarPropInstance.SetCarProperty(InitialCarProperties.CarOnScreen);
                        StartCoroutine(OnRestart());
                        break;
                    // Marks GameOver as the previous screen before the skip, which may open the
                    // shop. Afterwards the button and price are refreshed for the mission now in
                    // that row.
                    case "BtnSkip1":
                        DataHadler.LastSelectedScreen = PrevScreen.GameOver;
                        OnSkipButtonClick(1, MissionText1.gameObject, MissionTextDummy1.gameObject, startPos1);
                        DisableSkipButton(1);
                        SetSkipAmountText(1);
                        break;
                    case "BtnSkip2":
                        DataHadler.LastSelectedScreen = PrevScreen.GameOver;
                        OnSkipButtonClick(2, MissionText2.gameObject, MissionTextDummy2.gameObject, startPos2);
                        DisableSkipButton(2);
                        SetSkipAmountText(2);
                        break;
                    case "BtnSkip3":
                        DataHadler.LastSelectedScreen = PrevScreen.GameOver;
                        OnSkipButtonClick(3, MissionText3.gameObject, MissionTextDummy3.gameObject, startPos3);
                        DisableSkipButton(3);
                        SetSkipAmountText(3);
                        break;
                    case "BtnUpgrade":
                        shInstance.PlayAudio(shInstance.bcNormal);
                        // Puts the text speed back to 1 after the zeroing at the top of this
                        // method.
                        mfTextAnimationTime = 1.0f;
                        OnUpgradeBtnClick();

                        break;
                    case "BtnMissions":
                        shInstance.PlayAudio(shInstance.bcNormal);
                        mfTextAnimationTime = 1.0f;
                        selectedMenu = SubMenu.Mission;
                        Upgrades.EnableBtn(_btnupgrade);
                        // Switches to missions and re-enables the upgrade button, then refreshes
                        // the upgrade panel.
                        Upgrades.CheckForUpgradeAvailability(UpradeDisplay, _bar, _barMeshes, _upgradeTypeText, _costText, _smallTruck, _btntruckBuy.gameObject, _btnupgrade.gameObject, _btnshop.gameObject);
                        break;
                    case "BtnUpgradeBar":
                        shInstance.PlayAudio(shInstance.bcNormal);
                        Upgrades.UpgradeProperties(_bar, _barMeshes, _costText, _btnupgrade, _fullyUpgrade, UpradeDisplay, _btnupgrade.gameObject, _btntruckBuy.gameObject, _btnshop.gameObject, _coinAmount);
                        break;
                    case "BtnShop":
                        shInstance.PlayAudio(shInstance.bcNormal);
                        DataHadler.LastSelectedScreen = PrevScreen.GameOver;
                        _ScreenHandler.LoadScreen("ShopScreen", true);
                        break;
                    case "BtnTruckBuy":
                        shInstance.PlayAudio(shInstance.bcNormal);
                        Upgrades.BuyTruck(UpradeDisplay, _btnupgrade.gameObject, _btntruckBuy.gameObject, _btnshop.gameObject, _coinAmount);
                        break;
                }
            }

        }
        /// <summary>
        /// Exit-animation callback: repeats part of OnRestart's resets and loads the Game scene
        /// asynchronously.
        /// </summary>
        void ReloadGame()
        {
             selectedMenu = SubMenu.Mission;
             PathHandlerNew.Instance.ResetPath();
             DataHadler.OnGameRestart();
             ScoreHandler.Instance.ResetScore();
             BoostHandler.Instance.ResetBoost();
             FuelHandler.Instance.ResetFuel();
             CarDamageHandler.Instance.ResetCarHealth();
             Application.LoadLevelAsync("Game");
        }
        private void OnUpgradeBtnClick()
        {
            selectedMenu = SubMenu.Upgrade;
        }
        /// <summary>
        /// Charges the price from SkipAmount. With enough coins it deducts the price, sets the old
        /// mission's status to 2, counts a skip, gives the row a new mission, rebuilds the texts,
        /// stops the marquee, restores the text position one frame later and restarts the scroll
        /// two frames later. Without enough coins it plays the insufficient-coins sound and opens
        /// the shop.
        /// </summary>
        private void OnSkipButtonClick(int rank, GameObject mission, GameObject dummyMission, Vector3 pos)
        {
            int amount = SkipAmount(rank);
            if (DataHadler.TotalCoinCollected >= amount)
            {
                shInstance.PlayAudio(shInstance.bcSuccessfulPurchase);
                DataHadler.TotalCoinCollected -= amount;
                Missions.SetMissionStatus(Missions.GetActiveMission(rank), 2);
                Missions.SkipedMission++;
                int highestActiveMission = Missions.MaxNumber();
                // The new mission is one past Missions.MaxNumber, so the row takes the next
                // mission after the highest one in use, not the old mission plus one.
                Missions.SetActiveMission(rank, (MissionsText)highestActiveMission + 1);
                SkipMission(rank, Missions.GetActiveMission(rank));
                StopAnimation(mission, dummyMission);
                UpdateMissionString(rank);
                StartCoroutine(ResetPosition(mission.transform, pos));
                StartCoroutine(StarTextMovement(rank));
                _coinAmount.text = string.Empty + DataHadler.TotalCoinCollected;
            }
            else
            {
                shInstance.PlayAudio(shInstance.bcInsufficientCoins);
                _ScreenHandler.LoadScreen("ShopScreen", true);
            }
        }
        /// <summary>
        /// The same row refresh as a skip, without charging coins or counting a skip; the trophy
        /// callbacks call it when a trophy lands.
        /// </summary>
        private void OnMissionComplete(int rank, GameObject mission, GameObject dummyMission, Vector3 pos)
        {
            ChangMission(rank, Missions.GetActiveMission(rank));
            StopAnimation(mission, dummyMission);
            UpdateMissionString(rank);
            StartCoroutine(ResetPosition(mission.transform, pos));
            StartCoroutine(StarTextMovement(rank));
        }
        /// <summary>
        /// Waits two frames so that ResetPosition, which waits one frame, has already put the text
        /// back before the marquee starts from it.
        /// </summary>
        IEnumerator StarTextMovement(int rank)
        {
            yield return null;
            yield return null;
            switch (rank)
            {
                case 1:
                    MarqueeHandler.SetDummuyMissionPosition(MissionTextDummy1.transform, MissionText1.transform, mfgap);
                    StartCoroutine(MarqueeHandler.TextMovement(MissionText1.gameObject, MissionTextDummy1.gameObject, MissionTextDummy1.transform.localPosition, MissionText1.text, 22, offset));
                    break;
                case 2:
                    MarqueeHandler.SetDummuyMissionPosition(MissionTextDummy2.transform, MissionText2.transform, mfgap);
                    StartCoroutine(MarqueeHandler.TextMovement(MissionText2.gameObject, MissionTextDummy2.gameObject, MissionTextDummy2.transform.localPosition, MissionText2.text, 22, offset));
                    break;
                case 3:
                    MarqueeHandler.SetDummuyMissionPosition(MissionTextDummy3.transform, MissionText3.transform, mfgap);
                    StartCoroutine(MarqueeHandler.TextMovement(MissionText3.gameObject, MissionTextDummy3.gameObject, MissionTextDummy3.transform.localPosition, MissionText3.text, 22, offset));
                    break;
            }

        }
        private void SkipMission(int rank, int pMission)
        {

            ChangMission(rank, pMission);
        }

        /// <summary>
        /// Rebuilds all three upper-cased mission strings and the ActiveMission fields from
        /// GetActiveMission, so a change in any row is picked up. It then sets this row's mission
        /// status to 1 and makes MissionComplete equal CompleteMission minus 3; for example, 8
        /// completed gives 5.
        /// </summary>
        private void ChangMission(int rank, int pMission)
        {
            DataHadler.strMission1 = Missions.MissionName[Missions.GetActiveMission(1)].ToUpper();
            DataHadler.strMission2 = Missions.MissionName[Missions.GetActiveMission(2)].ToUpper();
            DataHadler.strMission3 = Missions.MissionName[Missions.GetActiveMission(3)].ToUpper();
            Missions.ActiveMission1 = Missions.GetActiveMission(1);
            Missions.ActiveMission2 = Missions.GetActiveMission(2);
            Missions.ActiveMission3 = Missions.GetActiveMission(3);

            Missions.SetMissionStatus(Missions.GetActiveMission(rank), 1);
            Missions.MissionComplete = Missions.CompleteMission - 3;
        }
        /// <summary>
        /// i is the row number from 1 to 3 and indexes the arrays at i - 1. A mission total of 0
        /// blanks both texts; otherwise a total of 500 with 120 done shows 120 and /500.
        /// </summary>
        private void SetMissionsValue(int i)
        {

            int average = MissionData.MissionTotalValue(Missions.GetActiveMission(i));
            if (average != 0)
            {
                _missionValue[i - 1].text = "/" + average;
                CompleteMissionValue[i - 1].text = string.Empty + MissionData.MissionCompleteValue(Missions.GetActiveMission(i));
            }
            else
            {
                _missionValue[i - 1].text = string.Empty;
                CompleteMissionValue[i - 1].text = string.Empty;
            }
        }
        /// <summary>
        /// Stops the scroll on both the row text and its dummy copy, so neither keeps moving the
        /// old text.
        /// </summary>
        private void StopAnimation(GameObject obj, GameObject dummyObj)
        {
            Animations.StopAnimation(obj);
            Animations.StopAnimation(dummyObj);
        }
        /// <summary>
        /// Waits one frame before restoring the position.
        /// </summary>
        IEnumerator ResetPosition(Transform obj, Vector3 pos)
        {
            yield return null;
            obj.localPosition = pos;
        }
        /// <summary>
        /// Run score plus the bonus amount, times the multiplier.
        /// </summary>
        void ScoreCalculator()
        {
            miScore = (ScoreHandler.Instance.Score + DataHadler.BonusAmount) * miScoreMultiplier;
        }
        /// <summary>
        /// End of the tally chain. It enables the buttons, flags the tally as done and the
        /// animation as settled, and switches to the upgrade submenu. The high-score sound plays
        /// only if BestScore rose above the value saved in Awake.
        /// </summary>
        void BestScoreAnimation()
        {
            EnableAllBtn();
            mbTallyDone = true;
            DataHadler.AnimationSettled = true;
            if (selectedMenu != SubMenu.Upgrade)
            {
                OnUpgradeBtnClick();
            }
            if (DataHadler.BestScore > miBestScore)
            {
                shInstance.PlayAudio(shInstance.goHighScore, playSound);
            }
        }
        void StartTextAnimation()
        {
            DistanceTravelTextAnimation();
        }
        /// <summary>
        /// Acts only when the multiplier differs from the stored bonus count: it plays the
        /// completion sound, stores the multiplier, recomputes the total and raises BestScore if
        /// the new total beats it.
        /// </summary>
        void BonusPage(RTS.CallBack fun)
        {
            if (miScoreMultiplier != DataHadler.MisssionBonusCount)
            {
                shInstance.PlayAudio(shInstance.goMissionComplete, playSound);
                DataHadler.MisssionBonusCount = miScoreMultiplier;
                miTotaScore = (miScore + miStuntBonus) * miScoreMultiplier;
                JsonDataInputHandler.mInstance._TotalScore = miTotaScore;
                if (DataHadler.BestScore < miTotaScore)
                {
                    DataHadler.BestScore = miTotaScore;
                }
            }
        }
        /// <summary>
        /// Counts the score text up from 0 to the run score after a scaled 0.3 delay, then hands
        /// off to CoinCollectedTextAnimation.
        /// </summary>
        void BestScoreTextAnimation()
        {
            tksInstance.PlayTickerSound(miScore, playSound);
            Animations.IntValueUpdater(_bestScoreNEW.gameObject, 0, miScore, 1f * mfTextAnimationTime, 0.3f * mfTextAnimationTime, EaseEffect.linear, false, CoinCollectedTextAnimation);
        }
        /// <summary>
        /// Bounces the coin text in place, since start and end positions are the same, and then
        /// calls BonusTextAnimation. At the same time the flip total and the landing total count
        /// up; the landing total is the sum of all five buckets.
        /// </summary>
        void CoinCollectedTextAnimation()
        {
            tksInstance.StopSound();
            shInstance.PlayAudio(shInstance.goMissionBonus, playSound);
            Animations.Move(_coinEarnedText.gameObject, _coinEarnedText.localPosition, _coinEarnedText.localPosition, 0.5f * mfTextAnimationTime, 0.0f, true, EaseEffect.easeOutBounce, 0, false, false, BonusTextAnimation);
            Animations.IntValueUpdater(_totalFlip.gameObject, 0, DataHadler.TotalActualFlip, 1f * mfTextAnimationTime, 0.0f, EaseEffect.linear, false);
            mPrefectLadingCount = DataHadler._PerfectLadingCount0 + DataHadler._PerfectLadingCount20 + DataHadler._PerfectLadingCount50 + DataHadler._PerfectLadingCount80 + DataHadler._PerfectLadingCount100;
            Animations.IntValueUpdater(_totalPerfectLading.gameObject, 0, mPrefectLadingCount , 1f * mfTextAnimationTime, 0.0f, EaseEffect.linear, false);
        }
        /// <summary>
        /// With zero coins the counter still runs, for a tenth of the time, so the chain reaches
        /// DistanceTravelTextAnimation either way.
        /// </summary>
        void CoinCollectedAnimation()
        {
            if (DataHadler.OneGameCoinCollected > 0)
            {
                tksInstance.PlayTickerSound(DataHadler.OneGameCoinCollected, playSound);
                Animations.IntValueUpdater(_coinCollected.gameObject, 0, DataHadler.OneGameCoinCollected, 1f * mfTextAnimationTime, 0.0f, EaseEffect.linear, false, DistanceTravelTextAnimation);
            }
            else
            {
                Animations.IntValueUpdater(_coinCollected.gameObject, 0, DataHadler.OneGameCoinCollected, 0.1f * mfTextAnimationTime, 0.0f, EaseEffect.linear, false, DistanceTravelTextAnimation);
            }
        }
        void FlipAndPerfectLadingTextAnimation()
        {
            tksInstance.StopSound();
            shInstance.PlayAudio(shInstance.goMissionBonus, playSound);
        }
        void FlipAndPerfectLadingTravelAnimation()
        {
            tksInstance.PlayTickerSound((int)ScoreHandler.Instance.DistanceTravel, playSound);
        }
        /// <summary>
        /// First tally step after the trophies: bounces the distance label in place, then
        /// DistanceTravelAnimation counts the distance, cut to an int, and passes on to the score
        /// count.
        /// </summary>
        void DistanceTravelTextAnimation()
        {
            tksInstance.StopSound();
            shInstance.PlayAudio(shInstance.goMissionBonus, playSound);
            Animations.Move(_distanceTravelText.gameObject, _distanceTravelText.localPosition, _distanceTravelText.localPosition, 0.5f * mfTextAnimationTime, 0.0f, true, EaseEffect.easeOutBounce, 0, false, false, DistanceTravelAnimation);
        }
        void DistanceTravelAnimation()
        {
            tksInstance.PlayTickerSound((int)ScoreHandler.Instance.DistanceTravel, playSound);
            Animations.IntValueUpdater(_distanceTravel.gameObject, 0, (int)ScoreHandler.Instance.DistanceTravel, 1f * mfTextAnimationTime, 0.0f, EaseEffect.linear, false, BestScoreTextAnimation);
        }

        /// <summary>
        /// Swings the stunt popup in from -120 to 15 degrees and posts the score at the same time;
        /// NumberAnimation1 then adds the stunt bonus.
        /// </summary>
        void BonusTextAnimation()
        {
            tksInstance.StopSound();
            shInstance.PlayAudio(shInstance.goRotateText, playSound);
            Animations.Rotate(_stuntPopUp, new Vector3(0.0f, 0.0f, -120f), new Vector3(0.0f, 0.0f, 15.0f), 0.4f * mfTextAnimationTime, 0.0f, EaseEffect.easeOutBack, 0, false, false, NumberAnimation1);
            JsonDataInputHandler.mInstance.PostScore();
        }
        /// <summary>
        /// Continues the score text from miScore to miScore plus the stunt bonus, for example from
        /// 4000 to 5600.
        /// </summary>
        void NumberAnimation1()
        {
            tksInstance.PlayTickerSound(miScore, playSound);
            Animations.IntValueUpdater(_bestScoreNEW.gameObject, miScore, miStuntBonus + miScore, 0.4f * mfTextAnimationTime, 0.0f, EaseEffect.linear, false, StuntAnimation);
        }
        /// <summary>
        /// Turns the stunt popup further, from 15 to 120 degrees, then the mission bonus popup
        /// swings in.
        /// </summary>
        void StuntAnimation()
        {
            tksInstance.StopSound();
            shInstance.PlayAudio(shInstance.goRotateText, playSound);
            Animations.Rotate(_stuntPopUp, new Vector3(0.0f, 0.0f, 15.0f), new Vector3(0.0f, 0.0f, 120.0f), 0.4f * mfTextAnimationTime, 0.0f, EaseEffect.easeOutBack, 0, false, false, MissionBonusAnimation);
        }
        void MissionBonusAnimation()
        {
            shInstance.PlayAudio(shInstance.goRotateText, playSound);
            Animations.Rotate(_missionBonus, new Vector3(0.0f, 0.0f, -120f), new Vector3(0.0f, 0.0f, 15.0f), 0.4f * mfTextAnimationTime, 0.0f, EaseEffect.easeOutBack, 0, false, false, BestScoreIncreseAnimation);
        }
        /// <summary>
        /// Last count, from score plus stunt bonus up to miTotaScore, which BonusPage may have
        /// raised; then BestScoreAnimation runs.
        /// </summary>
        void BestScoreIncreseAnimation()
        {
            Animations.IntValueUpdater(_bestScoreNEW.gameObject, miStuntBonus+miScore, miTotaScore, 0.4f*mfTextAnimationTime, 0.0f, EaseEffect.linear, false, BestScoreAnimation);
        }

        /// <summary>
        /// A mission counts as finished when PlayerPrefs holds "Done" under "Mission" plus its id,
        /// for example Mission7. Row 1 is checked first; otherwise rows 2 and 3 are tried in turn.
        /// </summary>
        void TrophyAnimation()
        {
            if (PlayerPrefs.GetString("Mission" + Missions.ActiveMission1) == "Done")
            {
                TrophyAnimationForMission1();
            }
            else
            {
                CheckForSecondTwoMissionComplete();
            }
        }

        /// <summary>
        /// Puts the next mission into row 1 before the flight, so that ChangMission in the callback
        /// shows it. Target slot: 6 completed with none skipped gives 2; 2 completed gives -2 % 5 =
        /// -2, which Abs turns into 2. The trophy grows by 0.8, springs to that slot 0.5 lower on
        /// z, and the callback moves it back.
        /// </summary>
        void TrophyAnimationForMission1()
        {
            
            Vector3 pos = _trophy1.position;
            int highestActiveMission = Missions.MaxNumber();
            Missions.SetActiveMission(1, (MissionsText)highestActiveMission + 1);

            Vector3 finalPos = _disableTrophy[Mathf.Abs((Missions.CompleteMission - Missions.SkipedMission - 4) % 5)].transform.position - new Vector3(0, 0, 0.5f);
            Animations.Scale(_trophy1.gameObject, _trophy1.localScale, _trophy1.localScale + new Vector3(0.8f, 0.8f, 0f), 0.55f * mfTrophyAnimationTime, 0.9f * mfTrophyAnimationTime, EaseEffect.easeOutQuad, 0, false, true);
            Animations.Move(_trophy1.gameObject, pos, finalPos, 1f * mfTrophyAnimationTime, 1f * mfTrophyAnimationTime, false, EaseEffect.spring, 0, false, false,
                delegate() { ResetTropphy1(pos, finalPos); });
        }

        void TrophyAnimationForMission2()
        {
            
            Vector3 pos = _trophy2.position;

            int highestActiveMission = Missions.MaxNumber();
            Missions.SetActiveMission(2, (MissionsText)highestActiveMission + 1);

            Vector3 finalPos = _disableTrophy[Mathf.Abs((Missions.CompleteMission - Missions.SkipedMission - 4) % 5)].transform.position - new Vector3(0, 0, 0.5f);
            Animations.Scale(_trophy2.gameObject, _trophy2.localScale, _trophy2.localScale + new Vector3(0.8f, 0.8f, 0f), 0.55f * mfTrophyAnimationTime, 0.9f * mfTrophyAnimationTime, EaseEffect.easeOutQuad, 0, false, true);
            Animations.Move(_trophy2.gameObject, pos, finalPos, 1f * mfTrophyAnimationTime, 1f * mfTrophyAnimationTime, false, EaseEffect.spring, 0, false, false,
                delegate() { ResetTropphy2(pos, finalPos); });
        }

        /// <summary>
        /// Works like row 1, but this move uses a fixed 1-second duration and delay instead of
        /// mfTrophyAnimationTime.
        /// </summary>
        void TrophyAnimationForMission3()
        {
            
            Vector3 pos = _trophy3.position;

            int highestActiveMission = Missions.MaxNumber();
            Missions.SetActiveMission(3, (MissionsText)highestActiveMission + 1);

            Vector3 finalPos = _disableTrophy[Mathf.Abs((Missions.CompleteMission - Missions.SkipedMission - 4) % 5)].transform.position - new Vector3(0, 0, 0.5f);
            Animations.Scale(_trophy3.gameObject, _trophy3.localScale, _trophy3.localScale + new Vector3(0.8f, 0.8f, 0f), 0.55f * mfTrophyAnimationTime, 0.9f * mfTrophyAnimationTime, EaseEffect.easeOutQuad, 0, false, true);
            Animations.Move(_trophy3.gameObject, pos, finalPos, 1.0f, 1.0f, false, EaseEffect.spring, 0, false, false,
                delegate() { ResetTropphy3(pos, finalPos); });
        }

        /// <summary>
        /// Runs when trophy 1 lands. The completion sound plays even when the tally sounds are
        /// muted. Example: with 8 completed and none skipped, slot 4 is lit, then (8 - 3) % 5 = 0
        /// marks the row as full. All five slots are then cleared and BonusPage runs; otherwise
        /// rows 2 and 3 are checked.
        /// </summary>
        void ResetTropphy1(Vector3 pos, Vector3 finalPos)
        {
            shInstance.PlayAudio(shInstance.goMissionComplete, true);
            int trophyIndex = Mathf.Abs((Missions.CompleteMission - Missions.SkipedMission - 4) % 5);
            Vector3 trophyPos = _disableTrophy[trophyIndex].transform.position;
            // Zero trophy time, set by a shop return or any tap, skips the particles.
            if (mfTrophyAnimationTime != 0.0f)
            {
                ParticleManager._Instance.GenerateTrophy(trophyPos);
            }
            // Lights the same slot the trophy flew to, computed the same way.
            _disableTrophy[trophyIndex].GetComponent<MeshFilter>().mesh = _enableTrophy;
            OnMissionComplete(1, MissionText1.gameObject, MissionTextDummy1.gameObject, startPos1);
            _trophy1.position = pos;
            if ((Missions.CompleteMission - Missions.SkipedMission - 3) % 5 == 0 && (Missions.MissionComplete != 0))
            {
                for (int i = 0; i < 5; i++)
                {
                    _disableTrophy[i].GetComponent<MeshFilter>().mesh = _disableTrophymesh;
                }
                BonusPage(CheckForSecondTwoMissionComplete);
            }
            else if (PlayerPrefs.GetString("Mission" + Missions.ActiveMission2) == "Done")
            {
                TrophyAnimationForMission2();
            }
            else if (PlayerPrefs.GetString("Mission" + Missions.ActiveMission3) == "Done")
            {
                TrophyAnimationForMission3();
            }
            else
            {
                StartTextAnimation();
            }

        }
        /// <summary>
        /// Continues the trophy chain after row 1 by checking rows 2 and then 3, and falls through
        /// to the text tally.
        /// </summary>
        void CheckForSecondTwoMissionComplete()
        { 
             if (PlayerPrefs.GetString("Mission" + Missions.ActiveMission2) == "Done")
             {
                 TrophyAnimationForMission2();
             }
             else if (PlayerPrefs.GetString("Mission" + Missions.ActiveMission3) == "Done")
             {
                 TrophyAnimationForMission3();
             }
             else
             {
                 StartTextAnimation();
             }
        }
        /// <summary>
        /// Continues after row 2 by checking only row 3, and otherwise starts the text tally.
        /// </summary>
        void CheckForLastMissionComplete()
        {
            if (PlayerPrefs.GetString("Mission" + Missions.ActiveMission3) == "Done")
            {
                TrophyAnimationForMission3();
            }
            else
            {
                StartTextAnimation();
            }
        }
  
        /// <summary>
        /// The row 2 landing works like row 1. A full row clears the slots and runs BonusPage;
        /// otherwise only row 3 is still checked.
        /// </summary>
        void ResetTropphy2(Vector3 pos, Vector3 finalPos)
        {
            shInstance.PlayAudio(shInstance.goMissionComplete, true);
            int trophyIndex = Mathf.Abs((Missions.CompleteMission - Missions.SkipedMission - 4) % 5);
            Vector3 trophyPos = _disableTrophy[trophyIndex].transform.position;
            if (mfTrophyAnimationTime != 0.0f)
            {
                ParticleManager._Instance.GenerateTrophy(trophyPos);
            }
            _disableTrophy[trophyIndex].GetComponent<MeshFilter>().mesh = _enableTrophy;
            OnMissionComplete(2, MissionText2.gameObject, MissionTextDummy2.gameObject, startPos2);
            _trophy2.position = pos;
            if ((Missions.CompleteMission - Missions.SkipedMission - 3) % 5 == 0 && (Missions.MissionComplete != 0))
            {
                for (int i = 0; i < 5; i++)
                {
                    _disableTrophy[i].GetComponent<MeshFilter>().mesh = _disableTrophymesh;
                }
                BonusPage(CheckForLastMissionComplete);
            }
            else if (PlayerPrefs.GetString("Mission" + Missions.ActiveMission3) == "Done")
            {
                 TrophyAnimationForMission3();
            }
            else
            {
                StartTextAnimation();
            }
        }
        /// <summary>
        /// Last row: a full row clears the slots and runs BonusPage; otherwise the text tally
        /// starts directly.
        /// </summary>
        void ResetTropphy3(Vector3 pos, Vector3 finalPos)
        {
            shInstance.PlayAudio(shInstance.goMissionComplete, true);
            int trophyIndex = Mathf.Abs((Missions.CompleteMission - Missions.SkipedMission - 4) % 5);
            Vector3 trophyPos = _disableTrophy[trophyIndex].transform.position;
            if (mfTrophyAnimationTime != 0.0f)
            {
                ParticleManager._Instance.GenerateTrophy(trophyPos);
            }
            _disableTrophy[trophyIndex].GetComponent<MeshFilter>().mesh = _enableTrophy;
            OnMissionComplete(3, MissionText3.gameObject, MissionTextDummy3.gameObject, startPos3);
            _trophy3.position = pos;
            if ((Missions.CompleteMission - Missions.SkipedMission - 3) % 5 == 0 && (Missions.MissionComplete != 0))
            {
                for (int i = 0; i < 5; i++)
                {
                    _disableTrophy[i].GetComponent<MeshFilter>().mesh = _disableTrophymesh;
                }
                BonusPage(StartTextAnimation);
            }
            else
            {
                StartTextAnimation();
            }
        }
        public override void OnEntryAnimationComplete()
        {
            // The buttons wait for the tally, unless it ended first (after the shop it takes no time).
            if (!mbTallyDone) DisableAllBtn();

        }

        public override void OnExitAnimationComplete()
        {
        }
        /// <summary>
        /// Missions above 61 have no skip price, so their button is disabled and its collider is
        /// turned off, so the button no longer takes taps.
        /// </summary>
        private void DisableSkipButton(int rank)
        {
            if (Missions.GetActiveMission(rank) > 61)
            {
                _skipButton[rank - 1].SetDisable(true);
                _skipButton[rank-1].gameObject.GetComponent<Collider>().enabled = false;
            }
        }
        /// <summary>
        /// Price tiers by mission id: up to 20 costs 2500, 21 to 39 costs 3500, 40 to 61 costs
        /// 5000, and above 61 shows nothing. The same tiers appear in SkipAmount.
        /// </summary>
        private void SetSkipAmountText(int rank)
        {
            if (Missions.GetActiveMission(rank) <= 20)
            {
                _skipAmount[rank - 1].text = "2500 Coins";
            }
            else if (Missions.GetActiveMission(rank) >= 21 && Missions.GetActiveMission(rank) < 40)
            {
                _skipAmount[rank - 1].text = "3500 Coins";
            }
            else if (Missions.GetActiveMission(rank) >= 40 && Missions.GetActiveMission(rank) <= 61)
            {
                _skipAmount[rank - 1].text = "5000 Coins";
            }
            else
            {
                _skipAmount[rank - 1].text = string.Empty;
            }
        }
        /// <summary>
        /// Returns 0 above 61. Each call logs one event, and OnSkipButtonClick calls it before
        /// checking coins, so attempts without enough coins are logged too.
        /// </summary>
        private int SkipAmount(int rank)
        {
            int amount = 0;
            if (Missions.GetActiveMission(rank) <= 20)
            {
                amount = 2500;
                DataHadler.SendToGA("Skip Missions", "1 to 20", "GameOver", string.Empty + amount);
            }
            else if (Missions.GetActiveMission(rank) >= 21 && Missions.GetActiveMission(rank) < 40)
            {
                amount = 3500;
                DataHadler.SendToGA("Skip Missions", "21 to 40", "GameOver", string.Empty + amount);

            }
            else if (Missions.GetActiveMission(rank) >= 40 && Missions.GetActiveMission(rank) <= 61)
            {
                amount = 5000;
                DataHadler.SendToGA("Skip Missions", "41 to Onwords", "GameOver", string.Empty + amount);
            }
            return amount;
        }
    }
}
