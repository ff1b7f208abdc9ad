// The Player's set-up for the endless road runner: the game scene's objects with their references, as the Unity scene
// would hold them (settings, camera, game/road/coin/bomb/power-up controllers, input, the HUD), and the prefabs of the
// character, the chaser's parts, the road tiles of two themes, the coin sets, bombs and power-ups, blank placeholders for
// art and sound.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Games
{
    public class RunnerGame : GameSetup
    {
        public override string Name => "runner";
        public override string FirstScene => "Game";

        public override void Register() => Host.RegisterScene("Game", 0, BuildScene);

        static GameObject Go(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        static AudioClip Clip(string name) => (AudioClip)Host.Placeholder(typeof(AudioClip), name);
        static AnimationClip Anim(string name) => (AnimationClip)Host.Placeholder(typeof(AnimationClip), name);
        static List<AnimationClip> Anims(params string[] names) { var l = new List<AnimationClip>(); foreach (var n in names) l.Add(Anim(n)); return l; }
        static Sprite Sprite(string name) => (Sprite)Host.Placeholder(typeof(Sprite), name);
        static T Ui<T>(string name, Transform parent, bool active = true) where T : Component => Go(name, parent, active).AddComponent<T>();

        static readonly string[] Sfx = { "game_slide", "game_fall_hole", "game_jump", "game_hit_obstacle", "game_tripping", "turn", "gameover",
            "game_collect_powerup", "game_shield", "game_get_coin", "generic", "Countdown", "ui_consumable", "ui_on_off_items" };

        // A tile: a blank mesh, with the obstacle windows of its type on a CellCollider (progress along the cell, tilt across).
        static GameObject Tile(string theme, RoadCell.cellType type)
        {
            return Host.Prefab(theme + "_" + type, go =>
            {
                go.AddComponent<MeshRenderer>();
                CellCollider c = null;
                CellCollider Col() => c ?? (c = go.AddComponent<CellCollider>());
                switch (type)
                {
                    case RoadCell.cellType.I_Tile_Jump:
                        Col().jumpActive = true; c.jumpStart = 0.45f; c.jumpEnd = 0.55f; break;
                    case RoadCell.cellType.I_Tile_Duck:
                        Col().duckActive = true; c.duckStart = 0.45f; c.duckEnd = 0.55f; break;
                    case RoadCell.cellType.I_Tile_JumpDuck:
                        Col().duckActive = true; c.duckStart = 0.45f; c.duckEnd = 0.55f; c.canJumpOverDuck = true; break;
                    case RoadCell.cellType.I_Tile_Broken:
                    case RoadCell.cellType.I_Tile_Switch:
                        Col().jumpActive = true; c.jumpStart = 0.4f; c.jumpSplat = 0.6f; c.jumpStumble = 0.65f; c.jumpEnd = 0.7f; break;
                    case RoadCell.cellType.I_Tile_Half_L: case RoadCell.cellType.I_Tile_Half_R:
                        Lean(Col(), 0.3f, 0.7f, -0.45f, 0f); break;
                    case RoadCell.cellType.I_Tile_Half_Front_L: case RoadCell.cellType.I_Tile_Half_Front_R:
                        Lean(Col(), 0.1f, 0.5f, -0.45f, 0f); break;
                    case RoadCell.cellType.I_Tile_Half_Rear_L: case RoadCell.cellType.I_Tile_Half_Rear_R:
                        Lean(Col(), 0.5f, 0.9f, -0.45f, 0f); break;
                    case RoadCell.cellType.I_Tile_Half_Wide_L: case RoadCell.cellType.I_Tile_Half_Wide_R:
                        Lean(Col(), 0.3f, 0.7f, -0.45f, 0.1f); break;
                    case RoadCell.cellType.I_Tile_Half_Both_L: case RoadCell.cellType.I_Tile_Half_Both_R:
                        Lean(Col(), 0.1f, 0.4f, -0.45f, 0f);
                        c.lean2Active = true; c.lean2Start = 0.6f; c.lean2End = 0.9f; c.lean2Left = 0f; c.lean2Right = 0.45f; c.lean2EdgeWidth = 0.15f; break;
                }
            });
        }

        static void Lean(CellCollider c, float start, float end, float left, float right)
        {
            c.lean1Active = true; c.lean1Start = start; c.lean1End = end; c.lean1Left = left; c.lean1Right = right; c.lean1EdgeWidth = 0.15f;
        }

        static RoadTheme Theme(string name, int index, Color color, bool floor)
        {
            var theme = new RoadTheme { themeName = name, themeIndex = index, BGM = "bgm_" + name, backGroundColor = color, needShowFloor = floor,
                t_skybox = (Texture)Host.Placeholder(typeof(Texture2D), name + "_sky"), floorMaterial = (Material)Host.Placeholder(typeof(Material), name + "_floor"),
                tilesPerType = 30, numArches = 3, decosPerType = 6 };
            for (var t = RoadCell.cellType.I_Tile; t < RoadCell.cellType.ERROR; t++) theme.tiles.Add(Tile(name, t));
            theme.tileTunnelInterior = theme.tiles[(int)RoadCell.cellType.I_Tile_TunnelInterior];
            theme.arch = Host.Prefab(name + "_arch", go => go.AddComponent<MeshRenderer>());
            theme.decos.Add(Host.Prefab(name + "_tree", go => go.AddComponent<MeshRenderer>()));
            theme.decos.Add(Host.Prefab(name + "_house", go => go.AddComponent<MeshRenderer>()));
            return theme;
        }

        // A coin set: children ONE, TWO and THREE, each a row of three coins of that value along the cell.
        static GameObject CoinSet(string name, GameObject shadow)
        {
            return Host.Prefab(name, go =>
            {
                var coins = new List<CoinController>();
                string[] rows = { "ONE", "TWO", "THREE" };
                for (int r = 0; r < 3; r++)
                {
                    var row = Go(rows[r], go.transform);
                    for (int i = -1; i <= 1; i++)
                    {
                        var coin = Go("Coin", row.transform);
                        coin.transform.localPosition = new Vector3(0f, 0.8f, i * 2f);
                        coin.AddComponent<MeshRenderer>();
                        var cc = coin.AddComponent<CoinController>();
                        cc.coinValue = (CoinController.CoinValue)r;
                        coins.Add(cc);
                    }
                }
                go.AddComponent<CoinSetController>().coins = coins.ToArray();
            });
        }

        static GameObject BombSet(string name)
        {
            return Host.Prefab(name, go =>
            {
                var bomb = Go("Bomb", go.transform);
                bomb.transform.localPosition = new Vector3(0f, 0.8f, 0f);
                bomb.AddComponent<MeshRenderer>();
                bomb.AddComponent<AudioSource>();
                bomb.AddComponent<BombController>();
            });
        }

        static GameObject Pickup(string name, PowerupsController.PowerupType type)
        {
            return Host.Prefab(name, go =>
            {
                go.AddComponent<MeshRenderer>();
                go.AddComponent<AudioSource>();
                go.AddComponent<PowerupController>().powerupType = type;
            });
        }

        static EffectParticle Effect(string name) => Host.Prefab(name, go => go.AddComponent<EffectParticle>().particleSystems = new[] { go.AddComponent<ParticleSystem>() }).GetComponent<EffectParticle>();

        static GameObject Character()
        {
            return Host.Prefab("Runner", go =>
            {
                go.AddComponent<Animation>();
                go.AddComponent<AudioSource>();
                var body = Go("Body", go.transform);
                body.AddComponent<SkinnedMeshRenderer>();
                var root = Go("Root", go.transform);
                var rocket = Go("Rocket", go.transform);
                var shadowProjector = Go("ShadowProjector", go.transform);
                var shadowPlane = Go("ShadowPlane", go.transform);
                var coinCollect = Go("CoinCollect", go.transform).AddComponent<ParticleSystem>();
                var p = go.AddComponent<PlayerController>();
                p.playerCharacter = "runner";
                p.isDebug = false;
                p.rootTransform = root.transform;
                p.rocket = rocket;
                p.shadowProjector = shadowProjector;
                p.shadowPlane = shadowPlane;
                p.coinCollect = coinCollect;
                p.clipsRun = Anims("run", "run_alt");
                p.clipsJump = Anims("jump");
                p.clipsDuck = Anims("duck");
                p.clipsStumble = Anims("stumble");
                p.clipsIdle = Anims("idle", "idle_alt");
                p.clipsActivated = Anims();
                p.clipsStandbyAlternate = Anims();
                p.clipDieGap = Anim("die_gap"); p.clipDieWall = Anim("die_wall"); p.clipDieDuck = Anim("die_duck");
                p.clipDieJump = Anim("die_jump"); p.clipDieBomb = Anim("die_bomb"); p.clipDieMonster = Anim("die_monster");
                p.clipStandby = Anim("standby"); p.clipActive = Anim("active");
                p.effect_boost = Effect("fx_boost"); p.effect_magnet = Effect("fx_magnet");
                p.effect_invisible = Effect("fx_invisible"); p.effect_x2xBooster = Effect("fx_x2x");
                p.effect_slide = Host.Prefab("fx_slide"); p.effect_crash = Host.Prefab("fx_crash"); p.effect_splash = Host.Prefab("fx_splash");
                p.effect_resurrection = Host.Prefab("fx_resurrection"); p.effect_thruObstacleAtBoost = Host.Prefab("fx_thru");
                p.effect_pickPowerup = Host.Prefab("fx_pick");
                p.dynamicMats = new[] { new DynamicMat { renderer = body.GetComponent<SkinnedMeshRenderer>(),
                    matNormal = (Material)Host.Placeholder(typeof(Material), "runner_normal"), matInvisible = (Material)Host.Placeholder(typeof(Material), "runner_invisible") } };
            });
        }

        static void BuildScene()
        {
            var audio = Go("AudioContainer").AddComponent<AudioContainer>();
            foreach (var id in Sfx) audio.list_sfxList.Add(new SFXSet { ID = id, audioClip = Clip(id) });
            foreach (var id in new[] { "title", "bgm_city", "bgm_desert" }) audio.list_musicList.Add(new SFXSet { ID = id, audioClip = Clip(id) });

            Go("GlobalSettings").AddComponent<GlobalSettings>().playerTiltSensitivity = 5f;

            var camGo = Go("Main Camera");
            camGo.tag = "MainCamera";
            camGo.transform.position = new Vector3(0f, 3f, -8f);
            camGo.AddComponent<Camera>();
            camGo.AddComponent<Skybox>().material = (Material)Host.Placeholder(typeof(Material), "skybox");
            var cameraController = camGo.AddComponent<CameraController>();
            cameraController.defaultTargetTransform = Go("TitleTarget").transform;
            cameraController.followDistanceY_RUN = 2.5f; cameraController.followDistanceZ_RUN = -5f;

            var floor = Go("Floor");
            floor.AddComponent<MeshRenderer>();

            var chaserGo = Go("Chaser");
            chaserGo.AddComponent<Animation>();
            var chaser = chaserGo.AddComponent<ChaserController>();
            chaser.clipsRun = Anims("run");
            chaser.clipsJump = Anims("jump");
            chaser.clipsDuck = Anims("duck");
            chaser.clipsEatPlayer = Anims("eat");

            var gameGo = Go("GameController");
            gameGo.AddComponent<AudioSource>();
            var game = gameGo.AddComponent<GameController>();
            game.characterPrefab = Character();
            game.chaserController = chaser;
            game.floor = floor;
            chaser.gameController = game;

            var road = Go("RoadController").AddComponent<RoadController>();
            road.gameController = game;
            road.roadThemes = new List<RoadTheme> { Theme("city", 0, new Color(0.5f, 0.7f, 1f), true), Theme("desert", 1, new Color(1f, 0.8f, 0.5f), false) };
            road.tileTunnelInterior = Host.Prefab("tunnel_interior", go => go.AddComponent<MeshRenderer>());

            var coinsGo = Go("CoinsController");
            coinsGo.AddComponent<AudioSource>();
            var coins = coinsGo.AddComponent<CoinsController>();
            coins.gameController = game;
            coins.poolInstanceCount = 12;
            coins.glow = Host.Prefab("coin_glow");
            coins.coinTile_Switch = CoinSet("coins_switch", null); coins.coinTile_I = CoinSet("coins_I", null);
            coins.coinTile_I_Half = CoinSet("coins_half", null); coins.coinTile_I_Half_Front = CoinSet("coins_half_front", null);
            coins.coinTile_I_Half_Rear = CoinSet("coins_half_rear", null); coins.coinTile_I_Half_Both = CoinSet("coins_half_both", null);
            coins.coinTile_I_Half_Wide = CoinSet("coins_half_wide", null); coins.coinTile_I_Broken = CoinSet("coins_broken", null);
            coins.coinTile_I_Jump = CoinSet("coins_jump", null); coins.coinTile_I_JumpDuck = CoinSet("coins_jumpduck", null);
            coins.coinTile_I_Duck = CoinSet("coins_duck", null); coins.coinTile_L = CoinSet("coins_L", null); coins.coinTile_T = CoinSet("coins_T", null);

            var bombs = Go("BombsController").AddComponent<BombsController>();
            bombs.poolInstanceCount = 4;
            bombs.bombTile_Switch = BombSet("bombs_switch"); bombs.bombTile_I = BombSet("bombs_I"); bombs.bombTile_I_Half = BombSet("bombs_half");
            bombs.bombTile_I_Half_Front = BombSet("bombs_half_front"); bombs.bombTile_I_Half_Rear = BombSet("bombs_half_rear");
            bombs.bombTile_I_Half_Both = BombSet("bombs_half_both"); bombs.bombTile_I_Half_Wide = BombSet("bombs_half_wide");
            bombs.bombTile_I_Broken = BombSet("bombs_broken"); bombs.bombTile_I_Jump = BombSet("bombs_jump"); bombs.bombTile_I_JumpDuck = BombSet("bombs_jumpduck");
            bombs.bombTile_I_Duck = BombSet("bombs_duck"); bombs.bombTile_L = BombSet("bombs_L"); bombs.bombTile_T = BombSet("bombs_T");

            var powerups = Go("PowerupsController").AddComponent<PowerupsController>();
            powerups.prefabBoost = Pickup("pickup_rocket", PowerupsController.PowerupType.Rocket);
            powerups.prefabInvisibilty = Pickup("pickup_heart", PowerupsController.PowerupType.Invisible);
            powerups.prefabMagnet = Pickup("pickup_magnet", PowerupsController.PowerupType.Magnet);
            powerups.prefabMegaCoin = Pickup("pickup_2x", PowerupsController.PowerupType.X2XBooster);

            Go("InputController").AddComponent<InputController>();

            BuildHud();
        }

        static void BuildHud()
        {
            var canvas = Go("Canvas");
            canvas.AddComponent<Canvas>();
            var c = canvas.transform;
            var ui = Go("UIHandler", c);
            ui.AddComponent<AudioSource>();
            var h = ui.AddComponent<UIHandler>();
            h.tutorialEnabled = true;

            var pausePanel = Go("PausePanel", c, false);
            Set(h, "pausePanel", pausePanel);
            Set(h, "pauseTimerText", Ui<Text>("PauseTimer", pausePanel.transform));
            Ui<Button>("Resume", pausePanel.transform).onClick.AddListener(h.ResumeButtonClicked);
            Ui<Button>("Quit", pausePanel.transform).onClick.AddListener(h.QuitGame);
            var lost = Go("ConnectionLostPanel", c, false);
            Set(h, "connectionLostPanel", lost);
            Set(h, "connectionLostTimerText", Ui<Text>("ConnectionLostTimer", lost.transform));
            Set(h, "retryButton", Ui<Button>("Retry", lost.transform));
            Set(h, "timeOutPanel", Go("TimeOutPanel", c, false));
            Set(h, "tunnelEntryText", Go("TunnelEntryText", c, false));
            foreach (var name in new[] { "distanceText", "coinsText", "clockTimeText", "messageText", "outPutText" })
                Set(h, name, Ui<Text>(name, c));
            var gameOver = Go("GameOverPanel", c, false);
            Set(h, "gameOverPanel", gameOver);
            foreach (var name in new[] { "coinTextInGameOver", "DistanceTextInGameOver", "scoreText", "powerUpCollectedText" })
                Set(h, name, Ui<Text>(name, gameOver.transform));
            Ui<Button>("Restart", gameOver.transform).onClick.AddListener(h.RestartGame);
            h.powerupCollectedText = Ui<Text>("PowerupLog", c);
            Set(h, "staticTutorialPanel", Go("StaticTutorialPanel", c, false));
            var p1 = Go("PowerUpPanel1", c, false);
            var p2 = Go("PowerUpPanel2", c, false);
            Set(h, "powerUpPanel1", p1); Set(h, "powerUpPanel2", p2);
            Set(h, "icon1", Ui<Image>("Icon1", p1.transform)); Set(h, "fill1", Ui<Image>("Fill1", p1.transform));
            Set(h, "icon2", Ui<Image>("Icon2", p2.transform)); Set(h, "fill2", Ui<Image>("Fill2", p2.transform));
            var tutorial = Go("InGameTutorialPanel", c, false);
            tutorial.AddComponent<Button>().onClick.AddListener(h.DisableTutorialPanel);
            Set(h, "inGameTutorialPanel", tutorial);
            Set(h, "tutorialText", Ui<Text>("TutorialText", tutorial.transform));
            Set(h, "tutorialimage", Ui<Image>("TutorialImage", tutorial.transform));
            Set(h, "tutorialSprites", new[] { Sprite("tut_tilt_left"), Sprite("tut_tilt_right"), Sprite("tut_slide"), Sprite("tut_jump"), Sprite("tut_powerup"), Sprite("tut_timer") });
            Set(h, "heart", Sprite("heart")); Set(h, "rocket", Sprite("rocket")); Set(h, "x2xBooster", Sprite("x2x")); Set(h, "magnet", Sprite("magnet"));
            var countDown = Go("CountDownPanel", c, false);
            Set(h, "countDownPanel", countDown.transform);
            Set(h, "countDownImage", Ui<Image>("CountDownImage", countDown.transform));
            Set(h, "countDownSprites", new[] { Sprite("go"), Sprite("1"), Sprite("2"), Sprite("3") });
            var images = new TweenScale[4];
            for (int i = 0; i < 4; i++) images[i] = Ui<TweenScale>("CountDown" + i, countDown.transform, false);
            Set(h, "countDownImages", images);
            var pause = Ui<Button>("PauseButton", c);
            pause.onClick.AddListener(h.PauseButtonClicked);
            Set(h, "pauseButton", pause);
        }
    }
}
