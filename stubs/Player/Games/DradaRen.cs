// The DradaRen (Flipster) flip runner's scenes, as its Unity scene files would hold them: a boot scene whose
// AssetBundleController loads the game scene named by the "scenes" bundle, and that game scene. Art is blank.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player.Games
{
    using DradaRen;

    public class DradaRenGame : GameSetup
    {
        public override string Name => "dradaren";
        public override string FirstScene => "Boot";
        public const int GroundLayer = 8;

        public override void Register()
        {
            Host.SetScreen(1920, 1080);
            // The built "scenes" bundle is not here: a blank placeholder naming the game's scene.
            string bundle = Path.Combine(Application.streamingAssetsPath, "AssetBundles", "scenes");
            Directory.CreateDirectory(Path.GetDirectoryName(bundle));
            File.WriteAllText(bundle, "Assets/DradaRen/Scenes/" + SceneLoader.SCENE_INGAME + ".unity\n");
            Host.RegisterScene("Boot", 0, () => new GameObject("AssetBundleController").AddComponent<AssetBundleController>());
            Host.RegisterScene(SceneLoader.SCENE_INGAME, 1, BuildGame);
        }

        // Stands in for the scene's EventTrigger on the HUD's full-screen touch area: a press calls
        // HUD.callback_touchArea (PointerDown, so the touch is still in its Began phase).
        public class TouchArea : MonoBehaviour
        {
            public HUD hud;
            /// <summary>
            /// Reads the mouse button directly, so, unlike an EventTrigger, which fires only when a
            /// UI raycast through an EventSystem hits its object, it fires on any press anywhere on
            /// screen, with no graphic or EventSystem needed, including a press that also lands on
            /// the pause button.
            /// </summary>
            void Update() { if (Input.GetMouseButtonDown(0)) hud.callback_touchArea(); }
        }

        static void BuildGame()
        {
            var global = Add<GlobalClass>(Obj("GlobalClass"));
            var audioObj = Obj("AudioGlobal");
            var audio = Add<AudioGlobal>(audioObj);
            audio.arr_bgAudioClip.Add(Blank<AudioClip>("Music1"));
            audio.arr_bgAudioClip.Add(Blank<AudioClip>("Music2"));
            audio.audioComponent_Bg = Add<AudioSource>(Obj("BgAudio", audioObj.transform));
            audio.audioComponent_Bg.clip = audio.arr_bgAudioClip[0];
            audio.audioComponent_Bg.loop = true;
            audio.audioComponent_Fx = Add<AudioSource>(Obj("FxAudio", audioObj.transform));
            foreach (var f in typeof(AudioGlobal).GetFields())
                if (f.FieldType == typeof(AudioClip)) f.SetValue(audio, Blank<AudioClip>(f.Name));

            Add<MPLController>(Obj("MPLController"));

            // The camera under its panner, so the speed boost's shake jitters it around the followed x.
            var rig = Obj("CameraRig");
            var camObj = Obj("Main Camera", rig.transform, new Vector3(0, 0, -10));
            camObj.tag = "MainCamera";
            var cam = Add<Camera>(camObj);
            cam.orthographic = true;
            cam.orthographicSize = 5;
            var shake = Add<CameraShake>(camObj);
            shake.enabled = false;

            // The player sits on the floor (surface y -3.5) at the left of the first layers.
            var playerObj = Obj("Player", null, new Vector3(-5, -3, 0));
            var body = Add<Rigidbody2D>(playerObj);
            body.gravityScale = 3;
            body.constraints = RigidbodyConstraints2D.FreezeRotation;
            Add<BoxCollider2D>(playerObj);
            var player = Add<DradaRen.Player>(playerObj);
            player.rendererComp = Add<SpriteRenderer>(playerObj);
            player.animatorComp = Add<Animator>(playerObj);
            player.animatorComp.enabled = false;
            player.arr_characterSprite = new[] { Blank<Sprite>("Mike"), Blank<Sprite>("Rico"), Blank<Sprite>("Bruno") };
            player.groundCheckTransform = Obj("GroundCheck", playerObj.transform, new Vector3(0, -0.55f, 0)).transform;
            player.groundCheckLayerMask = 1 << GroundLayer;
            player.jumpAngle = 90;
            player.jumpForce = 500;
            Set(player, "cameraShake", shake);
            Set(player, "audioSource", Add<AudioSource>(playerObj));
            Set(player, "coinCollectionFx", Add<Animator>(Obj("CoinCollectionFx", playerObj.transform)));
            Set(player, "powerupCollectionFx", Add<Animator>(Obj("PowerupCollectionFx", playerObj.transform)));
            Set(player, "shieldObj", Inactive(Obj("Shield", playerObj.transform)));
            Set(player, "speedBoostObj", Inactive(Obj("SpeedBoost", playerObj.transform)));
            Add<CameraPanner>(rig).player = player;

            var canvas = Obj("Canvas");
            Add<Canvas>(canvas);

            // HUD: score, pause button, touch area and its feedback.
            var hudObj = Obj("HUD", canvas.transform);
            var hud = Add<HUD>(hudObj);
            hud.textScore = Add<Text>(Obj("Score", hudObj.transform));
            hud.coinCollectedText = Add<Animator>(Obj("ScoreCollectedText", hudObj.transform));
            Add<TouchArea>(Obj("TouchArea", hudObj.transform)).hud = hud;
            Btn("PauseButton", hudObj.transform, hud.callback_pause);
            var feedbackObj = Obj("ClickFeedback", hudObj.transform);
            var feedback = Add<ClickFeedback>(feedbackObj);
            foreach (var n in new[] { "leftArea", "rightArea", "img_jump", "img_flip" })
                Set(feedback, n, Add<Image>(Obj(n, feedbackObj.transform)));
            Set(player, "clickFeedback", feedback);

            // Menu: play, music toggle, settings with the control swap, shop.
            var menuObj = Obj("MenuLayer", canvas.transform);
            var menu = Add<MenuLayer>(menuObj);
            Btn("PlayButton", menuObj.transform, menu.startGame);
            menu.audioToggleBtn = Add<Toggle>(Obj("AudioToggle", menuObj.transform));
            menu.audioToggleBtn.isOn = true;
            menu.audioToggleBtn.onValueChanged.AddListener(on => menu.onValueChanged());
            menu.audioToggleX = Obj("AudioToggleX", menuObj.transform);
            Btn("SettingsButton", menuObj.transform, menu.settingsBtnCallback);
            Btn("ShopButton", menuObj.transform, menu.shopBtnCallback);
            menu.removeAdsBtn = Btn("RemoveAdsButton", menuObj.transform, menu.removeAd).gameObject;
            menu.restorePurchaseBtn = Obj("RestorePurchaseButton", menuObj.transform);
            var settings = Inactive(Obj("SettingsPanel", menuObj.transform));
            menu.settingsPanel = settings.transform;
            Btn("SwapControlsButton", settings.transform, menu.swapControls);
            Btn("RestorePurchase", settings.transform, menu.restorePurchase);
            Btn("CloseSettingsButton", settings.transform, menu.hideSettingsLayer);

            var manager = Add<global::DradaRen.GameManager>(Obj("GameManager"));

            // Pause screen and game-over layer, hidden until shown.
            var pauseObj = Inactive(Obj("PauseLayer", canvas.transform));
            Btn("ResumeButton", pauseObj.transform, () => manager.setPauseScreenState(false));
            var overObj = Inactive(Obj("GameOverLayer", canvas.transform));
            var over = Add<GameOverLayer>(overObj);
            foreach (var n in new[] { "txt_scoreWithoutStars", "txt_LevelScore", "txt_distance", "txt_starBonus", "txt_total", "txt_mplMessage" })
                typeof(GameOverLayer).GetField(n).SetValue(over, Add<Text>(Obj(n, overObj.transform)));
            Btn("RestartButton", overObj.transform, over.restartGame);
            Btn("HomeButton", overObj.transform, over.gotoHome);
            over.popup_twitted = Inactive(Obj("PopupTwitted", overObj.transform)).transform;

            manager.player = player;
            manager.hudLayer = hud;
            manager.menuLayer = menuObj;
            manager.pauseLayer = pauseObj;
            manager.gameOverLayer = over;
            manager.prefab_PlayerDeathBlast = Effect("PlayerDeathBlast");
            manager.prefab_Blast = Effect("Blast");
            manager.prefab_Coin = Pickup<Coin>("Coin", 0.6f);
            var powerUps = Enum.GetNames(typeof(PowerUpType));
            manager.prefab_PowerUps = new Transform[powerUps.Length];
            for (int i = 0; i < powerUps.Length; i++) manager.prefab_PowerUps[i] = Pickup<PowerUp>("PowerUp_" + powerUps[i], 0.6f);

            // The track: 30-wide layers of floor and ceiling, and the obstacles made for the floor.
            var level = Add<DradaRen.LevelManager>(Obj("LevelManager"));
            level.layerWidth = 30;
            level.changeModeToEasyAt = 10;
            level.changeModeToMediumAt = 20;
            level.changeModeToHardAt = 40;
            level.planePlatform = Host.Prefab("Platform", p =>
            {
                foreach (var (n, y) in new[] { ("Floor", -4.25f), ("Ceiling", 4.25f) })
                {
                    var s = Obj(n, p.transform, new Vector3(0, y, 0));
                    s.layer = GroundLayer;
                    Add<BoxCollider2D>(s).size = new Vector2(30, 1.5f);
                }
            }).transform;
            level.obstacle_Spike = Hazard<Obstacle>("Spike", new Vector2(0.8f, 1));
            level.obstacle_LongSpikes = Hazard<LongSpike>("LongSpikes", new Vector2(3, 1));
            level.obstacle_LongSpikesWithRotationEdge = Hazard<LongSpike>("LongSpikesWithRotationEdge", new Vector2(0.5f, 4), 0);
            level.obstacle_LongSpikesWithRotationEdge.GetComponent<LongSpike>().shouldRotate = true;
            level.obstacle_ChainedSpikeBall = Hazard<ObstacleChainedSpikeBall>("ChainedSpikeBall", new Vector2(1, 1), 1.5f);
            level.obstacle_FireBall = Hazard<ObstacleFireBall>("FireBall", new Vector2(0.8f, 0.8f));
            level.obstacle_Laser = Hazard<ObstacleLaser>("Laser", new Vector2(0.3f, 2.5f));
            var laser = level.obstacle_Laser.GetComponent<ObstacleLaser>();
            laser.colliderRef = laser.GetComponent<Collider2D>();
            Add<Laser>(Obj("LaserBeam", laser.transform)).obstacleLaser = laser;
        }

        // ---- building helpers ----

        static GameObject Obj(string name, Transform parent = null, Vector3 position = default)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            return go;
        }

        static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();
        static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }
        static T Blank<T>(string name) where T : UnityEngine.Object => (T)Host.Placeholder(typeof(T), name);

        static Button Btn(string name, Transform parent, UnityAction onClick)
        {
            var b = Add<Button>(Obj(name, parent));
            b.onClick.AddListener(onClick);
            return b;
        }

        // A private [SerializeField], set as the scene file would.

        static Transform Effect(string name) => Host.Prefab(name, go => { Add<SpriteRenderer>(go); Add<Blast>(go); }).transform;

        static Transform Pickup<T>(string name, float radius) where T : Component => Host.Prefab(name, go =>
        {
            Add<SpriteRenderer>(go);
            var c = Add<CircleCollider2D>(go);
            c.isTrigger = true;
            c.radius = radius;
            Add<T>(go);
        }).transform;

        // A trigger standing on the floor (its base at the pivot) unless a centre height is given.
        static Transform Hazard<T>(string name, Vector2 size, float centreY = -1) where T : Obstacle => Host.Prefab(name, go =>
        {
            Add<SpriteRenderer>(go);
            var c = Add<BoxCollider2D>(go);
            c.isTrigger = true;
            c.size = size;
            c.offset = new Vector2(0, centreY < 0 ? size.y * 0.5f : centreY);
            Add<T>(go);
        }).transform;
    }
}
