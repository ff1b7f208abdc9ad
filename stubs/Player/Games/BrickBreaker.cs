// The Christmas brick breaker's scenes, as its Unity scene files would hold them: the menu scene (build index 1:
// the session's level handler, menu pages and screens), which goes on to the gameplay scene "GamePlay" (paddle, ball,
// level builder, screens) for the selected level. Art is left out; blocks, paddle and ball are boxes and spheres.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Games
{
    public class BrickBreaker : GameSetup
    {
        public const int Levels = 3;

        /// <summary>
        /// Each name gets a silent mono clip of 22050 samples at 44100 Hz, so every sound lasts
        /// half a second. Anything timed on a clip's length sees 0.5 s.
        /// </summary>
        static readonly string[] Clips = "Click|GamePlay|MenuBG|PaddleExpand|acidBallCollecting|acidBallWallHit|ball on paddle 2|bigBallCollect|collectMultiple balls|collection 1|collection 2|collection 3|collection 4|collection 5|fast ball power up|gift collection|leavesFlowersHit|level cleard|level failed|levelcomplete|metalobjects|obstecle first hit|paddleContract|paddleshakes|plasticObjects|star1|star2|star3|stoneHit|stoneIce".Split('|');

        public override string Name => "brickbreaker";
        public override string FirstScene => "MainMenu";

        public override void Register()
        {
            Host.SetScreen(768, 1024);
            Host.RegisterScene("MainMenu", 1, BuildMenu);
            Host.RegisterScene("GamePlay", 2, BuildGamePlay);
            // Sounds are named clips the SoundManager loads through Resources: blank ones.
            foreach (var clip in Clips) Host.RegisterResource(clip, AudioClip.Create(clip, 22050, 1, 44100, false));
        }

        // Camera, sound boxes and the level score table: in both scenes.
        static Transform Common()
        {
            var cam = OrthographicCamera(8f);
            var music = new GameObject("MusicBox");
            music.AddComponent<AudioSource>();
            music.AddComponent<MusicPlayer>();
            var sfx = new GameObject("SoundFXBox");
            sfx.AddComponent<AudioSource>();
            sfx.AddComponent<SoundPlayer>();
            new GameObject("LevelScoreData").AddComponent<LevelScoreData>()._LevelTotalScore = new[] { 220, 90, 50 }; // the shipped levels' block scores
            return cam.transform;
        }

        // ---- the menu scene ----
        static void BuildMenu()
        {
            // The level handler is kept across loads and carries the session's settings, its bridge and the power-up table into the gameplay scene.
            var kept = new GameObject("DALVORIXLevelHandler");
            kept.AddComponent<DALVORIXLevelHandler>()._TotalGamePlayTime = 180;
            kept.AddComponent<DalvorixHandler>();
            var powerUps = kept.AddComponent<PowerUpHandler>();
            var blocks = new[] { 21, 8, 5 }; // the shipped levels' block counts
            powerUps._PowerUP = Enumerable.Range(0, Levels).Select(i => new PowerUP { _PowerUpDetails = new System.Collections.Generic.List<PowerUpDetails>(), _PowerUpPercentage = new System.Collections.Generic.List<int>(), _LevelCount = i + 1, _TotalObsticles = blocks[i] }).ToArray();
            powerUps._PowerUpPoint = new System.Collections.Generic.List<int>();
            Common();
            var screens = new GameObject("ScreenManager").AddComponent<ScreenManager>();
            screens._Screens = new[]
            {
                Screen<MainMenuMag>("GuiMainMenu", "Play"),
                Screen<LevelSelectionGuiMag>("GuiLevelSelection", "UnlockLevel20", "UnlockLevel40", "FreeCoins", "Home"),
                Screen<LSAfter>("GuiCurrentRank", go => go.GetComponent<LSAfter>()._PlayerData = Enumerable.Range(1, 6).Select(i =>
                {
                    var row = Child(go, "Row" + i).AddComponent<LevelSelectPlayerData>();
                    Fill(row);
                    return row;
                }).ToArray(), "Play", "Home"),
                Screen<GUITutorial1>("GUITutorial1", "SkipButton"),
                Screen<GUITutorial2>("GUITutorial2"),
                Screen<GuiStore>("GuiStore", "Home"),
                Screen<GuiAreuSure>("GuiAreusure", "Yes", "No"),
                Screen<GuiFreeCoins>("GuiFreeCoins", go => go.GetComponent<GuiFreeCoins>()._like = Item<GUIItemButton>(go, "like").gameObject, "Back", "Login"),
                Screen<GuiGift>("GuiGift", go => Child(go, "GiftBox").AddComponent<GiftBoxRandomGift>(), "Play", "FbShare"),
                Screen<GUISpeedUpDelivery>("GUIDeliverySpeedUp"),
                Screen<GUIUnlockPerticularLevel>("GUIUnlockPerLevel"),
                Screen<GuiEmpty>("GuiEmpty"),
            };
            screens._Screens.First(x => x.name == "GuiGift").GetComponent<GuiGift>()._GiftBox = screens._Screens.First(x => x.name == "GuiGift").transform.Find("GiftBox").gameObject;
            var buttons = new GameObject("LevelButtonHandler").AddComponent<ButtonHandler>();
            buttons._screenMag = screens;
            buttons._ButtonInstance = Host.Prefab("Icon", go => { go.tag = "Icon"; go.AddComponent<BoxCollider>(); go.AddComponent<Icon>()._Lock = Child(go, "Lock"); });
            var timer = new GameObject("TimeCountDown");
            var wait = timer.AddComponent<WaitForBonus>();
            var bonus = timer.AddComponent<BonusTimer>();
            Fill(bonus);
            var tree = new GameObject("Tree") { tag = "alaram" };
            tree.AddComponent<BoxCollider>();
            var gift = tree.AddComponent<gift>();
            gift._screenManager = screens;
            // The title's 20 letters, each a body the tap pushes.
            var title = new GameObject("Title").AddComponent<title>();
            title._letters = Enumerable.Range(1, 20).Select(i =>
            {
                var letter = Child(title.gameObject, "Letter" + i);
                letter.tag = "Title";
                letter.transform.position = new Vector3(-4.75f + 0.5f * (i - 1), 6f, 0f);
                letter.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
                letter.AddComponent<Rigidbody>().isKinematic = true;
                letter.AddComponent<ID>()._ID = i;
                return letter.transform;
            }).ToArray();
            var menu = new GameObject("MenuHandler").AddComponent<MenuHandler>();
            menu._screenMag = screens;
            menu._ButtonHandler = buttons.gameObject;
            menu._WaitForBonus = wait;
            menu._treeGift = gift;
            menu._title = title;
            menu._Indicator = new GameObject("PagingIndicator").AddComponent<CPagingIndicator>();
            menu._FbLoadngPrefabs = Host.Prefab("FbLoading");
            menu._LoadngScreen = LoadingScreen(menu.gameObject);
            menu._SantaDeer = Sleigh<SantaRainDeerMenu>("SantaDeer").gameObject;
            Fill(menu);
        }

        // ---- the gameplay scene ----
        static void BuildGamePlay()
        {
            var cam = Common().gameObject;
            var bgCam = new GameObject("BG Camera");

            // Screens: the main screen manager for the game's GUI, the secondary one for the countdown.
            var main = new GameObject("MainScreen").AddComponent<ScreenManager>();
            main._FirstScreen = "Empty";
            main._Screens = GameplayScreens();
            var secondary = new GameObject("SecondryScreen").AddComponent<ScreenManager>();
            secondary._FirstScreen = "CountDown 3";
            secondary._Screens = new[] { CountDownScreen("CountDown 3", ""), Screen<GuiEmpty>("Empty") };
            var game = new GameObject("GameHandler").AddComponent<GameHandler>();
            game._MainScreen = main;
            game._SecondryScreen = secondary;
            Fill(game);

            // The level root: LevelMag on the root so blocks reach it through transform.root.
            var levelRoot = new GameObject("LevelManager");
            var levelMag = levelRoot.AddComponent<LevelMag>();
            var pattern = Child(levelRoot, "Pattern");
            pattern.AddComponent<Pattern>();
            var staticPattern = Child(levelRoot, "StaticPattern");
            levelMag._CurPattern = pattern.transform;
            levelMag._StaticPattern = staticPattern.transform;
            levelMag._screenMag = main;
            levelMag._ScoreMesh = Child(levelRoot, "Score").AddComponent<TextMesh>();
            levelMag._LevelCompleteChopPref = Host.Prefab("Chop", go =>
            {
                go.AddComponent<Chop>();
                go.GetComponent<Chop>()._LevelUpdate = Child(go, "LevelUpdate").AddComponent<TextMesh>();
                go.GetComponent<Chop>()._TotalLevelCount = Child(go, "TotalLevelCount").AddComponent<TextMesh>();
            });
            var blasts = new GameObject("BlastManager").AddComponent<BlastManager>();
            blasts._BlastPrefabs = new[] { BlastPrefab("Blast0"), BlastPrefab("Blast1") };
            levelMag._BlastManager = blasts;

            // Walls at the screen's sides and top keep the ball in; the bottom is open.
            Wall("LeftWall", new Vector3(-6.25f, 0f, 0f), new Vector3(0.5f, 20f, 2f));
            Wall("RightWall", new Vector3(6.25f, 0f, 0f), new Vector3(0.5f, 20f, 2f));
            var top = Wall("TopWall", new Vector3(0f, 8.25f, 0f), new Vector3(13f, 0.5f, 2f));

            // The paddle and the balls.
            var paddleGo = new GameObject("Paddle") { tag = "paddle" };
            paddleGo.transform.position = new Vector3(0f, -6f, 0f);
            var capsule = paddleGo.AddComponent<CapsuleCollider>();
            capsule.direction = 0; capsule.height = 2.53f; capsule.radius = 0.25f;
            var paddleBody = paddleGo.AddComponent<Rigidbody>();
            paddleBody.isKinematic = true; paddleBody.useGravity = false;
            paddleGo.AddComponent<Animation>();
            var ballManager = new GameObject("BallManager").AddComponent<BallManager>();
            ballManager._Paddle = paddleGo;
            ballManager._LevelOpener = levelMag;
            ballManager._BallArray = new GameObject[0];
            ballManager._BallPrefabArray = new[] { BallPrefab() };
            ballManager._DiffTexture = Enumerable.Range(0, 5).Select(i => new Material(Shader.Find("Standard")) { name = "Ball" + i }).ToArray();
            var touch = new GameObject("TouchIndicator").AddComponent<TouchIndicatorScript>();
            touch._Paddle = paddleGo.transform;
            var paddle = paddleGo.AddComponent<Paddle>();
            paddle._BallManager = ballManager;
            paddle._TouchIndicator = touch;
            paddle._BgCam = bgCam.transform;
            paddle._MainCam = cam.transform;
            paddle._screenMag = main;
            paddle._LevelMag = levelMag;
            paddle._Life = Child(paddleGo, "Lives").AddComponent<TextMesh>();
            paddle._BallHitEffect = Child(paddleGo, "BallHitEffect");
            var paddlePowerUps = paddleGo.AddComponent<PaddlePowerUps>();
            paddlePowerUps._BallMag = ballManager.gameObject;
            paddlePowerUps._LevelMag = levelMag;
            levelMag._Paddle = paddleGo;

            // Pickups: pooled by CollectibleHandler from the prefab table indexed by eCollectiblesState.
            var collectibles = new GameObject("CollectibleHandler").AddComponent<CollectibleHandler>();
            collectibles._CollectiblePrefs = Enumerable.Range(0, 14).Select(i => PickupPrefab(i)).ToArray();
            collectibles._BallManager = ballManager;
            collectibles._TopBoundryCollider = top.transform;
            collectibles._Paddle = paddleGo.transform;
            collectibles._levelComplete = levelMag;
            collectibles._LevelMag = levelMag;
            collectibles._screenMag = main;
            paddle._CollectibleHandler = collectibles;
            levelMag._CollectibleHandler = collectibles.gameObject;

            var patternHandler = new GameObject("PatternHandler").AddComponent<PatternHandler>();
            patternHandler._Paddle = paddleGo;
            patternHandler._CollectibleHandler = collectibles.gameObject;
            patternHandler._Pattern = pattern.transform;
            patternHandler._StaticPattern = staticPattern.transform;

            var builder = new GameObject("LevelHandler").AddComponent<LevelHandler>();
            builder._Player = paddleGo.transform;
            builder._LevelMag = levelMag;
            builder._Pattern = pattern;
            builder._StaticPattern = staticPattern;
            builder._PatterHandler = patternHandler;
            builder._ObsPrefabs = new[] { BlockPrefab("Block", 1, 1, 10), BlockPrefab("HardBlock", 2, 2, 20), BulbPrefab(), BlockPrefab("Coin", 4, 1, 10) };

            var xml = new GameObject("XmlReader").AddComponent<XmlReader>();
            xml._levelHandler = builder;
            xml._LevelMag = levelMag;
            xml.levelNum = 1;
            xml.xmlDefinition = Enumerable.Range(1, Levels).Select(i => Resources.Load<TextAsset>("Levels/Level" + i)).ToArray();
            collectibles._XmlReader = xml;

            var scoring = new GameObject("ScoringHandler").AddComponent<ScoringHandler>();
            scoring._ScorePopUp = Host.Prefab("ScorePopUp", go => go.AddComponent<TextMesh>()).transform;
            scoring._SessionScorePopUp = Host.Prefab("SessionScorePopUp", go =>
            {
                var popUp = go.AddComponent<ScorePopUp>();
                popUp._UpdatedScore3 = Child(go, "BonusValue").AddComponent<Text>();
                popUp.BounusValuas = popUp._UpdatedScore3.transform;
                popUp.BounusImag = Child(go, "BonusImage").AddComponent<Image>().transform;
            }).transform;
            scoring._ScorePopUpEventBox = new GameObject("ScorePopUpEventBox").AddComponent<ScorePopUpEventBox>();
            scoring._ScorePopUP = new System.Collections.Generic.List<Transform>();

            var timer = new GameObject("GameTimerHandler").AddComponent<GameTimerHandler>();
            timer._ScoreObject = Child(timer.gameObject, "Timer").AddComponent<TextMesh>().transform;
            timer._LevelMag = levelMag;
            timer._Paddle = paddle;

            var gui = new GameObject("GUIHandler").AddComponent<GUIHandler>();
            gui._Paddle = paddleGo;
            gui._XmlReader = xml;
            gui._LevelOpener = levelMag;
            gui._screenMag = main;
            gui.BGs = new[] { Child(gui.gameObject, "BG1"), Child(gui.gameObject, "BG2") };
            gui._LoadgScreen = LoadingScreen(gui.gameObject);
            gui._CollectibleHandler = collectibles;
            gui._FbLoadngPrefabs = Host.Prefab("FbLoading");
            Sleigh<SantaRainDeer>("SantaDeer");
        }

        // The decorative sleigh: four deer on a rein line; the menu's rides with the camera, the gameplay one crosses the level.
        static T Sleigh<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            var deer = Enumerable.Range(0, 4).Select(i => { var d = Child(go, "Deer" + i); d.transform.localPosition = new Vector3(1f + i, 0f, 0f); return d; }).ToArray();
            var sleigh = go.AddComponent<T>();
            var line = go.AddComponent<LineRenderer>();
            line.positionCount = 2;
            var f = typeof(T);
            f.GetField("_Deer").SetValue(sleigh, deer);
            f.GetField("_lineRender").SetValue(sleigh, line);
            f.GetField("_lineRenderPos").SetValue(sleigh, new[] { go.transform, deer[3].transform });
            f.GetField("_DeerLength").SetValue(sleigh, 0.2f);
            return sleigh;
        }

        static GameObject[] GameplayScreens() => new[]
        {
            Screen<GuiEmpty>("Empty"),
            Screen<GUIGameplayMag>("GUIGameplay", "Pause"),
            Screen<PauseMag>("GUIPause", "Resume", "Restart", "LevelPage", "QuitGame"),
            CountDownItems(Screen<GUICountDown>("GUICountDown")),
            Screen<GUIContinue>("GUIContinue"),
            Screen<LevelFailedMag>("GUILevelFailed", "Restart", "LevelPage", "MainMenu"),
            Screen<LevelCompletsMag>("GUILevelCompletes", go => go.AddComponent<WaitForBonus>(), "Home", "Restart", "MainMenu"),
            Screen<GUIGameOver>("GUIGameOver"),
            Screen<GUITutorialGA1>("GUITutorialGA1"),
            Screen<GameOverMag>("GameOver", "Home", "Restart"),
            CountDownScreen("CountDown 3", ""),
        };

        // The round's 3-2-1: three items that enter one second apart; the screen settles when the last has entered.
        static GameObject CountDownScreen(string name, string next) => Screen<CountDown>(name, go =>
        {
            go.GetComponent<CountDown>()._NextPage = next;
            for (int i = 0; i < 3; i++)
            {
                var item = Child(go, (3 - i).ToString());
                item.AddComponent<GUIItemText>();
                item.AddComponent<GUIText>().text = (3 - i).ToString();
                var entry = item.AddComponent<MenuItemEntryAnim>();
                entry._Delay = i; entry._Duration = 1f;
                item.AddComponent<MenuItemExitAnim>();
            }
        });

        static GameObject CountDownItems(GameObject screen)
        {
            var countDown = screen.GetComponent<GUICountDown>();
            countDown._itemsCount = Enumerable.Range(0, 3).Select(i =>
            {
                var item = Child(screen, "Count" + (3 - i));
                var entry = item.AddComponent<MenuItemEntryAnim>();
                entry._PlayOnInit = false; entry._Duration = 1f;
                item.AddComponent<MenuItemExitAnim>();
                return (GUIItem)item.AddComponent<GUIItemText>();
            }).ToArray();
            return screen;
        }

        // ---- screens ----
        static GameObject Screen<T>(string name, params string[] buttons) where T : GUIItemsManager => Screen<T>(name, null, buttons);

        static GameObject Screen<T>(string name, Action<GameObject> build, params string[] buttons) where T : GUIItemsManager => Host.Prefab(name, go =>
        {
            var screen = go.AddComponent<T>();
            build?.Invoke(go);
            foreach (var b in buttons) Item<GUIItemButton>(go, b);
            Fill(screen);
        });

        // A screen item: the engine's text holder plus its entry and exit animations (played by the screen).
        static T Item<T>(GameObject parent, string name) where T : Component
        {
            var go = Child(parent, name);
            go.AddComponent<GUIText>();
            go.AddComponent<MenuItemEntryAnim>()._PlayOnInit = false;
            go.AddComponent<MenuItemExitAnim>();
            if (typeof(T) == typeof(GUIItemText)) go.AddComponent<PostEntryCountUp>();
            return go.AddComponent<T>();
        }

        static string ButtonName(string field)
        {
            var n = field.TrimStart('_');
            if (n == "CancelButton") return "NoButton";
            if (n == "FreeCoins") return "FreeCoinButton";
            return n.EndsWith("Button") ? n : n + "Button";
        }

        // Gives every unset reference of a component that a scene file would have wired (items, texts, images, objects) a plain child.
        public static void Fill(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType != typeof(GUIItemsManager) && f.DeclaringType.Assembly == typeof(GUIItemsManager).Assembly))
            {
                var t = f.FieldType;
                var v = f.GetValue(c);
                // Lists of texts and objects the scene filled (prices, rows, markers): six of each.
                if (t.IsArray && (v == null || ((Array)v).Length == 0) && new[] { typeof(GUIText), typeof(GameObject), typeof(GUIItemText) }.Contains(t.GetElementType()))
                    f.SetValue(c, v = Array.CreateInstance(t.GetElementType(), 6));
                if (t.IsArray && v is Array arr)
                {
                    for (int i = 0; i < arr.Length; i++)
                        if (arr.GetValue(i) == null || arr.GetValue(i).Equals(null)) arr.SetValue(Make(c.gameObject, t.GetElementType(), f.Name + i), i);
                    continue;
                }
                if (v != null && !v.Equals(null)) continue;
                var made = Make(c.gameObject, t, f.Name);
                if (made != null) f.SetValue(c, made);
            }
        }

        static object Make(GameObject parent, Type t, string field)
        {
            if (t == typeof(GUIItemButton)) return Item<GUIItemButton>(parent, ButtonName(field));
            if (t == typeof(GUIItemText)) return Item<GUIItemText>(parent, field.TrimStart('_'));
            if (t == typeof(GUIItemImage)) return Item<GUIItemImage>(parent, field.TrimStart('_'));
            if (t == typeof(GUIItem)) return Item<GUIItem>(parent, field.TrimStart('_'));
            if (t == typeof(GameObject)) return Item<GUIItem>(parent, field.TrimStart('_')).gameObject;
            if (t == typeof(GUIText)) return Child(parent, field.TrimStart('_')).AddComponent<GUIText>();
            if (t == typeof(TextMesh)) return Child(parent, field.TrimStart('_')).AddComponent<TextMesh>();
            if (t == typeof(Image)) return Child(parent, field.TrimStart('_')).AddComponent<Image>();
            if (t == typeof(Transform)) return Child(parent, field.TrimStart('_')).transform;
            return null;
        }

        // ---- prefabs and helpers ----
        static GameObject BallPrefab() => Host.Prefab("Ball", go =>
        {
            go.tag = "ball";
            go.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            go.AddComponent<MeshRenderer>();
            var col = go.AddComponent<SphereCollider>();
            col.sharedMaterial = new PhysicMaterial { name = "Bouncy", bounciness = 1f, bounceCombine = PhysicMaterialCombine.Maximum };
            var body = go.AddComponent<Rigidbody>();
            body.useGravity = false; body.isKinematic = true;
            body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
            go.AddComponent<BallBonusScoreHandler>();
            var ball = go.AddComponent<Ball>();
            ball._OffsetFromPaddle = new Vector3(0f, 0.6f, 0f);
            ball._Speed = 10f;
            ball._ScaleUpCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            ball._ScaleDownCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        });

        static GameObject BlockPrefab(string name, int type, int life, int score) => Host.Prefab(name, go =>
        {
            go.tag = "block";
            go.AddComponent<BoxCollider>();
            go.AddComponent<MeshRenderer>();
            var block = go.AddComponent<Block>();
            block._Type = type; block._Life = life; block._Score = score; block._SoundType = 1;
            block._powerUpId = eCollectiblesState.Collectibles_null;
            if (type == 4) { block._powerUpId = eCollectiblesState.Collectibles_fallingObjects; block._FallObjectID = "coin"; }
        });

        static GameObject BulbPrefab() => Host.Prefab("Bulb", go =>
        {
            go.AddComponent<BoxCollider>();
            go.AddComponent<MeshRenderer>();
            go.AddComponent<Bulb>()._bulbMat = Enumerable.Range(0, 3).Select(i => new Material(Shader.Find("Standard")) { name = "Bulb" + i }).ToArray();
        });

        static GameObject PickupPrefab(int state) => Host.Prefab("Pickup" + state, go =>
        {
            go.tag = "collectibles";
            go.AddComponent<BoxCollider>().isTrigger = true;
            go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
            var pickup = go.AddComponent<Collectibles>();
            pickup.collectibleID = (eCollectiblesState)Math.Min(state, (int)eCollectiblesState.Collectibles_SantaSocks);
            pickup._FinalScale = Vector3.one;
            pickup._Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            pickup._name = pickup.collectibleID.ToString();
        });

        static GameObject BlastPrefab(string name) => Host.Prefab(name, go =>
        {
            go.AddComponent<MeshRenderer>();
            var blast = go.AddComponent<Blast>();
            blast._Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        });

        // The loading overlay: shows one of its tips each time it opens.
        static GameObject LoadingScreen(GameObject parent)
        {
            var go = Child(parent, "Loading", false);
            go.AddComponent<loading>()._Instructions = Enumerable.Range(1, 3).Select(i => Child(go, "Tip" + i)).ToArray();
            return go;
        }

        static GameObject Wall(string name, Vector3 position, Vector3 size)
        {
            var go = new GameObject(name);
            go.transform.position = position;
            go.AddComponent<BoxCollider>().size = size;
            return go;
        }
    }
}
