// The Player's set-up for TorbeVan (Run Out cricket throw): the boot scene whose AssetBundleController loads the
// first scene of the "scenes" bundle (a placeholder file naming MainScene), and MainScene's objects with their references,
// blank placeholders for art and sound, as the Unity scene and its data assets would hold them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Games
{
    using TorbeVan;

    public class TorbeVanGame : GameSetup
    {
        public override string Name => "torbevan";
        public override string FirstScene => "Boot";

        const int GameId = 17;

        public override void Register()
        {
            // The bundle AssetBundleController reads: a placeholder file naming the scene it holds (DradaRen reads the same
            // path, so each game writes its own when it starts).
            var dir = Path.Combine(Application.streamingAssetsPath, "AssetBundles");
            Directory.CreateDirectory(dir);
            // A Unity AssetBundle is a binary archive built by the editor, but this bundle file is
            // plain text with one asset path per line.
            File.WriteAllText(Path.Combine(dir, "scenes"), "Assets/TorbeVan/Scenes/MainScene.unity\n");
            // The platform's preview bundle: the game's logo, preview and tutorial pages (blank placeholders), and the page and dot
            // prefabs the tutorial pager instantiates.
            File.WriteAllText(Path.Combine(dir, "preview_assets"), string.Join("\n", new[] { "Logo.png", "Preview.png", "Tutorials/1.png", "Tutorials/2.png", "Tutorials/3.png" }
                .Select(a => "Assets/Resources/" + GameId + "/" + a)) + "\n");
            // In Unity this prefab would be an asset under a Resources folder, found by this path;
            // here it is built in code and holds only the components the callback adds.
            Host.RegisterResource("Prefabs/TutorialContatiner", Host.Prefab("TutorialContatiner", go =>
            {
                go.AddComponent<RectTransform>();
                Go("Image", Go("Card", go.transform, true).transform, true).AddComponent<Image>();
            }));
            Host.RegisterResource("Prefabs/Dot", Host.Prefab("Dot", go => go.AddComponent<Image>()));
            Host.RegisterScene("Boot", 0, () => new GameObject("AssetBundleController").AddComponent<AssetBundleController>());
            Host.RegisterScene("MainScene", 1, BuildMainScene);
        }

        static GameObject Go(string name, Transform parent = null, bool ui = false, bool active = true)
        {
            var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        static T Ui<T>(string name, Transform parent, bool active = true) where T : Component => Go(name, parent, true, active).AddComponent<T>();
        static AudioClip Clip(string name) => (AudioClip)Host.Placeholder(typeof(AudioClip), name);
        static List<AudioClip> Clips(string name) => new List<AudioClip> { Clip(name) };
        static Sprite Sprite(string name) => (Sprite)Host.Placeholder(typeof(Sprite), name);
        static Texture Texture(string name) => (Texture)Host.Placeholder(typeof(Texture2D), name);

        static T Body<T>(string name, Transform parent, Vector3 localPos, string tag) where T : Collider
        {
            var go = Go(name, parent);
            go.tag = tag;
            go.transform.localPosition = localPos;
            go.AddComponent<Rigidbody>();
            go.AddComponent<TrailRenderer>();
            go.AddComponent<MeshRenderer>();
            return go.AddComponent<T>();
        }

        static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
        {
            var b = Ui<Button>(name, parent);
            b.onClick.AddListener(onClick);
            return b;
        }

        static void BuildMainScene()
        {
            // Tuning assets.
            var globalData = ScriptableObject.CreateInstance<GlobalData>();
            // These values are set in code on fresh instances; in Unity the scene would instead
            // reference saved data assets whose values the editor holds, so tuning for this player
            // is changed here.
            globalData.windSpeedForce = 1f; globalData.timeTrialTime = 60f; globalData.timeTrialRewardTime = 5f;
            globalData.targetModeTotalBallsAlloted = 10; globalData.camFollowDistance = 5f;
            globalData.hitsToFireBall = 3; globalData.hitsToSuperFireBall = 5; globalData.stumpHitWaitTime = 0.8f;
            var ballPositionData = ScriptableObject.CreateInstance<BallPositionData>();
            ballPositionData.randomMinRadius = 5f; ballPositionData.randomMaxRadius = 20f;
            var playerInputData = ScriptableObject.CreateInstance<PlayerInputData>();
            playerInputData.swipeDelta = 50f; playerInputData.maxDistanceFromStumps = 25f; playerInputData.maxProjectileAngle = 45f;
            playerInputData.verticalOffsetMultiplier = 10f; playerInputData.timer = 4f;

            // Camera, with the touch area (layer BallTouchArea) over the lower half of the screen.
            var camGo = Go("Main Camera");
            camGo.tag = "MainCamera";
            camGo.AddComponent<Camera>();
            camGo.transform.position = new Vector3(0f, 2f, -9f);
            camGo.transform.LookAt(Vector3.zero);
            var cameraController = camGo.AddComponent<CameraController>();
            Set(cameraController, "camLerpSpeed", 5f);
            var touchArea = Go("BallTouchArea", camGo.transform);
            touchArea.layer = LayerMask.NameToLayer("BallTouchArea");
            touchArea.transform.localPosition = new Vector3(0f, -0.87f, 3f);
            var touchBox = touchArea.AddComponent<BoxCollider>();
            touchBox.size = new Vector3(2f, 1.73f, 0.1f);
            touchBox.isTrigger = true;
            var cinematic = Go("CinematicCamera").AddComponent<CinematicCamera>();
            cinematic.cameraT = camGo.transform;
            cinematic.cameraHolder = Go("CameraHolder", cinematic.transform).transform;
            cinematic.cameraHolder.localPosition = new Vector3(0f, 6f, -15f);
            cinematic.rotateSpeed = 10f;

            var light = Go("Directional Light").AddComponent<Light>();
            light.intensity = 1f;
            var ground = Go("Ground").AddComponent<BoxCollider>();
            ground.transform.position = new Vector3(0f, -0.5f, 0f);
            ground.size = new Vector3(200f, 1f, 200f);

            // Stumps: three stumps (the middle one tagged MiddleStump) and two bails, each a body with a trail. The colliders
            // are deep along the throw so that a fast ball does not pass through in one physics step.
            var stumps = Go("Stumps").AddComponent<Stumps>();
            var s1 = Body<BoxCollider>("Stump1", stumps.transform, new Vector3(-0.12f, 0.36f, 0f), "Stump");
            var s2 = Body<BoxCollider>("Stump2", stumps.transform, new Vector3(0f, 0.36f, 0f), "MiddleStump");
            var s3 = Body<BoxCollider>("Stump3", stumps.transform, new Vector3(0.12f, 0.36f, 0f), "Stump");
            foreach (var s in new[] { s1, s2, s3 }) s.size = new Vector3(0.06f, 0.72f, 0.5f);
            var b1 = Body<BoxCollider>("Bail1", stumps.transform, new Vector3(-0.06f, 0.745f, 0f), "Bail");
            var b2 = Body<BoxCollider>("Bail2", stumps.transform, new Vector3(0.06f, 0.745f, 0f), "Bail");
            foreach (var b in new[] { b1, b2 }) b.size = new Vector3(0.12f, 0.03f, 0.5f);
            Set(stumps, "meshRend", new List<MeshRenderer> { s1.GetComponent<MeshRenderer>(), s2.GetComponent<MeshRenderer>(), s3.GetComponent<MeshRenderer>() });
            Set(stumps, "blinkers", new List<GameObject> { Go("StumpsBlink", stumps.transform, active: false) });
            Set(stumps, "onMiddleStump", new List<GameObject> { Go("MiddleStumpBlink", stumps.transform, active: false) });
            stumps.bales = new List<Rigidbody> { b1.GetComponent<Rigidbody>(), b2.GetComponent<Rigidbody>() };
            var stumpsStatic = Go("StumpsStatic").AddComponent<Stumps>();

            // The ball.
            var ballGo = Go("Ball");
            ballGo.tag = "Ball";
            ballGo.transform.position = new Vector3(0f, 1f, -6f);
            var ballCollider = ballGo.AddComponent<SphereCollider>();
            ballCollider.radius = 0.2f;
            ballGo.AddComponent<Rigidbody>().isKinematic = true;
            ballGo.AddComponent<MeshRenderer>();
            var trail = ballGo.AddComponent<TrailRenderer>();
            var ball = ballGo.AddComponent<BallController>();
            Set(ball, "selfCollider", ballCollider);
            Set(ball, "defaultTrail", trail);
            Set(ball, "fireModeParticleEffectParent", Go("FireModeEffect", ballGo.transform).transform);
            ball.texture_default = Texture("ball_default"); ball.texture_2x = Texture("ball_2x"); ball.texture_3x = Texture("ball_3x");

            // The miss wall behind the stumps (BallMissDetector turns it to face the ball; narrow, since a turned box
            // collides by its bounds).
            var missGo = Go("MissedCollider");
            missGo.tag = "MissedCollider";
            var missBox = missGo.AddComponent<BoxCollider>();
            missBox.size = new Vector3(6f, 10f, 1f);
            missBox.isTrigger = true;
            var missDetector = missGo.AddComponent<BallMissDetector>();
            missDetector.ballT = ballGo.transform;
            missDetector.stumpsParentT = stumps.transform;

            // Runner (facing -z, running from the far end to the crease) and batsman.
            var runnerGo = Go("Runner");
            runnerGo.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            var runner = runnerGo.AddComponent<Runner>();
            Set(runner, "defaultPos", new Vector3(1.5f, 0f, 18f));
            Set(runner, "targetPos", new Vector3(1.5f, 0f, 1.2f));
            Set(runner, "anim", runnerGo.AddComponent<Animation>());
            Set(runner, "skinRend", Go("Body", runnerGo.transform).AddComponent<SkinnedMeshRenderer>());
            Set(runner, "shirtColors", new List<Color> { Color.red, Color.blue, Color.yellow });
            runner.feetParticleEffect = Go("FeetDust", runnerGo.transform).transform;
            var batsmanGo = Go("Batsman");
            batsmanGo.transform.position = new Vector3(-0.8f, 0.9f, 1f);
            var batsmanBox = batsmanGo.AddComponent<BoxCollider>();
            batsmanBox.size = new Vector3(0.5f, 1.8f, 0.5f);
            batsmanBox.isTrigger = true;
            batsmanGo.AddComponent<AudioSource>();
            var batsman = batsmanGo.AddComponent<Batsman>();
            batsman.shoutClip = new[] { Clip("shout") };
            batsman.curseWords = Go("CurseWords", batsmanGo.transform);
            batsman.particleEffect_fireInTheHole = Go("FireInTheHole", batsmanGo.transform);

            // Sound.
            var audioGo = Go("Audio");
            var audio = audioGo.AddComponent<AudioController>();
            AudioSource Source(string n) => Go(n, audioGo.transform).AddComponent<AudioSource>();
            Set(audio, "canvasController", Source("ButtonSound")); Set(audio, "crowd", Source("Crowd"));
            Set(audio, "textPop", Source("TextPop")); Set(audio, "shopPurchase", Source("ShopPurchase"));
            RandomAudioPlay Random(string n)
            {
                var r = Go(n, audioGo.transform); r.AddComponent<AudioSource>();
                var p = r.AddComponent<RandomAudioPlay>();
                Set(p, "audioClips", Clips(n)); Set(p, "audioClips_fireMode", Clips(n + "_fire"));
                return p;
            }
            Set(audio, "stumps", Random("StumpsSound")); Set(audio, "ball", Random("BallSound"));
            var comm = Go("Commentary", audioGo.transform).AddComponent<CommentaryController>();
            Set(comm, "audioSource", comm.gameObject.AddComponent<AudioSource>());
            foreach (var list in new[] { "startCommentary", "missCommentary", "outCommentary", "creaseReachCommentary", "gameOverCommentary" }) Set(comm, list, Clips(list));
            Set(audio, "commController", comm);
            audio.crowdCheers = new[] { Clip("cheer") };
            audio.audioclip_fireModeActivated = Clip("fire_mode"); audio.audioclip_superFireModeActivated = Clip("super_fire_mode");
            audio.audioSource_FireMode = Source("FireMode");

            var cubes = Go("CubeBurst").AddComponent<CubePhysicsBurstEffect>();
            // As with the tutorial prefabs, the cube prefab is made in code rather than loaded
            // from an asset, so it carries only a Rigidbody, a TrailRenderer and a MeshRenderer.
            cubes.cubePrefab = Host.Prefab("Cube", go => { go.AddComponent<Rigidbody>(); go.AddComponent<TrailRenderer>(); go.AddComponent<MeshRenderer>(); });

            // Canvas and panels.
            var canvas = Go("Canvas", ui: true);
            canvas.AddComponent<Canvas>();
            var canvasUI = canvas.AddComponent<CanvasUIController>();
            var ct = canvas.transform;

            var countdown = Ui<BeforeGameStartTimer>("BeforeGameStartTimer", ct, active: false);
            Set(countdown, "timerText", Ui<Text>("TimerText", countdown.transform));
            var popup = Ui<ScorePopup>("ScorePopup", ct, active: false);
            Set(popup, "popupText", Ui<Text>("PopupText", popup.transform));

            var play = Ui<PlayMenuPanel>("PlayMenu", ct, active: false);
            var pt = play.transform;
            Set(play, "livesImg", Enumerable.Range(1, 5).Select(i => { var l = Ui<ImageAlphaLerp>("Life" + i, pt); l.gameObject.AddComponent<Image>(); return l; }).ToList());
            TextValueLerp Score(string n) { var s = Ui<TextValueLerp>(n, pt); Set(s, "valueText", s.gameObject.AddComponent<Text>()); return s; }
            Set(play, "scoreText_1", Score("Score1")); Set(play, "scoreText_2", Score("Score2")); Set(play, "scoreText_3", Score("Score3"));
            Set(play, "arcadeLives", Go("ArcadeLives", pt, true));
            var windSpeed = Go("WindSpeed", pt, true, false);
            Set(play, "windSpeed", windSpeed);
            Set(play, "timeTrial", Go("TimeTrial", pt, true, false));
            Set(play, "targetBalls", Go("TargetBalls", pt, true, false));
            Set(play, "windSpeedText", Ui<Text>("WindSpeedText", windSpeed.transform));
            Set(play, "windSpeedLeft", Go("WindLeft", windSpeed.transform, true));
            Set(play, "windSpeedRight", Go("WindRight", windSpeed.transform, true));
            var windUI = windSpeed.AddComponent<WindSpeedUI>();
            windUI.arrowParent = Go("Arrows", windSpeed.transform, true).transform;
            windUI.arrow_1 = Go("Arrow1", windUI.arrowParent, true).transform;
            windUI.arrow_2 = Go("Arrow2", windUI.arrowParent, true).transform;
            windUI.arrow_3 = Go("Arrow3", windUI.arrowParent, true).transform;
            windUI.windText = Go("WindText", windSpeed.transform, true).transform;
            Set(play, "windSpeedUI", windUI);
            var hitText = Ui<HitTextScript>("HitText", pt);
            hitText.gameObject.AddComponent<Zoomer>().enabled = false;
            Set(hitText, "hitImages", Enumerable.Range(0, 8).Select(i => (RectTransform)Go("HitImage" + i, hitText.transform, true, false).transform).ToList());
            Set(hitText, "livesRemainingText", Ui<Text>("LivesRemainingText", hitText.transform));
            Set(play, "hitText", hitText);
            Set(play, "targetBallsText", Ui<Text>("TargetBallsText", pt));
            Set(play, "tutorialPanel", Ui<MovePanelLerp>("TutorialPanel", pt, active: false));
            Set(play, "vignetteRedAnim", Ui<Animator>("RedVignette", pt));
            Set(play, "streakAnimatorComp", Ui<Animator>("Streak", pt));
            var inOut = Ui<Animator>("InOutField", pt);
            inOut.gameObject.AddComponent<Text>();
            Set(play, "inOutFieldAnimatorComp", inOut);
            Button("PauseButton", pt, play.Pause);

            var bar = Ui<PowerShot_progressBar>("PowerShotBar", pt);
            foreach (var s in new[] { "sprt_redBall", "sprt_2x", "sprt_3x", "sprtBar_2x", "sprtBar_3x" }) Set(bar, s, Sprite(s));
            foreach (var i in new[] { "progressBarImg_Bg", "progressBarImg", "multiplierImg", "leftImg", "rightImg" }) Set(bar, i, Ui<Image>(i, bar.transform));
            Set(bar, "multiplierZoomer", ((Image)bar.GetType().GetField("multiplierImg", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar)).gameObject.AddComponent<Zoomer>());
            var vignette = Ui<PowerShot_Vignette>("PowerShotVignette", pt, active: false);
            Set(vignette, "vignetteImg", vignette.gameObject.AddComponent<Image>());
            Set(bar, "PowerShot_Vignette", vignette);

            var pause = Ui<PausePanel>("PauseMenu", ct, active: false);
            Set(pause, "shopAnim", Ui<Animator>("Shop", pause.transform));
            Set(pause, "exclaimation", Go("Exclaimation", pause.transform, true));
            Set(pause, "pauseRemainingTime", Ui<Text>("PauseRemainingTime", pause.transform));
            Button("ResumeButton", pause.transform, pause.Back);
            Button("QuitButton", pause.transform, pause.Quit);

            var over = Ui<GameOverPanel>("GameOverMenu", ct, active: false);
            Set(over, "score", Ui<Text>("ScoreText", over.transform));
            Set(over, "statsTxt", Ui<Text>("StatsText", over.transform));
            Set(over, "gameEndReason", Ui<Text>("GameEndReasonText", over.transform));
            over.flickTheBallText = Go("FlickTheBallText", over.transform, true);
            Button("RestartButton", over.transform, over.Restart);
            Button("HomeButton", over.transform, over.Home);

            var main = Ui<MainMenuPanel>("MainMenu", ct, active: false);
            Button("PlayButton", main.transform, main.PlayClicked);

            canvasUI.playMenu = play; canvasUI.pauseMenu = pause; canvasUI.gameOverMenu = over; canvasUI.mainMenu = main;

            // The game controller and its effects.
            var gc = Go("GameController").AddComponent<GameController>();
            gc.globalData = globalData; gc.ballPositionData = ballPositionData; gc.playerInputData = playerInputData;
            gc.cameraController = cameraController; gc.ball = ball; gc.stumps = stumps; gc.stumpsStatic = stumpsStatic;
            gc.middleStump = s2.transform; gc.runner = runner; gc.batsman = batsman;
            var ballFire = Go("BallFire", ballGo.transform, active: false);
            ballFire.AddComponent<AudioSource>();
            gc.ballFire = ballFire.transform;
            gc.stumpHitEffect = Go("StumpHitEffect", active: false);
            gc.scorePopup = popup; gc.directionalLight = light;
            gc.stadiumPublic_1 = Go("Public1").AddComponent<Animation>(); gc.stadiumPublic_2 = Go("Public2").AddComponent<Animation>();
            gc.audioController = audio;
            gc.skyboxMaterial = new Material(Shader.Find("Skybox/6 Sided"));
            var streakFx = Go("ConsecutiveStumpHitEffect", active: false);
            Go("Flames", streakFx.transform);
            Set(gc, "consecutiveStumpHitParticleEffect", streakFx.transform);

            // The platform's preview canvas: a loading overlay (its third child holds the sponsor banner), the game's preview,
            // logo and name, the tutorial pager with its dots and next/play button; swipes page it.
            var previewGo = Go("DALVORIXCanvas", ui: true);
            var preview = previewGo.AddComponent<DALVORIXCanvasController>();
            previewGo.AddComponent<DALVORIXGestureRecognizer>();
            var vt = previewGo.transform;
            preview.canvasScaler = previewGo.AddComponent<CanvasScaler>();
            ((RectTransform)vt).sizeDelta = new Vector2(1080f, 1920f);
            var overlay = Ui<Image>("Overlay", vt);
            foreach (var n in new[] { "Loader", "Logo", "Sponsor" }) Ui<Image>(n, overlay.transform, active: n != "Sponsor");
            preview.gamePreviewImg = Ui<Image>("GamePreview", vt);
            preview.gamePreviewImg.gameObject.AddComponent<AspectRatioFitter>();
            preview.gameLogoImg = Ui<Image>("GameLogo", vt);
            preview.gameNameTxt = Ui<Text>("GameName", vt);
            preview.tutorialScrollRect = Ui<ScrollRect>("Tutorials", vt);
            preview.tutorialScrollRect.content = (RectTransform)Go("Content", preview.tutorialScrollRect.transform, true).transform;
            preview.dotsParent = Go("Dots", vt, true).transform;
            preview.nextButton = Ui<Button>("NextButton", vt);
            preview.nextButton.gameObject.AddComponent<Image>();
            preview.nextButton.onClick.AddListener(preview.NextTutorialAction);
            preview.nextButtonText = Ui<Text>("NextButtonText", preview.nextButton.transform);
            preview.nextButtonText.color = Color.black;
            preview.nextButtonWhiteSprite = Sprite("next_white"); preview.nextButtonGreenSprite = Sprite("next_green");

            // The platform bridge, with the game's config from the platform and where its bundles are.
            var bridgeGo = Go("DALVORIX");
            var bridge = bridgeGo.AddComponent<DALVORIXController>();
            bridge.canvasController = preview;
            bridge.assetBundlesDirectory = Path.Combine(Application.streamingAssetsPath, "AssetBundles") + "/";
            // These fixed values stand in for the config the platform would supply: GameId 17, the
            // same id used in the preview asset paths, the name "Run Out" and a MaxPauseDuration
            // of 60.
            bridge.gameConfig = new DALVORIXGameConfig { GameId = GameId, GameName = "Run Out", MaxPauseDuration = 60 };
            bridgeGo.AddComponent<DALVORIXHackController>();
        }
    }
}
