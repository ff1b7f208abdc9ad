// FruitSalad's scene set-up: the camera, the game, spawn, knife and audio managers, pools of fruit and
// bombs, the power-ups, the knife sets, the background windows and the HUD with its loader, blank
// placeholders for art and sound. The round starts once the session config is loaded.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Games
{
    using FruitSalad.Gameplay;
    using FruitSalad.Gameplay.Spawnables;
    using FruitSalad.Managers;
    using FruitSalad.UI.HUD;
    using Support.UIHelperScripts;

    public class FruitSaladGame : GameSetup
    {
        public override string Name => "fruitsalad";
        public override string FirstScene => "FruitSalad";

        public override void Register() => Host.RegisterScene("FruitSalad", 0, Build);

        static readonly SpawnableTags[] Fruits = { SpawnableTags.Apple, SpawnableTags.Banana, SpawnableTags.Orange, SpawnableTags.Watermelon };
        static readonly PowerUpType[] PowerUps = { PowerUpType.LongKnife, PowerUpType.SmallKnife, PowerUpType.MultiKnife, PowerUpType.DoubleSpeed, PowerUpType.Shield };
        static readonly Color[] Colors = { Color.red, Color.yellow, new Color(1f, 0.5f, 0f), Color.green, Color.blue };

        static void Build()
        {
            var camera = OrthographicCamera(5f);

            var bg = new GameObject("Background").AddComponent<FS_BackgroundController>();
            bg.LeftWindow = Child(bg.transform, "LeftWindow").transform;
            bg.RightWindow = Child(bg.transform, "RightWindow").transform;

            var game = new GameObject("GameManager").AddComponent<FS_GameManager>();
            // AddComponent on an active object runs any Awake and OnEnable at once, so they see
            // these fields at their defaults. In a loaded Unity scene the serialized values are in
            // place before Awake.
            game.TotalObjectsInScreen = 10;
            game.SpawnDelay = 1f;
            game.BombStartTimeDelay = 5f;
            game.VelocityIncreaseRate = 5f;
            game.BladeSwiftness = 75f;
            Set(game, "_baseScore", 10);
            Set(game, "_bgController", bg);
            var combo = Get(game, "_combo");
            Set(combo, "DurationInSeconds", 1.5f);
            var textColors = new FS_GameManager.TextColor[6];
            for (int i = 0; i < textColors.Length; i++) textColors[i] = new FS_GameManager.TextColor { Primary = Color.white, Highlight = Color.yellow };
            Set(combo, "TextColors", textColors);
            Set(game, "_combo", combo);

            var audio = new GameObject("AudioManager").AddComponent<FS_AudioManager>();
            Set(audio, "_uiSFX", Sounds(audio.transform, "UISFX", 5));
            Set(audio, "_fruitSFX", Sounds(audio.transform, "FruitSFX", 8));
            Set(audio, "_bombSFX", Sounds(audio.transform, "BombSFX", 8));
            Set(audio, "_knifeAndPowerUpSFX", Sounds(audio.transform, "KnifeSFX", 3));

            // Each fruit kind and the bomb is a pool: a parent whose inactive children are thrown.
            var spawn = new GameObject("SpawnManager").AddComponent<FS_SpawnManager>();
            var fruits = new Transform[Fruits.Length];
            for (int i = 0; i < Fruits.Length; i++)
            {
                fruits[i] = Child(spawn.transform, Fruits[i] + "Pool").transform;
                for (int j = 0; j < 8; j++) Spawnable<FS_Fruit>(fruits[i], Fruits[i].ToString(), Fruits[i], true).ColorJuice = Colors[i];
            }
            Set(spawn, "_fruits", fruits);
            var bombs = Child(spawn.transform, "BombPool").transform;
            for (int j = 0; j < 4; j++) Spawnable<FS_Bomb>(bombs, "Bomb", SpawnableTags.Bomb, false).gameObject.tag = "Bomb";
            Set(spawn, "_bomb", bombs);
            var powerUps = new Transform[PowerUps.Length];
            for (int i = 0; i < PowerUps.Length; i++)
            {
                var tag = (SpawnableTags)Enum.Parse(typeof(SpawnableTags), PowerUps[i].ToString());
                var powerUp = Spawnable<FS_PowerUp>(spawn.transform, PowerUps[i].ToString(), tag, false);
                powerUp.ColorJuice = Colors[i];
                powerUps[i] = powerUp.transform;
            }
            Set(spawn, "_powerUps", powerUps);

            var canvas = new GameObject("Canvas", typeof(RectTransform));
            canvas.AddComponent<Canvas>();

            var indicator = Ui(canvas.transform, "PowerUpIndicator").AddComponent<FS_PowerUpIndicator>();
            Set(indicator, "_bgImage", Ui(indicator.transform, "PowerUpBg").AddComponent<Image>());
            Set(indicator, "_bgImageColors", Colors);
            Set(indicator, "_coolDownImage", Ui(indicator.transform, "CoolDown").AddComponent<Image>());
            Set(indicator, "_powerUpImage", Ui(indicator.transform, "PowerUpIcon").AddComponent<Image>());
            var sprites = new Sprite[PowerUps.Length];
            for (int i = 0; i < sprites.Length; i++) sprites[i] = (Sprite)Host.Placeholder(typeof(Sprite), PowerUps[i] + "Icon");
            Set(indicator, "_powerUpSprites", sprites);
            indicator.gameObject.SetActive(false);

            var knives = new GameObject("KnifeManager").AddComponent<FS_KnifeManager>();
            Set(knives, "_knifeCoolDownTime", 0.3f);
            Set(knives, "_powerUpIndicator", indicator);
            Set(knives, "_knifeChangeParticle", Particle(knives.transform, "KnifeChange"));
            Set(knives, "_powerUpPopParticle", Particle(knives.transform, "PowerUpPop"));
            var splashes = new ParticleSystem[4];
            for (int i = 0; i < splashes.Length; i++) splashes[i] = Particle(knives.transform, "Splash" + i);
            Set(knives, "_splashParticlesNormal", splashes);
            var sides = new Transform[3];
            for (int i = 0; i < sides.Length; i++)
            {
                var side = Child(knives.transform, "SideSplash" + i);
                side.AddComponent<SpriteRenderer>();
                side.SetActive(false);
                sides[i] = side.transform;
            }
            Set(knives, "_splashSideTransform", sides);
            var sets = Get(knives, "_knives");
            Set(sets, "NormalKnife", Knives(knives.transform, "Knife", 3, new Vector2(0.2f, 1f)));
            Set(sets, "NormalKnifeShootForce", new Vector3(0f, 30f));
            Set(sets, "LongKnife", Knives(knives.transform, "LongKnife", 3, new Vector2(0.2f, 2f)));
            Set(sets, "LongKnifeShootForce", new Vector3(0f, 30f));
            Set(sets, "ShortKnife", Knives(knives.transform, "ShortKnife", 3, new Vector2(0.2f, 0.6f)));
            Set(sets, "ShortKnifeShootForce", new Vector3(0f, 40f));
            Set(sets, "Shuriken", Knives(knives.transform, "Shuriken", 3, new Vector2(0.5f, 0.5f)));
            Set(sets, "ShurikenShootForce", new Vector3(0f, 25f));
            Set(knives, "_knives", sets);

            var loader = Ui(canvas.transform, "Loader").AddComponent<Tortevex_UILoader>();
            var loaderPanel = Ui(loader.transform, "LoaderPanel");
            loader.Loader = loaderPanel.AddComponent<CanvasGroup>();
            loaderPanel.SetActive(false);
            new GameObject("SceneLoader").AddComponent<Tortevex_UISceneLoader>();

            var ui = new GameObject("UIManager").AddComponent<FS_UIManager>();
            var hud = Ui(canvas.transform, "InGameUI").AddComponent<FS_InGameUI>();
            ui.InGameUI = hud;
            hud.FruitCountText = Text(hud.transform, "FruitCount");
            hud.FruitIcon = Ui(hud.transform, "FruitIcon").AddComponent<Image>();
            hud.WhiteScreen = Ui(hud.transform, "WhiteScreen").AddComponent<CanvasGroup>();
            var over = Ui(hud.transform, "GameOverPanel");
            over.AddComponent<CanvasGroup>();
            hud.GameOverPanel = over.transform;
            Button(over.transform, "Restart", ui.RestartGame);
            Button(over.transform, "Quit", ui.QuitGame);
            var display = Get(hud, "_gameOverDisplay");
            Set(display, "SpawnableDisplayList", new List<GameObject> { Hidden(over.transform, "BombDisplay") });
            Set(display, "GameOverCondition", new[] { Hidden(over.transform, "BombCharacter").transform, Hidden(over.transform, "EndCharacter").transform, Hidden(over.transform, "PauseCharacter").transform });
            Set(display, "GameOverScore", Text(over.transform, "GameOverScore"));
            Set(hud, "_gameOverDisplay", display);
            var explode = Ui(hud.transform, "BombExplode");
            for (int i = 0; i < 3; i++) Ui(explode.transform, "Blast" + i).AddComponent<Image>();
            explode.SetActive(false);
            Set(hud, "_bombExplodeEffect", explode.transform);
            Set(hud, "_bombPostExplodeEffect", Hidden(hud.transform, "BombPostExplode").transform);
            Set(hud, "_camera", camera.transform);
            var comboTexts = new Text[6];
            for (int i = 0; i < comboTexts.Length; i++) comboTexts[i] = Text(hud.transform, "Combo" + (i + 2));
            Set(hud, "_comboDisplayTexts", comboTexts);
            Set(hud, "_countDownText", Text(hud.transform, "CountDown"));
            Set(hud, "_gameTimeText", Text(hud.transform, "GameTime"));
            var header = Ui(hud.transform, "Header");
            header.AddComponent<CanvasGroup>();
            Set(hud, "_header", header.transform);
            Set(hud, "_infoText", Text(over.transform, "Info").transform);
            // The pause toggle shows the paused state; pressing it pauses or resumes.
            var pause = Ui(hud.transform, "PauseButton");
            pause.AddComponent<CanvasGroup>();
            pause.AddComponent<Toggle>();
            pause.AddComponent<Button>().onClick.AddListener(ui.CheckPause);
            Set(hud, "_pauseButton", pause.transform);
            var pausePanel = Ui(hud.transform, "PausePanel");
            Set(hud, "_pausePanelCanvas", pausePanel.AddComponent<CanvasGroup>());
            Set(hud, "_pauseTimerInfo", Text(pausePanel.transform, "PauseTimerInfo"));
            Set(hud, "_pauseTimerText", Text(pausePanel.transform, "PauseTimer"));
            Button(pausePanel.transform, "Resume", () => ui.PauseGame(false));
            Set(hud, "_submitData", Text(over.transform, "SubmitData"));
        }

        static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go;
        }

        static GameObject Ui(Transform parent, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent);
            return go;
        }

        static GameObject Hidden(Transform parent, string name)
        {
            var go = Ui(parent, name);
            go.SetActive(false);
            return go;
        }

        static Text Text(Transform parent, string name) => Ui(parent, name).AddComponent<Text>();

        static void Button(Transform parent, string name, UnityEngine.Events.UnityAction onClick)
            => Ui(parent, name).AddComponent<Button>().onClick.AddListener(onClick);

        static Transform Sounds(Transform parent, string name, int count)
        {
            var go = Child(parent, name);
            for (int i = 0; i < count; i++) go.AddComponent<AudioSource>().clip = (AudioClip)Host.Placeholder(typeof(AudioClip), name + i);
            return go.transform;
        }

        // A particle system with the three child systems the knife manager colours.
        static ParticleSystem Particle(Transform parent, string name)
        {
            var go = Child(parent, name);
            for (int i = 0; i < 3; i++) Child(go.transform, name + i).AddComponent<ParticleSystem>();
            return go.AddComponent<ParticleSystem>();
        }

        // An inactive pooled spawnable; a fruit has its two slices as children 0 and 1.
        static T Spawnable<T>(Transform parent, string name, SpawnableTags tag, bool sliced) where T : FS_Spawnables
        {
            var go = Child(parent, name);
            go.AddComponent<SpriteRenderer>().sprite = (Sprite)Host.Placeholder(typeof(Sprite), name);
            if (sliced)
            {
                Child(go.transform, name + "Left").AddComponent<SpriteRenderer>();
                Child(go.transform, name + "Right").AddComponent<SpriteRenderer>();
            }
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<CircleCollider2D>().isTrigger = true;
            var spawnable = go.AddComponent<T>();
            spawnable.Mass = 12f;
            spawnable.SpawnableTag = tag;
            // Awake and OnEnable have already run by this point. Deactivating now does not hold
            // them back the way an object saved inactive in a Unity scene would, where they wait
            // until it is first enabled.
            go.SetActive(false);
            return spawnable;
        }

        // Knives waiting at the bottom of the screen.
        static List<FS_Knife> Knives(Transform parent, string name, int count, Vector2 size)
        {
            var list = new List<FS_Knife>();
            for (int i = 0; i < count; i++)
            {
                var go = Child(parent, name + i);
                go.transform.position = new Vector3(0f, -4.5f, 0f);
                go.AddComponent<SpriteRenderer>().sprite = (Sprite)Host.Placeholder(typeof(Sprite), name);
                go.AddComponent<Rigidbody2D>();
                var collider = go.AddComponent<BoxCollider2D>();
                collider.isTrigger = true;
                collider.size = size;
                list.Add(go.AddComponent<FS_Knife>());
            }
            return list;
        }

        // A private [SerializeField] (or a field of a boxed serialized struct), set as the scene file would.
        static object Get(object target, string field) => Field(target, field).GetValue(target);
    }
}
