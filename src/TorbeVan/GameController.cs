/*
 * Runs a turn-based throwing game. Each turn, SetBall places the ball, the runner starts and a
 * timer runs. The turn ends in HitStumps, which scores the hit and starts the next turn after a
 * delay through StumpsHitImpact, or in TimerEnd when Update sees the runner's time run out. One
 * static instance is reached through Instance, and fields such as gameScore, gameLives,
 * arcadeTurnCount and consecutiveHitStumps carry state between turns until ResetGame clears them.
 * LaunchGame must set MAX_LIVES before StartGame, because ResetGame refills lives from it.
 */
using TorbeVan.MyUtils;
using TorbeVan.Valvarix;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using static CanvasUIController;
using static CricketBall.Utils;
using Random = UnityEngine.Random;

namespace TorbeVan
{
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Lives each arcade game starts with. LaunchGame sets it and ResetGame copies it into
        /// gameLives.
        /// </summary>
        public int MAX_LIVES;

        public GlobalData globalData;
        public BallPositionData ballPositionData;
        public PlayerInputData playerInputData;
      
        public CameraController cameraController;
        public BallController ball;
        
        public Stumps stumps;
        public Stumps stumpsStatic;
        
        public Transform middleStump;
        public Runner runner;
        public Batsman batsman;
        
        public Transform ballFire;
        
        [HideInInspector]
        public float timeStart;

        [HideInInspector]
        public float timeTrialTime;
        
        public GameObject stumpHitEffect;

        public GameMode mode;
        
        [HideInInspector]
        public int gameScore = 0;


        /// <summary>
        /// True while a turn's timeout is being measured. StartTimer sets it; StopTimer, TimerEnd
        /// and Pause clear it, so a turn cannot time out twice or while paused.
        /// </summary>
        bool isTimerOn = false;
        /// <summary>
        /// Timer state saved by Pause and restored by UnPause, so pausing between turns does not
        /// turn the timer on.
        /// </summary>
        bool isTimerOnBeforePause = false;
        
        /// <summary>
        /// Count of balls placed in the current game. SetBall raises it before choosing the ball
        /// position, so it selects the difficulty tier, and Target mode compares it with its ball
        /// allowance.
        /// </summary>
        int arcadeTurnCount = 0;
        int gameLives = 0;

        /// <summary>
        /// Seconds spent paused during the current turn. Update adds it to the runner's time limit,
        /// so the deadline moves later by the paused time; StartTimer sets it back to zero each
        /// turn.
        /// </summary>
        public float pauseTime = 0;

        public float totalGamePauseTime = 0;
        
        [HideInInspector]
        public bool isPause = false;
        float pauseStart;
        /// <summary>
        /// Streak of consecutive bail or middle-stump hits. A plain stump hit or a timeout resets
        /// it to zero. It drives the score multiplier, the fire-ball modes and the streak effects.
        /// </summary>
        int consecutiveHitStumps;

        [HideInInspector]
        public bool isRevived = false;
        int totalGameOvers = 0;

        [HideInInspector]
        public bool isShownTutorial = false;
        
        [HideInInspector]
        public bool isBallInAirAfterThrowButDidNotHitStumpsYet;

        [HideInInspector]
        public bool isMissedStumps;

        public ScorePopup scorePopup;

        public Light directionalLight;

        [HideInInspector]
        public float directionalLightDefaultIntensity;

        public Animation stadiumPublic_1;
        public Animation stadiumPublic_2;

        public AudioController audioController;


        [HideInInspector]
        public bool isSuperFireModeActive;
        /// <summary>
        /// Straight-line distance from the ball's start to the middle stump, set by SetBall each
        /// turn.
        /// </summary>
        [HideInInspector]
        public float throw_distance;
        [HideInInspector]
        float throw_angle;

        public Material skyboxMaterial;

        /// <summary>
        /// Number of games started in this run. StartGameWithParam raises it and changeSkyboxColor
        /// reads it.
        /// </summary>
        int currentSessions_GamePlayCount;

        /// <summary>
        /// Guards currentGameSessionBegins so the session start time is stamped once per game;
        /// EndMode clears it.
        /// </summary>
        bool isCurrentSessionActuallyStarted;

        bool isCurrentGameSessionRunning;
        
        static GameController _instance;

        /// <summary>
        /// Set in Awake. A second GameController destroys its own GameObject, so this keeps the
        /// first one.
        /// </summary>
        public static GameController Instance
        {
            get
            {
                return _instance;
            }
        }

        //used
        public void LaunchGame(int lives = 3)
        {
            // MAX_LIVES must be set first, because ResetGame, run later through
            // StartGameWithParam, refills gameLives from it.
            MAX_LIVES = lives;

            // The mode id is written to PlayerPrefs and read back, so Start and later SetGameMode
            // calls with the saved id also pick Arcade (id 0).
            PlayerPrefs.SetInt("GameModeId", (int)GameMode.Arcade);
            PlayerPrefs.Save();

            Instance.SetGameMode(PlayerPrefs.GetInt("GameModeId"));

            CanvasUIController.Instance.SetNewState(CanvasUIController.CanvasState.Playing);
            
            // Pre-game countdown. While it runs, Update does not check turn timeouts.
            BeforeGameStartTimer.Instance.show();
            
            gameLives = MAX_LIVES;
            // Reports the starting lives as both the old and the new value.
            Session.Instance.UpdateField("Lives", MAX_LIVES, MAX_LIVES);
        }
        

        //used
        public int GetGameLives()
        {
            return gameLives;
        }

        #region MONOBEHAVIOR METHODS

        void Awake()
        {
            // Fixed physics settings: gravity of 10 downward and physics steps of 0.02 s (50 per
            // second). A frame can advance game time by at most a third of a second, so a long
            // stall does not run a large catch-up.
            Physics.gravity = new Vector3(0f, -10f, 0f);

            Time.fixedDeltaTime = 0.02f;
            Time.maximumDeltaTime = 0.3333333f;

            // Singleton rule: the first instance keeps _instance, and any later copy destroys its
            // GameObject.
            if (_instance != null && _instance != this)
            {
                Destroy(this.gameObject);
            }
            else
            {
                _instance = this;
            }

            // Skips the OnGUI layout pass for this behaviour.
            useGUILayout = false;
        }
        
        /// <summary>
        /// Radius thresholds compared with the ball's start radius from SetBall: above 9 a hit
        /// earns +1 (infield), above 17 it earns +2 (outfield).
        /// </summary>
        [SerializeField]
        private int infieldRadius = 9;

        [SerializeField]
        private int outFieldRadius = 17;

        /// <summary>
        /// Handler for DALVORIXController's GameEndBy_DALVORIX_Event, subscribed in Start.
        /// </summary>
        private void gameEndBy_DALVORIX(String message, Session.DALVORIXGameEndReason reasonEnumValue)
        {
            Debug.Log("gameEndBy_DALVORIX");
            // The work is queued on UnityMainThreadDispatcher, so EndMode and the scene and UI
            // calls it makes run on Unity's main thread. The game over is then submitted with the
            // reason EndMode stored.
            UnityMainThreadDispatcher.Instance.Enqueue(() =>
            {
                Instance.EndMode(message, reasonEnumValue);
                Instance.DALVORIXCallsOnGameOver(true);
            }
                );
        }

        /// <summary>
        /// Levenshtein edit distance: the fewest single-character insertions, deletions or
        /// substitutions that turn s into t. A null or empty side returns the other string's
        /// length, and two empty strings give 0.
        /// </summary>
        public static int Compute(string s, string t)
        {
            if (String.IsNullOrEmpty(s))
            {
                if (String.IsNullOrEmpty(t))
                {
                    return 0;
                }
                return t.Length;
            }

            if (String.IsNullOrEmpty(t))
            {
                return s.Length;
            }

            int n = s.Length;
            int m = t.Length;
            // d[i, j] holds the distance between the first i characters of s and the first j
            // characters of t. Row 0 and column 0 are filled with 0..n and 0..m, the cost of
            // building each prefix from empty.
            int[,] d = new int[n + 1, m + 1];

            for (int i = 0; i <= n; d[i, 0] = i++) ;

            for (int j = 1; j <= m; d[0, j] = j++) ;

            for (int i = 1; i <= n; i++)
            {
                for (int j = 1; j <= m; j++)
                {
                    // Each cell takes the cheapest of a deletion, an insertion, or a match or
                    // substitution. For "cat" and "cut" only the middle letter differs, so d[3, 3]
                    // is 1.
                    int cost = (t[j - 1] == s[i - 1]) ? 0 : 1;

                    int min1 = d[i - 1, j] + 1;
                    int min2 = d[i, j - 1] + 1;
                    int min3 = d[i - 1, j - 1] + cost;

                    d[i, j] = Mathf.Min(Mathf.Min(min1, min2), min3);
                }
            }

            return d[n, m];
        }

        void Start()
        {
            // The skybox tint transition runs alongside start-up; StartGameWithParam stops and
            // restarts it each game.
            StartCoroutine("changeSkyboxColor");

            Application.targetFrameRate = 60;

            // Baseline intensity kept so Update can pulse the light around it in fire mode and
            // restore it afterwards.
            directionalLightDefaultIntensity = directionalLight.intensity;


            // Marks item 0 of each shop category as owned on every start.
            PlayerPrefs.SetInt("ShopWicket0", 1);
            PlayerPrefs.SetInt("ShopBall0", 1);

            InitPrefabs();

            runner.ChangeShirtColor();
            SetGameMode(PlayerPrefs.GetInt("GameModeId"));

            setPublicAnimationState(true);



            // From here, a game end raised by DALVORIXController goes through gameEndBy_DALVORIX.
            DALVORIXController.Instance.GameEndBy_DALVORIX_Event += gameEndBy_DALVORIX;
        }

        #endregion

        public void InitPrefabs() {
            MakeBall();
            MakeStumps();
        }

        public void MakeBall() {
        }

        /// <summary>
        /// The stumps stay kinematic until BallThrown hands them to physics.
        /// </summary>
        public void MakeStumps() {
            stumps.SetKinematic(true);
        }

        void Update()
        {

            if (isPause)
            {
                // The remaining pause allowance, in seconds, is shown as minutes:seconds. Seconds
                // are not zero-padded, so 125 appears as 2:5.
                int remainingPausetime = DALVORIXController.Instance.GetRemainingPauseTime();

                
                int reminingSecondPart = remainingPausetime % 60;
                int reminingFirstPart = (remainingPausetime - reminingSecondPart) / 60;

                
                string Pausetime = reminingFirstPart + ":" + reminingSecondPart;
                
                CanvasUIController.Instance.pauseMenu.setPauseTime(Pausetime);
            }



            // Turn timeout: while no pre-game countdown runs, TimerEnd fires once elapsed time
            // passes the runner's limit plus this turn's paused seconds. Example: with a timer of
            // 6 and 2 s paused, TimerEnd fires 8 s after StartTimer.
            if (!BeforeGameStartTimer.Instance.isTimerRunning)
            {
                if (isTimerOn && Time.time - timeStart > runner.timer + pauseTime)
                {
                    TimerEnd();
                }
            }


            // Escape pauses only from Playing when pause allowance is left, and resumes from
            // Pause. In any other state it does nothing.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (CanvasUIController.Instance.canvasState != CanvasState.StartMenu)
                {
                    if (CanvasUIController.Instance.canvasState == CanvasState.Playing && DALVORIXController.Instance.GetRemainingPauseTime() > 0)
                    {
                        CanvasUIController.Instance.SetNewState(CanvasState.Pause);
                        Pause();
                    }
                    else if (CanvasUIController.Instance.canvasState == CanvasState.Pause)
                    {
                        CanvasUIController.Instance.SetNewState(CanvasState.Playing);
                        UnPause();
                    }
                }
            }

            

            // While the fire ball is shown, the light pulses. In super fire it swings from 1.2
            // times the base intensity up to 0.8 above that, three times faster; in normal fire it
            // swings from the base up to 0.5 above it. Otherwise the base intensity is restored
            // every frame.
            if (ballFire.gameObject.activeSelf)
            {
                if (isSuperFireModeActive)
                {
                    directionalLight.intensity = directionalLightDefaultIntensity * 1.2f + Mathf.PingPong(Time.time * 3, 0.8f); 
                }
                else
                {
                    directionalLight.intensity = directionalLightDefaultIntensity + Mathf.PingPong(Time.time, 0.5f);
                }
            }
            else
            {
                directionalLight.intensity = directionalLightDefaultIntensity;
            }
        }

        public void SetGameMode(int gameModeId)
        {
            switch(gameModeId)
            {
                case 0:
                    mode = GameMode.Arcade;
                    break;
                case 1:
                    mode = GameMode.TimeTrial;
                    break;
                case 2:
                    mode = GameMode.Target;
                    break;
                case 3:
                    mode = GameMode.Practice;
                    break;
                // Unknown ids are written back to PlayerPrefs as 0 and resolved again, so they
                // become Arcade.
                default:
                    PlayerPrefs.SetInt("GameModeId",0);
                    SetGameMode(0);
                    break;
            }
        }

        //used
        private IEnumerator changeSkyboxColor()
        {
            // The tint moves toward a colour picked at random from this list over about four
            // seconds.
            int changeFrequency = 3;
            string[] colorsHTML = new string[] {
                "82959C80",
                "263236FF",
                "8D5241FF",
                "18ACB2FF",
                "4B2808FF",
                "4DB4C9FF"
            };



            int selectedColorsHTMLIndex = UnityEngine.Random.Range(0, colorsHTML.Length);
            
            // For the first three games index 0 is used. After that, games whose count is not a
            // multiple of changeFrequency call StopCoroutine on this routine by name.
            if (currentSessions_GamePlayCount < changeFrequency)
            {
                selectedColorsHTMLIndex = 0;
            }
            else if (( currentSessions_GamePlayCount % changeFrequency ) != 0)
            {
                StopCoroutine("changeSkyboxColor");
            }

            Color selectedColor = Color.blue;
            ColorUtility.TryParseHtmlString("#"+colorsHTML[selectedColorsHTMLIndex], out selectedColor);

            float time = 0f;
            float transitionTime = 4f;
            // Each frame lerps from the current tint, not the starting one, by a factor of time
            // over 4 s. The change is therefore front-loaded, and the frame that passes 4 s sets
            // the exact target, since Lerp clamps the factor to 1.
            while (time <= transitionTime)
            {
                time += Time.deltaTime;
                skyboxMaterial.SetColor("_Tint",
                    Color.Lerp(skyboxMaterial.GetColor("_Tint"), selectedColor, time / transitionTime)
                    );
                yield return null;
            }

            yield return null;
        }


        public void StartGame()
        {
            // Game setup runs first. The session start is stamped afterwards, and only once until
            // EndMode clears the flag.
            StartGameWithParam(false);

            currentGameSessionBegins();
        }

        //used
        public void StartGameWithParam(bool isCalledFromGameover = false)
        {

            // Runs before ResetGame, so the effect reflects the streak left over from the previous
            // game.
            setConsecutiveStumpHitEffect();

            currentSessions_GamePlayCount++;

            CinematicCamera.Instance.deactivate();

            // Stopping before starting keeps a single tint transition running.
            StopCoroutine("changeSkyboxColor");
            StartCoroutine("changeSkyboxColor");

            runner.ChangeShirtColor();

            // Clears score, lives, turn count, streak, pause and fire state; the UI is then
            // refreshed with the cleared values.
            ResetGame();

            UpdateGameScore(gameScore);
            UpdateGameLives(gameLives);
          
            ball.gameObject.SetActive(true);

            
            setPublicAnimationState(true);


            if (isPause)
            {
                isPause = false;
            }


            stumps.Reset(false, 0);

            // The tutorial shows only while the PlayerPrefs game count is 0. The count is raised a
            // few lines later, after this check.
            if (playerPrefs_getGamePlayedCount() < 1)
            {
                CanvasUIController.Instance.ShowTutorial();
                isShownTutorial = true;
            }

            StartCoroutine("StartGameRoutine");


            playerPrefs_incrementGamePlayedCount();
            
            ball.setTextureDefault();

            // The progress bar matches the streak, which ResetGame has set to 0.
            PowerShot_progressBar.Instance.displayFor(consecutiveHitStumps);
        }
        
        //used
        public void setPublicAnimationState(bool state)
        {                
            // True cross-fades both crowd animations into Public_Jump; false stops them.
            if(state)
            {
                stadiumPublic_1.CrossFade("Public_Jump");
                stadiumPublic_2.CrossFade("Public_Jump");
            }
            else
            {
                stadiumPublic_1.Stop();
                stadiumPublic_2.Stop();
            }
        }

        IEnumerator StartGameRoutine()
        {
            // Each mode shows the runner and plays its first turn. The routine does all of this in
            // its first step and then yields once.
            switch (mode)
            {
                case GameMode.Arcade:
                    UpdateGameLives(gameLives);
                    StartArcadeMode();
                    break;
               
                case GameMode.Practice:
                    StartPracticeMode();
                    break;
                case GameMode.TimeTrial:
                    // When paused, a running TimeTrialCoroutine is stopped before StartTimeMode
                    // starts a fresh countdown.
                    if (isPause)
                    {
                        StopCoroutine("TimeTrialCoroutine");

                    }
                    StartTimeMode();
                    break;
                case GameMode.Target:
                    stumps.ResetTarget();
                    StartTargetMode();
                    break;
                default:
                    Debug.LogError("Game Mode Not Found or Specified");
                    break;
            }
            yield return null;
        }

        public void SwitchGameMode(GameMode mode)
        {
            // Sets the mode directly; nothing is saved to PlayerPrefs.
            this.mode = mode;
        }

        //used
        void setConsecutiveStumpHitEffect()
        {            
            // Streak 0 hides the effect; 1, or 3 and above, shows it without its first child; 2
            // shows it with its first child.
            if (consecutiveHitStumps == 0)
            {
                consecutiveStumpHitParticleEffect.gameObject.SetActive(false); 
            }
            else if (consecutiveHitStumps == 1)
            {
                consecutiveStumpHitParticleEffect.gameObject.SetActive(true);
                consecutiveStumpHitParticleEffect.GetChild(0).gameObject.SetActive(false);
            }
            else if (consecutiveHitStumps == 2)
            {
                consecutiveStumpHitParticleEffect.gameObject.SetActive(true);
                consecutiveStumpHitParticleEffect.GetChild(0).gameObject.SetActive(true);
            }
            else if (consecutiveHitStumps >= 3)
            {
                consecutiveStumpHitParticleEffect.gameObject.SetActive(true);
                consecutiveStumpHitParticleEffect.GetChild(0).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Radius picked by SetBall for the current ball. HitStumps compares it with infieldRadius
        /// and outFieldRadius.
        /// </summary>
        private float currentShotBallDistanceFromStump;
    

        public void HitStumps(string stumpPart)
        {
          
            isBallInAirAfterThrowButDidNotHitStumpsYet = false;
            cameraController.StartCamShake();

            stumps.makeBalesFly();

            stumps.SetBlink(true);

            audioController.PlayStumpsHit();
            audioController.PlayOutComm();

            runner.Runout();

            // Stopping the timer keeps TimerEnd from also ending this turn as a timeout.
            StopTimer();

            int hitScore = 0;
            int hitTextIndex = 0;
            int initialGameScore = gameScore;

            Color scorePopupColor = Color.white;

            // Base points: 5 for a bail, 3 for the middle stump, 1 for any other stump; bail and
            // middle-stump hits also count as perfect shots. Any other stumpPart scores 0.
            if (stumpPart == "Bail")
            {
                DALVORIXController.Instance.sessionResultData.PerfectShots += 1;

                hitScore = 5;
                hitTextIndex = 0;
                scorePopupColor = TorbeVan.MyUtils.Utils.getColorInFloat(0, 255, 0);
            }
            else if (stumpPart == "MiddleStump")
            {
                DALVORIXController.Instance.sessionResultData.PerfectShots += 1;

                hitScore = 3; hitTextIndex = 1;
                scorePopupColor = TorbeVan.MyUtils.Utils.getColorInFloat(0, 255, 0);

                stumps.SetBlinkOnHittingMiddleStump(true);

            }
            else if (stumpPart == "Stump")
            {
                hitScore = 1;
                // Rounding a value between 2 and 3 selects hit text 2 or 3.
                hitTextIndex = Mathf.RoundToInt(Random.Range(2f, 3f));
            }

            DALVORIXController.Instance.sessionResultData.TotalShots += 1;

            setConsecutiveStumpHitEffect();
            
            // The multiplier uses the streak before this hit is counted: 1 below hitsToFireBall, 2
            // at or above it, 3 while super fire is active.
            int gameScoreToAdd = 1;
            if (consecutiveHitStumps >= globalData.hitsToFireBall)
            {
                if (isSuperFireModeActive)
                {
                    gameScoreToAdd = 3;
                    CubePhysicsBurstEffect.Instance.playEffect(true);
                }
                else
                {
                    gameScoreToAdd = 2;
                    CubePhysicsBurstEffect.Instance.playEffect(false);
                }
            }

            // Only bail and middle-stump hits extend the streak; a plain stump hit resets it.
            if (stumpPart == "MiddleStump" || stumpPart == "Bail")
            {
                consecutiveHitStumps++;
            }
            else
            {
                consecutiveHitStumps = 0;
            }


            PowerShot_progressBar.Instance.displayFor(consecutiveHitStumps);

            // Example: a middle-stump hit at multiplier 2 gives 6, which the popup shows. If the
            // ball started at radius 12 (above 9, not above 17), the infield bonus makes 7 added
            // to gameScore.
            int totalGameScoreWillAdd = hitScore * gameScoreToAdd;

            
            string scorePop_text = string.Empty;
            if (totalGameScoreWillAdd > 0)
            {
                scorePop_text = "" + totalGameScoreWillAdd;
            }

            scorePopup.Show(scorePop_text, scorePopupColor,false);

            if (currentShotBallDistanceFromStump > outFieldRadius)
            {
                totalGameScoreWillAdd = totalGameScoreWillAdd + 2;
                
                CanvasUIController.Instance.playMenu.playLeftSideNotification("Outfield +2", Color.magenta);

                DALVORIXController.Instance.sessionResultData.TotalOutfieldHits += 1;
            }
            else if (currentShotBallDistanceFromStump > infieldRadius)
            {
                totalGameScoreWillAdd = totalGameScoreWillAdd + 1;

                CanvasUIController.Instance.playMenu.playLeftSideNotification("Infield +1", Color.green);

                DALVORIXController.Instance.sessionResultData.TotalInfieldHits += 1;
            }

            gameScore += totalGameScoreWillAdd;
            


            // Reaching exactly the fire or super-fire threshold replaces the hit text and plays
            // the activation sound; the mode itself switches in StumpsHitImpact.
            if (consecutiveHitStumps == globalData.hitsToFireBall)
            {
                hitTextIndex = 4; 
                audioController.PlayFireModeOnAudioFx(audioController.audioclip_fireModeActivated);
            }
            else if (consecutiveHitStumps == globalData.hitsToSuperFireBall)
            {
                hitTextIndex = 6; 
                audioController.PlayFireModeOnAudioFx(audioController.audioclip_superFireModeActivated);
            }

            
            CanvasUIController.Instance.ShowHitText(hitTextIndex);
            if (hitTextIndex == 5)
            {
            }
            else
            {
                audioController.PlayTextPop();
            }

            // Old and new scores go to DALVORIXController before the UI shows the new score.
            DALVORIXController.Instance.UpdateScore(initialGameScore, gameScore);

            UpdateGameScore(gameScore);


            stumpHitEffect.SetActive(true);

            // The next turn starts from StumpsHitImpact after the impact effect; ResetGame stops
            // this routine by name.
            StartCoroutine("StumpsHitImpact");
        }

        IEnumerator StumpsHitImpact()
        {
            yield return new WaitForSeconds(0.8f);
            stumpHitEffect.SetActive(false);

            // Waits out a pause so the next turn does not start while paused.
            while (isPause)
            {
                yield return null;
            }

            // At or above the fire threshold the fire ball shows. Exactly at the super threshold,
            // super fire turns on with the 3x texture; exactly at the fire threshold, the 2x
            // texture is set; other streaks keep their current texture. Below the threshold, fire
            // mode is cleared.
            if (consecutiveHitStumps >= globalData.hitsToFireBall)
            {
                setState_fireMode(true);
                ballFire.GetComponent<AudioSource>().Play();

                if (consecutiveHitStumps == globalData.hitsToSuperFireBall)
                {
                    isSuperFireModeActive = true;
                    DALVORIXController.Instance.sessionResultData.Total3xStreaks += 1;
                    ball.setTextureFor3x();
                }
                else if(consecutiveHitStumps == globalData.hitsToFireBall)
                {
                    DALVORIXController.Instance.sessionResultData.Total2xStreaks += 1;
                    ball.setTextureFor2x();
                }
            }
            else
            {
                setState_fireMode(false);
                ball.setTextureDefault();
            }

            // Next turn per mode. Arcade resets the stumps with the turn count. TimeTrial
            // continues only while time remains, adding the reward time. Target continues until
            // its ball allowance is used, then zeroes the count.
            switch (mode)
            {
                case GameMode.Arcade:
                    stumps.Reset(true, arcadeTurnCount);
                    PlayArcadeTurn();
                    break;
                
                case GameMode.Practice:
                    stumps.Reset(true, 0);
                    PlayPracticeTurn();
                    break;
                case GameMode.TimeTrial:
                    stumps.Reset(true, 0);


                    if(timeTrialTime > 0)
                    {
                        timeTrialTime += globalData.timeTrialRewardTime;
                        PlayTimeModeTurn();
                    }
                    
                    break;
                case GameMode.Target:
                    if (arcadeTurnCount < globalData.targetModeTotalBallsAlloted)
                    {
                        stumps.ResetTarget();
                        PlayTargetTurn();
                    }
                    else
                    {
                        arcadeTurnCount = 0;
                    }
                    break;
                default:
                    Debug.LogError("Game Mode Not Found or Specified");
                    break;
            }
        }


        public void DALVORIXCallsOnGameOver(bool shouldSubmit = true)
        {
            // Stamps the end time and final score. The submitted reason is gameEndReasonEnumValue,
            // so EndMode must run first, as both callers do.
            DALVORIXController.Instance.sessionResultData.EndTime = DALVORIXController.Instance.getCurrentTimeStampInSeconds();
            DALVORIXController.Instance.sessionResultData.Score = gameScore;

            if (shouldSubmit)
            {
                DALVORIXController.Instance.SubmitScore(gameEndReasonEnumValue);
                CanvasUIController.Instance.gameOverMenu.displayStats();
            }
            // Unregistering happens whether or not the score was submitted.
            DALVORIXController.Instance.Unregister_GameEnd();


        }

        public void TimerEnd()
        {
            // This guard ends each turn once; HitStumps and Pause clear isTimerOn first.
            if (!isTimerOn) return;

            StopTimer();
            runner.StopRunning();

            // A timeout breaks the streak and ends fire mode.
            consecutiveHitStumps = 0;
            
            PowerShot_progressBar.Instance.displayFor(consecutiveHitStumps);

            setState_fireMode(false);

            // A miss has already had its commentary and vignette in playerMissedTheStumps, and
            // neither plays during the tutorial.
            if (!isMissedStumps)
            {
                if (!isShownTutorial)
                {
                    audioController.PlayCreaseComm();
                }
                
                if (!isShownTutorial)
                {
                    CanvasUIController.Instance.playMenu.playRedVignette();                    
                }
            }


            switch (mode)
            {
                case GameMode.Arcade:

                    // No life is lost during the tutorial. The change is reported with old and new
                    // values.
                    int initialGameLives = gameLives;
                    if (!isShownTutorial)
                    {
                        gameLives--;
                    }

                    Session.Instance.UpdateField("Lives", initialGameLives, gameLives);

                    string lifeText = "Life Lost";
                    // Example: 2 lives left shows "2 Lives Left" and 1 shows "1 Life Left"; at 0
                    // no lives text appears.
                    if (gameLives > 0)
                    {
                        switch (gameLives)
                        {
                            case 1: lifeText = "1 Life Left"; break;
                            default: lifeText = gameLives + " Lives Left"; break;
                        }


                        HitTextScript.Instance.ShowLivesRemainingText(7,lifeText); //index 7
                    }


                    if (!isMissedStumps && !isShownTutorial)
                    {
                      
                        Instance.scorePopup.Show("TOO SLOW", Color.red,false);
                        
                    }



                    // With lives left, the next arcade turn starts. Otherwise the game ends as
                    // OUT_OF_LIVES and is submitted.
                    if (gameLives > 0)
                    {
                        UpdateGameLives(gameLives);
                        PlayArcadeTurn();
                    }
                    else
                    {
                        EndMode(" All lives lost.", Session.DALVORIXGameEndReason.OUT_OF_LIVES);

                        DALVORIXCallsOnGameOver();

                    }
                    break;
                
                case GameMode.Practice:
                    PlayPracticeTurn();
                    break;
                case GameMode.TimeTrial:

                    // TimeTrial starts another turn only while countdown time remains.
                    if (timeTrialTime > 0)
                    {
                        PlayTimeModeTurn();
                    }

                    break;
                case GameMode.Target:
                    if(arcadeTurnCount < globalData.targetModeTotalBallsAlloted)
                    {
                        PlayTargetTurn();
                    }
                    else
                    {
                        arcadeTurnCount = 0;
                    }
                    break;
                default:
                    Debug.LogError("Game Mode Not Found or Specified");
                    break;
            }
        }


        public void playerMissedTheStumps()
        {
            // TimerEnd reads this flag to skip the slow-play feedback; SetBall clears it each
            // turn.
            isMissedStumps = true;

            audioController.PlayMissComm();

            scorePopup.Show("MISS", Color.red, false);

            CanvasUIController.Instance.playMenu.playRedVignette();
        }
        
        //used
        void currentGameSessionBegins()
        {
            // Called from StartGame and from the first throw. The flag makes it record the start
            // time once until EndMode clears it.
            if (isCurrentSessionActuallyStarted)
            {
                return;
            }

            isCurrentSessionActuallyStarted = true;
            isCurrentGameSessionRunning = true;

            DALVORIXController.Instance.sessionResultData.StartTime = DALVORIXController.Instance.getCurrentTimeStampInSeconds();
        }

        public void BallThrown()
        {
            if (!isCurrentSessionActuallyStarted)
            {
                currentGameSessionBegins();
            }

            // Hides the wind display once the ball is thrown.
            CanvasUIController.Instance.SetWindSpeed(false, 0);

            isBallInAirAfterThrowButDidNotHitStumpsYet = true;

     
            // A throw while the game-over screen shows restarts play: it unpauses if needed,
            // returns to Playing and zeroes the score.
            if (CanvasUIController.Instance.canvasState == CanvasState.Gameover)
            {
                if (isPause)
                {
                    UnPause();
                }
                CanvasUIController.Instance.SetNewState(CanvasState.Playing);

                gameScore = 0;
                UpdateGameScore(gameScore);
            }


            // The first throw dismisses the tutorial panel.
            if (isShownTutorial)
            {
                CanvasUIController.Instance.playMenu.TutorialPanelClick();
                isShownTutorial = false;
            }

            audioController.PlayBallThrow(ballFire.gameObject.activeSelf);
            // Stumps become physical only now, so they stay still until a ball is in flight.
            stumps.SetKinematic(false);
            stumps.SetTrailRenderer(true);
            cameraController.setRandomCameraStyle();

        }

        private void SetProps(bool isRunnerActive)
        {
            // Only the runner's visibility depends on this switch.
            runner.gameObject.SetActive(isRunnerActive);

        }

        private void SetBall()
        {
            // Per-turn flags are cleared before the new ball is placed.
            isBallInAirAfterThrowButDidNotHitStumpsYet = false;
            isMissedStumps = false;
            Vector3 pos = Vector3.zero;

           
            // During the tutorial the count restarts, so the ball always gets the easy first
            // placement.
            if (isShownTutorial)
            {
                arcadeTurnCount = 0;
            }

            arcadeTurnCount++;

            float radius = Random.Range(ballPositionData.randomMinRadius, ballPositionData.randomMaxRadius);
            float height = Random.Range(0.7f, 1.3f);
            float angle = Random.Range(0f, 360f);

            // Difficulty tiers by turn: turn 1 uses radius 5–7 and turn 2 radius 9–12, both at
            // angle 180. Turns 3–4 use radius 5–12, turns 5–19 radius 10–20 with height 1–1.3, and
            // turn 20 on radius 15–25.
            if (arcadeTurnCount == 1)
            {
                radius = Random.Range(5f, 7f);
                height = 1;
                angle = 180;
            }
            else if (arcadeTurnCount == 2)
            {
                radius = Random.Range(9f, 12f);
                height = 1;
                angle = 180;
            }
            else if (arcadeTurnCount >= 20)
            {
                radius = Random.Range(15f, 25f);
                height = Random.Range(0.7f, 1.3f);
                angle = Random.Range(0f, 360f);
            }
            else if (arcadeTurnCount >= 5)
            {
                radius = Random.Range(10f, 20f);
                height = Random.Range(1f, 1.3f);
                angle = Random.Range(0f, 360f);
            }
            else
            {
                radius = Random.Range(5f, 12f);
                height = 1;
                angle = Random.Range(270f, 90f);
            }

            // Holding a streak of 2 from turn 15 on switches the radius to the range in
            // ballPositionData.
            if (consecutiveHitStumps == 2 && arcadeTurnCount >= 15)
            {
                radius = Random.Range(ballPositionData.randomMinRadius, ballPositionData.randomMaxRadius);
            }

            // From turn 3 the angle is redrawn. A whole-degree offset of 0–89 gives either 135–224
            // or -44–45 degrees, which leaves out 46–134 and 225–315.
            if (arcadeTurnCount >= 3)
            {
                int spaceAngle = 45;
                int showHalfAngle = UnityEngine.Random.Range(0, 180 - (2 * spaceAngle));
                angle = (UnityEngine.Random.Range(0, 2) == 0) ? 90 + spaceAngle + showHalfAngle : 90 - spaceAngle - showHalfAngle;
            }

            currentShotBallDistanceFromStump = radius;

            // Angle 0 points along +Z and 90 along +X. Radius and angle are taken about the world
            // origin, and height is the Y value.
            pos = new Vector3(radius * Mathf.Sin(angle * Mathf.Deg2Rad), height, radius * Mathf.Cos(angle * Mathf.Deg2Rad));

            ball.SetNewPos(pos);

            cameraController.RefreshPosition_style1();

            // Wind: turns 4–10 have a 1-in-2 chance of strength 1–2; after turn 10 there is a
            // 3-in-5 chance of strength 1–3; each gets a random sign. Earlier turns have no wind.
            int signDir = Random.Range(0, 2) == 0 ? 1 : -1;
            int wind;

            if (arcadeTurnCount > 10)
            {
                if (Random.Range(0, 5) <= 2)
                {
                    wind = Random.Range(1, 4) * signDir;
                    SetWindSpeed(wind);
                }
            }
            else if (arcadeTurnCount > 3)
            {
                if (Random.Range(0, 2) == 0)
                {
                    wind = Random.Range(1, 3) * signDir;
                    SetWindSpeed(wind);
                }
            }

            float distance = Vector3.Distance(pos, middleStump.position);

            cameraController.SetCamFollow(true);
            throw_distance = distance;
            // Horizontal angle between -Z and the direction from the ball to the middle stump,
            // with Y flattened to 0.
            throw_angle = Vector3.Angle(-Vector3.forward, TorbeVan.MyUtils.Utils.ChangeY(middleStump.position - pos, 0f));
        }


        private void SetWindSpeed(int speed)
        {
            // Sets the wind on the ball and shows its value in the UI.
            ball.GetComponent<BallController>().SetWindSpeed(speed);
            CanvasUIController.Instance.SetWindSpeed(true, speed);
        }

        private void StartArcadeMode()
        {
           
            SetProps(true);
            PlayArcadeTurn();
        }

        private void PlayArcadeTurn()
        {
            // The runner is reset with the count before SetBall raises it, so the first turn
            // passes 0. The ball is placed before the runner starts, and the timer starts last.
            runner.Reset(arcadeTurnCount);
            
           
            batsman.Reset();

            SetBall();
            runner.StartRunning();

            StartTimer();
        }

        private void StartTimeMode()
        {
           
            SetProps(true);

            // The countdown starts before the first turn.
            StartCoroutine("TimeTrialCoroutine");

            PlayTimeModeTurn();
        }

        private void PlayTimeModeTurn()
        {
            // TimeTrial turns always reset the runner with 0, whatever the turn count.
            runner.Reset(0);

            SetBall();
            runner.StartRunning();

            StartTimer();
        }

        private void StartPracticeMode()
        {
          
            SetProps(true);
            PlayPracticeTurn();
        }

        private void PlayPracticeTurn()
        {
            // Practice turns likewise reset the runner with 0.
            runner.Reset(0);

            
            SetBall();
            runner.StartRunning();

            StartTimer();
        }

        private void EndPracticeMode()
        {
            // Sets the turn count back so the next game starts at the first tier.
            arcadeTurnCount = 0;
        }


        private void StartTargetMode()
        {
           
            SetProps(true);
            PlayTargetTurn();
        }

        private void PlayTargetTurn()
        {
            runner.Reset(0);

            SetBall();

            // The UI shows the count after SetBall raised it, so the first Target ball shows 1.
            CanvasUIController.Instance.SetTargetTurn(arcadeTurnCount);

            runner.StartRunning();

            StartTimer();
        }


        /// <summary>
        /// Reason text and value stored by EndMode; DALVORIXCallsOnGameOver submits
        /// gameEndReasonEnumValue.
        /// </summary>
        [HideInInspector]
        public string gameEndReason;
        [HideInInspector]
        public Session.DALVORIXGameEndReason gameEndReasonEnumValue;


        public void EndMode(string reason, Session.DALVORIXGameEndReason reasonEnumValue, bool shouldShowGameover = true)
        {

            gameEndReason = reason;
            gameEndReasonEnumValue = reasonEnumValue;


            // Clearing both flags lets the next StartGame or throw stamp a new start time.
            isCurrentGameSessionRunning = false;
            isCurrentSessionActuallyStarted = false;

            StopTimer();

            cameraController.SetCamFollow(false);
            // The ball is placed once more, which also raises arcadeTurnCount, and is then hidden.
            SetBall();
            ball.gameObject.SetActive(false);
            
            setState_fireMode(false);
            setPublicAnimationState(false);
            runner.Reset(0);


            // The final score is added to the stored TotalCoins, one coin per point.
            PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + gameScore);
            PlayerPrefs.Save();
            GameEndScoreCheck(gameScore);

            if (shouldShowGameover)
            {
                // Switches to game over only when that state is not already shown.
                if (CanvasUIController.Instance.canvasState != CanvasState.Gameover)
                {
                    CanvasUIController.Instance.SetNewState(CanvasState.Gameover);
                }
            }

           

            totalGameOvers++;
        }

        private void setState_fireMode(bool activate)
        {
            // Turning off also clears super fire and restores the default ball texture; turning on
            // only shows the fire object.
            ballFire.gameObject.SetActive(activate);

            if (!activate)
            {
                isSuperFireModeActive = false;
                ball.setTextureDefault();
            }
        }

        private void ResetGame()
        {
            // Stops a pending impact routine so a late one cannot start a turn in the new game.
            StopCoroutine("StumpsHitImpact");

            arcadeTurnCount = 0;
            gameScore = 0;
            gameLives = MAX_LIVES;


            pauseTime = 0;
            totalGamePauseTime = 0;

            consecutiveHitStumps = 0;

            isPause = false;
            isRevived = false;

            setState_fireMode(false);
        }

        private void StartTimer()
        {


            // Each turn measures from now, with its paused seconds starting at 0.
            timeStart = Time.time;
            pauseTime = 0;

            isTimerOn = true;
        }

        private void StopTimer()
        {
            isTimerOn = false;
        }

        private IEnumerator TimeTrialCoroutine()
        {
            // Counts down one unit per second from globalData.timeTrialTime, checking each frame
            // while paused. HitStumps adds reward time to the same field.
            timeTrialTime = globalData.timeTrialTime;
            
            while (timeTrialTime > 0)
            {
                if (isPause)
                {
                    yield return null;
                }
                else
                {
                    yield return new WaitForSeconds(1f);
                    timeTrialTime--;
                }
            }
        }

        private void UpdateGameScore(int score)
        {
          
            // The UI receives the gameScore field.
            CanvasUIController.Instance.SetGameScore(gameScore);
        }

        
        private void UpdateGameLives(int lives)
        {
          
            CanvasUIController.Instance.SetGameLives(lives);
        }

        private void GameEndScoreCheck(int score)
        {
        }

        public void PauseOnRestart()
        {
            // Unlike Pause, this skips the allowance check, leaves the DALVORIX session and the
            // ball as they are, and does not save the timer state.
            runner.StopRunning();

            isTimerOn = false;

            isPause = true;
            pauseStart = Time.time;
        }

        public void Pause()
        {
            // Does nothing when no pause allowance remains.
            if (DALVORIXController.Instance.GetRemainingPauseTime() <= 0)
            {
                return;
            }

            print("Pause");


            DALVORIXController.Instance.PauseSession();
            ball.gameObject.SetActive(false);
            runner.StopRunning();

            // Saves the timer state so UnPause restores it.
            isTimerOnBeforePause = isTimerOn;
            isTimerOn = false;

            isPause = true;
            pauseStart = Time.time;
        }

        public void UnPause()
        {
            print("UnPause");

            DALVORIXController.Instance.ResumeSession();


            ball.gameObject.SetActive(true);
            runner.ContinueRunning();

            // Paused seconds are added to this turn's pauseTime, so pausing 3 s moves the timeout
            // 3 s later.
            pauseTime += Time.time - pauseStart;
            totalGamePauseTime += pauseTime;

            isTimerOn = isTimerOnBeforePause;

            isPause = false;
        }

        private void Revive()
        {
            // Shows the revive screen and records that a revive was offered.
            isRevived = true;

            CanvasUIController.Instance.SetNewState(CanvasState.Revive);
        }

        public void ReviveLife()
        {
            // Continues the arcade game with one life, keeping the score and turn count.
            gameLives = 1;
            UpdateGameLives(gameLives);

            setConsecutiveStumpHitEffect();

            PlayArcadeTurn();

            UnityEngine.Debug.Log("devuser =======PlayArcadeTurn");
        }

        //used
        public void showMenuScreenCalled()
        {
        }

        public int getUnPurchasedBallID()
        {
            // Returns -1.
            return -1;
        }

        public int getUnPurchasedWicketsID()
        {
            // Returns -1.
            return -1;
        }

        //used
        public int playerPrefs_getGamePlayedCount()
        {
            // Games-played count kept in PlayerPrefs; StartGameWithParam raises it once per game
            // after the tutorial check.
            return PlayerPrefs.GetInt("NoOfTimesGamePlayed");
        }

        //used
        public void playerPrefs_incrementGamePlayedCount()
        {
            PlayerPrefs.SetInt("NoOfTimesGamePlayed", playerPrefs_getGamePlayedCount()+1);
        }

        [SerializeField]
        private Transform consecutiveStumpHitParticleEffect;

        void OnApplicationFocus(bool hasFocus)
        {
            // Losing focus pauses through the play menu unless the game is already paused.
            if (!hasFocus)
            {
                if (isPause == false)
                {
                    CanvasUIController.Instance.playMenu.Pause();
                }
            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // Same rule when the application is paused.
            if (pauseStatus)
            {
                if (isPause == false)
                {
                    CanvasUIController.Instance.playMenu.Pause();
                }
            }
        }
    }
}
