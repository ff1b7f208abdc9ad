// NJ tower jumper's scene, as its Unity scene file would hold it: scene 0 the game (Restart reloads it). Art is left out;
// floors, walls, spikes, pick-ups and the runner are boxes. Objects are made in the order the scripts' Start methods need:
// the game manager (it clears the game state), the runner, the floors, the platform manager (it lays the floors out), the HUD
// (it freezes the runner for the countdown).
using UnityEngine;
using UnityEngine.UI;

namespace Player.Games
{
    using TORRORIX;

    public class NJ : GameSetup
    {
        public const int PlatformLayer = 8, WallLayer = 9, PickupLayer = 10, ObstacleLayer = 27;
        public const int Tiles = 5, FloorColliders = 3, FloorSpikes = 5, Floors = 8;

        public override string Name => "nj";
        public override string FirstScene => "Game";

        public override void Register() => Host.RegisterScene("Game", (int)Scenes.Game, Build);

        static void Build()
        {
            new GameObject("PhysicsSettings").AddComponent<NJPhysicsSettings>();
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            var camera = cam.AddComponent<Camera>();
            camera.orthographic = true;
            cam.transform.position = new Vector3(0f, 4f, -10f);
            var follow = cam.AddComponent<NJCameraFollow>();
            var bg = Child(cam, "Background");
            bg.transform.localPosition = new Vector3(0f, 0f, 20f);
            bg.AddComponent<SpriteRenderer>();
            bg.AddComponent<NJBGScript>();

            new GameObject("GameManager").AddComponent<NJGameManager>();

            var sound = new GameObject("SoundManager").AddComponent<NJSoundManager>();
            sound.jump_source = Audio(sound.gameObject, "jump");
            sound.celebration_source = Audio(sound.gameObject, "celebration");
            sound.death_source = Audio(sound.gameObject, "death");
            sound.coin_source = Audio(sound.gameObject, "coin");
            sound.music_source = Audio(sound.gameObject, "music");
            sound.music_source.loop = true;
            sound.sfx_on = Sprite("sfx_on"); sound.sfx_off = Sprite("sfx_off");
            sound.music_on = Sprite("music_on"); sound.music_off = Sprite("music_off");

            var player = BuildPlayer();
            follow.target = player.transform;

            var platforms = new GameObject("Platforms");
            for (int i = 0; i < Floors; i++) BuildFloor(platforms, i);

            var pm = new GameObject("PlatformManager").AddComponent<NJPlatformManager>();
            pm.platform = platforms.transform;
            pm.side_normal = Sprite("side_normal"); pm.side_glow = Sprite("side_glow");
            pm.mid_nomral = Sprite("mid_normal"); pm.mid_glow = Sprite("mid_glow");
            pm.platform_normal = Sprite("platform_normal"); pm.platform_glow = Sprite("platform_glow");
            pm.Spike_FX = Host.Prefab("Spike_FX", go => go.AddComponent<ParticleSystem>());
            pm.PlatformJSON = Data("PlatformJSON");
            pm.patternJSON = Data("PatternJSON");
            pm.rotatingPlatormJSON = Data("RotatingPlatformJSON");
            pm.powerUpPos = Data("PowerUpPos");
            pm.failSafeJSON = Data("FailSafeJSON");
            pm.floorData.shield_pool = Pickups("ShieldPool", "Shield");
            pm.floorData.boost_pool = Pickups("BoostPool", "Booster");
            pm.floorData.numSprites = new Sprite[10];
            for (int i = 0; i < 10; i++) pm.floorData.numSprites[i] = Sprite("Num_" + i);

            BuildHud();
        }

        static GameObject BuildPlayer()
        {
            var go = new GameObject("Player");
            go.transform.position = new Vector3(0f, 0.6f, 0f);
            go.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 1f);
            var pc = go.AddComponent<NJPlayerManager>();
            pc.side.layer = (1 << WallLayer) | (1 << ObstacleLayer);
            pc.platform_base.layer = pc.jumpLeft.layer = pc.jumpRight.layer = 1 << PlatformLayer;
            var character = Child(go, "Character");
            pc.Character_Anim = character.AddComponent<SpriteRenderer>();
            character.AddComponent<Animator>();
            pc.Shield_Default = Child(go, "Shield_Default", false);
            pc.Shield_Boost = Child(null, "Shield_Boost", false);
            pc.Shield_Boost.AddComponent<SpriteRenderer>();
            pc.jump_fx = Host.Prefab("Jump_FX", fx =>
            {
                fx.AddComponent<ParticleSystem>();
                Child(fx, "Dust"); Child(fx, "DoubleJump");
            });
            pc.death_fx = Host.Prefab("Death_FX", fx => fx.AddComponent<ParticleSystem>());
            // Below the floors kept under the runner, so a fall always ends on something.
            pc.bottom_Collider = new GameObject("BottomCollider") { layer = PlatformLayer };
            pc.bottom_Collider.AddComponent<BoxCollider2D>().size = new Vector2(20f, 1f);
            pc.bottom_Collider.transform.position = new Vector3(0f, -9f, 0f);
            return go;
        }

        // A floor as the platform scripts read it: tagged parents for the tiles (sprites, and one-way colliders for the
        // runs of tiles), the spikes and the three wall slots (left, middle, right), each a wall or a laser; and the
        // digit sprites of its number.
        static void BuildFloor(GameObject platforms, int i)
        {
            var floor = Child(platforms, "Floor" + i);
            floor.AddComponent<NJFloorScript>();
            var tiles = Child(floor, "PlatformParent");
            tiles.tag = "PlatformParent";
            var sprites = Child(tiles, "Sprites");
            for (int t = 0; t < Tiles; t++)
            {
                var tile = Child(sprites, "Tile" + t);
                tile.transform.localPosition = new Vector3((t - 2) * 1.75f, 0f, 0f);
                tile.AddComponent<SpriteRenderer>();
            }
            var colliders = Child(tiles, "Colliders");
            for (int c = 0; c < FloorColliders; c++)
            {
                var col = Child(colliders, "Collider" + c);
                col.tag = "Platform";
                col.layer = PlatformLayer;
                col.AddComponent<BoxCollider2D>().usedByEffector = true;
                col.AddComponent<PlatformEffector2D>();
                col.AddComponent<SpriteRenderer>();
            }
            var spikes = Child(floor, "SpikeParent");
            spikes.tag = "SpikeParent";
            for (int s = 0; s < FloorSpikes; s++)
            {
                var spike = Child(spikes, "Spike" + s, false);
                spike.tag = "Spike";
                spike.layer = ObstacleLayer;
                Trigger(spike, new Vector2(0.8f, 0.8f), Vector2.zero);
                spike.AddComponent<SpriteRenderer>();
            }
            var walls = Child(floor, "WallParent");
            walls.tag = "WallParent";
            for (int w = 0; w < 3; w++)
            {
                var slot = Child(walls, "Slot" + w, w != 1);
                slot.transform.localPosition = new Vector3((w - 1) * 4.8f, 0f, 0f);
                var wall = Child(slot, "Wall");
                wall.tag = "Wall";
                wall.layer = WallLayer;
                Trigger(wall, new Vector2(0.4f, 4f), new Vector2(0f, 2f));
                wall.AddComponent<SpriteRenderer>();
                var laser = Child(slot, "Laser", false);
                laser.tag = "Electric";
                laser.layer = ObstacleLayer;
                Trigger(laser, new Vector2(0.4f, 4f), new Vector2(0f, 2f));
                laser.AddComponent<SpriteRenderer>();
            }
            var text = Child(floor, "Text");
            for (int d = 0; d < 3; d++) Child(text, "Digit" + d, false).AddComponent<SpriteRenderer>();
        }

        // Three pick-ups parked out of play; a floor moves one in when it carries a pick-up. Children: the pick-up
        // particle, then three visuals.
        static Transform Pickups(string name, string tag)
        {
            var pool = new GameObject(name);
            for (int i = 0; i < 3; i++)
            {
                var p = Child(pool, tag + i);
                p.tag = tag;
                p.layer = PickupLayer;
                p.transform.localPosition = new Vector3(0f, -10f, 0f);
                Trigger(p, new Vector2(0.8f, 0.8f), Vector2.zero);
                p.AddComponent<NJPowerUpScript>();
                Child(p, "Particle").AddComponent<ParticleSystem>();
                Child(p, "Icon").AddComponent<SpriteRenderer>();
                Child(p, "Glow").AddComponent<SpriteRenderer>();
                Child(p, "Ring").AddComponent<SpriteRenderer>();
            }
            return pool.transform;
        }

        static void BuildHud()
        {
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>();
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1080f, 1920f);
            var hudGo = UI(canvas, "HUD");
            var hud = hudGo.AddComponent<NJHUDManager>();
            hud.canvas = (RectTransform)canvas.transform;
            hud.hud_scoreText = Text(hudGo, "ScoreText");
            hud.hud_floorText = Text(hudGo, "FloorText");
            hud.countdownText = Text(hudGo, "CountdownText");
            hud.shieldTimer = UI(hudGo, "ShieldTimer", false).AddComponent<Image>();
            hud.pauseBtn = UI(hudGo, "PauseButton").AddComponent<Button>();
            hud.pauseBtn.onClick.AddListener(hud.Pause);
            hud.blur = UI(hudGo, "Blur", false);
            hud.ScorePopParent = new GameObject("ScorePops").transform;
            for (int i = 0; i < 4; i++) Child(hud.ScorePopParent.gameObject, "ScorePop" + i, false).AddComponent<TextMesh>();
            hud.scorePositiveColor = Color.green;
            hud.scoreNegativeColor = Color.red;

            hud.pauseMenuPrefab = Host.Prefab("PauseMenu", go =>
            {
                go.SetActive(false);
                var panel = UI(go, "PausePanel");
                UI(panel, "Backdrop").AddComponent<Image>();
                UI(panel, "Resume").AddComponent<Button>();
                UI(panel, "Quit").AddComponent<Button>();
                var sfx = UI(panel, "SFX"); sfx.AddComponent<Image>(); sfx.AddComponent<Button>();
                var music = UI(panel, "Music"); music.AddComponent<Image>(); music.AddComponent<Button>();
                Text(panel, "TimeLeft");
            });
            hud.scorePanelPrefab = Host.Prefab("ScorePanel", go =>
            {
                go.SetActive(false);
                Text(go, "Score"); Text(go, "Best"); Text(go, "Message");
            });
            hud.gameOverMenuPrefab = Host.Prefab("GameOverMenu", go =>
            {
                go.SetActive(false);
                UI(UI(go, "Panel"), "Restart").AddComponent<Button>();
            });
        }

        static GameObject UI(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        static Text Text(GameObject parent, string name) => UI(parent, name).AddComponent<Text>();
        static Sprite Sprite(string name) => (Sprite)Host.Placeholder(typeof(Sprite), name);
        static AudioSource Audio(GameObject go, string clip)
        {
            var source = go.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.clip = (AudioClip)Host.Placeholder(typeof(AudioClip), clip);
            return source;
        }

        static TextAsset Data(string name) => Resources.Load<TextAsset>("NJ/" + name);

        static void Trigger(GameObject go, Vector2 size, Vector2 offset)
        {
            var box = go.AddComponent<BoxCollider2D>();
            box.size = size;
            box.offset = offset;
            box.isTrigger = true;
        }
    }
}
