// The bubble shooter's scenes, as its Unity scene files would hold them: scene 0 the start (Play,
// Tutorial, the match length field), the timed GamePlay, the TutorialScene and the EndScene that
// shows the stored result. The board and ball physics are not in src: the balls are blank objects.
using UnityEngine;
using UnityEngine.UI;

namespace Player.Games
{
    public class Shooter : GameSetup
    {
        public override string Name => "shooter";
        public override string FirstScene => "StartSceen";

        public override void Register()
        {
            Host.RegisterScene("StartSceen", 0, BuildStart);
            Host.RegisterScene("GamePlay", 1, BuildGame);
            Host.RegisterScene("TutorialScene", 2, BuildTutorial);
            Host.RegisterScene("EndScene", 3, () =>
            {
                Common();
                new GameObject("EndManagar").AddComponent<EndManagar>().displayResult = Text("Result", null);
            });
        }

        static void BuildStart()
        {
            Common();
            var start = new GameObject("StartManager").AddComponent<StartManager>();
            start.StartButtonGameObj = Child(null, "Play");
            start.StartButtonGameObj.AddComponent<Button>().onClick.AddListener(start.LoadGameScene);
            start.sessionTimeInputField = Child(null, "SessionTime").AddComponent<InputField>();
            Button("Tutorial", null).onClick.AddListener(start.LoadToturialScene);
        }

        static void BuildGame()
        {
            Common();
            new GameObject("LevelManager").AddComponent<LevelManager>();
            new GameObject("SessionManager").AddComponent<SessionManager>();
            new GameObject("PowerUpManager").AddComponent<PowerUpManager>();
            new GameObject("InGameScriptRefrences").AddComponent<InGameScriptRefrences>();
            new GameObject("PlayingObjectManager").AddComponent<PlayingObjectManager>();

            var striker = new GameObject("Striker");
            striker.AddComponent<Striker>();
            var manager = striker.AddComponent<StrikerManager>();
            manager.currentStrikerObject = Ball("111", new Vector3(0f, -3.5f, 0f));
            manager.nextStrikerObject = Ball("222", new Vector3(-1.5f, -4f, 0f));
            var drag = new GameObject("DragBg");
            drag.AddComponent<BoxCollider>().size = new Vector3(10f, 20f, 1f);
            var mouseDrag = drag.AddComponent<MouseDrag>();
            mouseDrag.swapArea = Child(null, "SwapArea").transform;
            mouseDrag.swapArea.position = new Vector3(-2.5f, -4.5f, 0f);
            manager.inputScript = striker.AddComponent<InputScript>();
            manager.inputScript.dragBg = mouseDrag;

            new GameObject("Canvas").AddComponent<Canvas>();
            var swap = new GameObject("SwapButton").AddComponent<SwapButton>();
            swap.dragBg = mouseDrag;
            Button("Swap", null).onClick.AddListener(swap.SwapBalls);
            var boosters = new GameObject("Boosters").AddComponent<SpecialBallButton>();
            Button("ColorBooster", null).onClick.AddListener(boosters.SetRainBowPowerUp);
            Button("FireBooster", null).onClick.AddListener(boosters.SetFireBallPowerup);
            Button("BombBooster", null).onClick.AddListener(boosters.SetBombBallPowerUp);

            var demo = new GameObject("SessionDemo").AddComponent<SessionDemo>();
            demo.timeRemaining = Text("TimeRemaining", null);
            demo.timeRemaining.gameObject.AddComponent<TweenScale>().enabled = false;
            demo.pausePopupRecTrans = Popup("PausePopup");
            demo.pauseTimeRemaining = Text("PauseTimeRemaining", demo.pausePopupRecTrans.gameObject);
            Button("Pause", null).onClick.AddListener(demo.PasueGame);
            Button("Resume", demo.pausePopupRecTrans.gameObject).onClick.AddListener(demo.ResumeGame);
            demo.gameOverPopUpRecTrans = Popup("GameOverPopup");
            demo.finalScore = Text("FinalScore", demo.gameOverPopUpRecTrans.gameObject);
            demo.gameOverMsg = Text("GameOverMsg", demo.gameOverPopUpRecTrans.gameObject);
            Button("Continue", demo.gameOverPopUpRecTrans.gameObject).onClick.AddListener(demo.LoadEndScene);

            var mission = new GameObject("MissionCounter").AddComponent<MissionCounter>();
            mission.imgMission = mission.gameObject.AddComponent<Image>();
            mission.textMission = Text("MissionText", mission.gameObject);
            Child(null, "BallsLeft").AddComponent<Text>().gameObject.AddComponent<NumberBallsManager>();
            Child(null, "LevelNumber").AddComponent<Text>().gameObject.AddComponent<LevelNumber>();

            var pool = new GameObject("ParticlePool").AddComponent<ParticlePoolManager>();
            pool.particleType1Prefab = Particle("GenericBurst", ParticleType.Generic);
            pool.particleFirePrefab = Particle("FireBurst", ParticleType.Fire);
            pool.particleBombPrefab = Particle("BombBurst", ParticleType.Bomb);
            pool.particleColorPrefab = Particle("ColorBurst", ParticleType.Color);
        }

        static void BuildTutorial()
        {
            Common();
            new GameObject("LevelManager").AddComponent<LevelManager>().totalNumberOfRowsLeft = 2;
            new GameObject("InGameScriptRefrences_Tutorial").AddComponent<InGameScriptRefrences_Tutorial>();
            new GameObject("PlayingObjectManager").AddComponent<PlayingObjectManager>();
            var prefabs = new GameObject[8];
            // The string is the character '1' + i repeated three times, so for i = 0 to 7 the
            // prefabs are named "111" to "888", matching the names of the two strikers built by
            // BuildGame.
            for (int i = 0; i < 8; i++) prefabs[i] = BallPrefab(new string((char)('1' + i), 3));
            var board = new GameObject("Board").AddComponent<PlayingObjectGeneration>();
            board.playingObjectsPrefabs = prefabs;
            for (int i = 0; i < 12; i++)
                Object.Instantiate(prefabs[i % 5], new Vector3(i % 6 - 2.5f, 3f + i / 6, 0f), Quaternion.identity, board.transform);

            Child(null, "Current Striker Position").transform.position = new Vector3(0f, -3.5f, 0f);
            Child(null, "Next Striker Position").transform.position = new Vector3(-1.5f, -4f, 0f);
            Child(null, "PowerUp Positions").transform.position = new Vector3(1.5f, -4f, 0f);
            Child(null, "Thresold Line");
            var striker = Child(null, "Striker").AddComponent<Striker_Tutorial>();
            var manager = new GameObject("StrikerManager").AddComponent<StrikerManager_Tutorial>();
            manager.inputScript = manager.gameObject.AddComponent<InputScript_Tutorial>();

            var tm = new GameObject("TutorialManager").AddComponent<TutorialManager>();
            tm.tutorialCanvas = new GameObject("TutorialCanvas").AddComponent<Canvas>();
            tm.cannonCanvas = new GameObject("CannonCanvas").AddComponent<Canvas>();
            tm.cannonOverLay = Child(null, "CannonOverLay", false);
            tm.tutorialTint = Child(null, "TutorialTint", false);
            var panel = tm.tutorialPanel = Child(tm.tutorialCanvas.gameObject, "TutorialPanel").AddComponent<TutorialPanel>();
            panel.title = Text("Title", panel.gameObject);
            panel.instructionText = Text("Instruction", panel.gameObject);
            panel.continueButton = Button("Continue", panel.gameObject);
            panel.continueButton.onClick.AddListener(tm.OnTutorialPanelClick);
            panel.powerUpImg = Child(panel.gameObject, "PowerUpImage", false).AddComponent<Image>();
        }

        // What every scene holds: the camera and the scene's AudioManagar with its sources.
        static void Common()
        {
            OrthographicCamera(5f);
            var audio = new GameObject("AudioManagar").AddComponent<AudioManagar>();
            audio.startmenuAudioClip = Clip("StartMenu");
            audio.gamePlayAudioClip = Clip("GamePlay");
            audio.endScreenAudioClip = Clip("EndScreen");
            audio.backGroundAudioSource = Source(audio, "BackGround");
            audio.buttonSoundAudioSource = Source(audio, "Button");
            audio.shootingAudioSource = Source(audio, "Shooting");
            audio.successShotAudioSource = Source(audio, "SuccessShot");
            audio.bubbleHookAudioSource = Source(audio, "BubbleHook");
            audio.timerAlertAudioSource = Source(audio, "TimerAlert");
            audio.overflowAudioSource = Source(audio, "Overflow");
            audio.bombPowerUpAudioSource = Source(audio, "BombPowerUp");
            audio.firePowerUpAudioSource = Source(audio, "FirePowerUp");
            audio.colorPowerUpAudioSource = Source(audio, "ColorPowerUp");
        }

        /// <summary>
        /// AudioClip.Create with 44100 samples at 44100 Hz on one channel gives a silent clip one
        /// second long, so each of the menu, gameplay and end-screen clips set here plays silence.
        /// </summary>
        static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);
        static AudioSource Source(AudioManagar audio, string name) => Child(audio.gameObject, name).AddComponent<AudioSource>();

        // A ball: a sphere collider and its sprite on child 0, as the ball prefabs are made.
        static GameObject Ball(string name, Vector3 position)
        {
            var ball = new GameObject(name);
            ball.transform.position = position;
            ball.AddComponent<SphereCollider>();
            Child(ball, "Sprite").AddComponent<SpriteRenderer>();
            return ball;
        }

        static GameObject BallPrefab(string name) => Host.Prefab(name, go =>
        {
            go.AddComponent<SphereCollider>();
            go.AddComponent<PlayingObject_Tutorial>();
            Child(go, "Sprite").AddComponent<SpriteRenderer>();
        });

        static GameObject Particle(string name, ParticleType type) => Host.Prefab(name, go =>
        {
            var p = go.AddComponent<GenericParticle>();
            p.thisTransform = go.transform;
            p.thisGameObject = go;
            p.PlayingTime = 1f;
            p.particleType = type;
            p.particlesystem = go.AddComponent<ParticleSystem>();
            p.bubbleburstSound = go.AddComponent<AudioSource>();
        });

        static RectTransform Popup(string name)
        {
            var popup = new GameObject(name, typeof(RectTransform));
            popup.transform.localPosition = Vector3.up * 1500f;
            return (RectTransform)popup.transform;
        }

        static Text Text(string name, GameObject parent) => Child(parent, name).AddComponent<Text>();
        static Button Button(string name, GameObject parent) => Child(parent, name).AddComponent<Button>();
    }
}
