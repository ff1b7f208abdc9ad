// The TS block-stack puzzle's scene, as its Unity scene file would hold it: a 3×3 board that turns, the
// nine ray columns, shadows, warnings and bursts over it, seven polycube prefabs, and the menus, HUD,
// pause and game-over panels. Art is left out; cubes are 2-unit boxes on the Default layer.
using UnityEngine;
using UnityEngine.UI;

namespace Player.Games
{
    public class TS : GameSetup
    {
        public const int ShadowLayer = 8;

        public override string Name => "ts";
        public override string FirstScene => "TS";

        public override void Register()
        {
            // A fresh start of the app: the game's statics begin at their defaults.
            TSHelper.score = 0; TSHelper.isPaused = TSHelper.isBlasting = TSHelper.isGameOver = false; TSHelper.isSoundEnabled = true;
            Host.RegisterScene("TS", 0, Build);
        }

        // The board columns, row-major by x then z: index i*3+j is (x, z) = (2i-2, 2j-2).
        static Vector3 Column(int index) => new Vector3(index / 3 * 2 - 2, 0f, index % 3 * 2 - 2);

        static readonly Vector3[] Flat = { Vector3.zero };
        static readonly Vector3[] Turns = { Vector3.zero, new Vector3(0, 90, 0), new Vector3(0, 180, 0), new Vector3(0, 270, 0) };

        static void Build()
        {
            // Awake and Start run in this order: the session speeds reach the puzzle manager before its InitData,
            // and the stored sound state is read (TSHelper.Init) before the music and icon use it.
            var mpl = new GameObject("MPLHelper").AddComponent<TSMPLHelper>();
            var puzzle = new GameObject("PuzzleManager").AddComponent<TSPuzzleManager>();
            var sound = new GameObject("SoundManager").AddComponent<TSSoundManager>();
            var gm = new GameObject("GameManager").AddComponent<TSGameManager>();
            var ui = new GameObject("UIManager").AddComponent<TSUIManager>();
            var spawner = new GameObject("SpawnManager").AddComponent<TSSpawnManager>();
            new GameObject("InputManager").AddComponent<TSInputManager>();

            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>().fieldOfView = 60f;
            cam.transform.position = new Vector3(0f, 26f, -30f);
            cam.transform.LookAt(new Vector3(0f, 4f, 0f));
            cam.AddComponent<TSCameraScript>();
            Child(cam, "Light");
            Child(cam, "Sight").transform.position = new Vector3(0f, 2f, -20f);

            // The board: its collider's top is y = 0; placed pieces turn with it.
            var plane = new GameObject("Plane");
            var floor = plane.AddComponent<BoxCollider>();
            floor.size = new Vector3(6f, 1f, 6f);
            floor.center = new Vector3(0f, -0.5f, 0f);
            gm.Plane = plane.transform;
            gm.Patterns = Child(plane, "Patterns").transform;
            puzzle.spawn = new GameObject("Spawn").transform;

            // The ray columns and their shadows turn with the board, so that each stays over its stack column.
            var raycast = Child(plane, "Raycast");
            var rm = raycast.AddComponent<TSRaycastManager>();
            rm.defaultMask = 1 << 0;
            rm.shadowMask = 1 << 0 | 1 << ShadowLayer;
            gm.Raycast = raycast.transform;
            gm.Shadow = Child(plane, "Shadow").transform;
            gm.Warnings = new GameObject("Warnings").transform;
            gm.Blast = new GameObject("Blast").transform;
            gm.Drop = new GameObject("Drop").transform;
            for (int i = 0; i < 9; i++)
            {
                Child(raycast, "Ray" + i).transform.localPosition = Column(i);
                var shadow = Child(gm.Shadow.gameObject, "Shadow" + i, false);
                shadow.tag = "Unfit";
                shadow.transform.position = Column(i);
                var shape = Child(shadow, "Shape");
                shape.tag = "Shadow";
                shape.layer = ShadowLayer;
                shape.AddComponent<BoxCollider>();
                shape.AddComponent<MeshRenderer>();
                var warning = Child(gm.Warnings.gameObject, "Warning" + i, false);
                warning.transform.position = Column(i);
                warning.AddComponent<MeshRenderer>();
                var blast = Child(gm.Blast.gameObject, "Blast" + i);
                Child(blast, "Burst").AddComponent<ParticleSystem>();
                Child(blast, "Debris").AddComponent<ParticleSystem>();
                Child(gm.Drop.gameObject, "Drop" + i, false).AddComponent<ParticleSystem>();
            }

            puzzle.height = 6;
            puzzle.spawnHeight = 16f;
            puzzle.startFallSpeed = 2f;
            puzzle.maxFallSpeed = 6f;
            puzzle.dropSpeed = 40f;
            puzzle.delay = 0.5f;
            puzzle.palette = new[] { Color.red, Color.green, Color.blue, Color.yellow, Color.cyan, Color.magenta };

            spawner.difficultySheet = Resources.Load<TextAsset>("TS/DifficultySheet");
            spawner.spawnPos = new Vector3[9];
            for (int i = 0; i < 9; i++) spawner.spawnPos[i] = Column(i);
            // The column nearest the camera: a piece fitted there is turned away from it.
            spawner.noSpawnPos = new[] { new Vector3(0f, 0f, -2f) };
            spawner.patterns = new[]
            {
                Piece("Single", Flat, new Vector3(0, 0, 0)),
                Piece("Domino", new[] { Vector3.zero, new Vector3(0, 90, 0), new Vector3(0, 0, 90) }, new Vector3(0, 0, 0), new Vector3(1, 0, 0)),
                Piece("Line", new[] { Vector3.zero, new Vector3(0, 90, 0), new Vector3(0, 0, 90) }, new Vector3(-1, 0, 0), new Vector3(0, 0, 0), new Vector3(1, 0, 0)),
                Piece("Corner", new[] { Vector3.zero, new Vector3(0, 90, 0), new Vector3(0, 180, 0), new Vector3(0, 270, 0), new Vector3(90, 0, 0) }, new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1)),
                Piece("Square", Flat, new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1)),
                Piece("Tee", Turns, new Vector3(-1, 0, 0), new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1)),
                Piece("Ell", Turns, new Vector3(-1, 0, 0), new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 0, 1)),
            };

            var music = new GameObject("Music").AddComponent<AudioSource>();
            // This music clip is 44100 × 60 samples at 44100 Hz, which is sixty seconds of silence
            // on a loop.
            music.clip = AudioClip.Create("music", 44100 * 60, 1, 44100, false);
            music.loop = true;
            music.playOnAwake = false;
            sound.music_source = music;
            sound.sfx_source = new GameObject("SFX").AddComponent<AudioSource>();
            sound.sfx_source.playOnAwake = false;
            sound.sfx = new AudioClip[4];
            // Each of the four effect clips is 22050 samples at 44100 Hz, half a second of
            // silence, named after the SFX value cast from its index 0 to 3.
            for (int i = 0; i < 4; i++) sound.sfx[i] = AudioClip.Create(((SFX)i).ToString(), 22050, 1, 44100, false);
            sound.music_on = (Sprite)Host.Placeholder(typeof(Sprite), "music_on");
            sound.music_off = (Sprite)Host.Placeholder(typeof(Sprite), "music_off");

            // The canvas, scaled to the screen width.
            var canvas = new GameObject("Canvas");
            canvas.AddComponent<RectTransform>();
            canvas.AddComponent<Canvas>();
            var fix = canvas.AddComponent<TSMultiResolutionFix>();
            fix.scaler = canvas.AddComponent<CanvasScaler>();
            fix.bgUI = Child(canvas, "Background").transform;
            Child(fix.bgUI.gameObject, "Sky").AddComponent<RectTransform>();
            var clouds = Child(canvas, "Clouds").AddComponent<TSCloudScript>();
            clouds.imageType = ImageType.Image;
            clouds.cloudTypes = new[] { (Sprite)Host.Placeholder(typeof(Sprite), "cloud") };
            clouds.positions = new[] { 300f, 600f };
            for (int i = 0; i < 2; i++) Child(clouds.gameObject, "Cloud" + i).AddComponent<Image>();

            ui.MainMenu = Group(canvas, "MainMenu", true);
            ui.countdownText = Text(ui.MainMenu.gameObject, "Countdown");
            Button(ui.MainMenu.gameObject, "Play").onClick.AddListener(ui.StartGame);
            var soundButton = Button(canvas, "Sound");
            sound.sound_Image = soundButton.gameObject.AddComponent<Image>();
            soundButton.onClick.AddListener(sound.ToggleSoundState);

            ui.hud = Group(canvas, "HUD", false);
            ui.scoreText = Text(ui.hud.gameObject, "Score");
            ui.blastScoreText = Text(ui.hud.gameObject, "BlastScore");
            ui.multiplierText = Text(ui.hud.gameObject, "Multiplier");
            ui.hudCountdownText = Text(ui.hud.gameObject, "ResumeCountdown");
            ui.hudCountdownText.gameObject.SetActive(false);
            Text(ui.hud.gameObject, "Timer").gameObject.AddComponent<TimerScript>();
            Button(ui.hud.gameObject, "Pause").onClick.AddListener(ui.Pause);

            ui.pauseMenu = Group(canvas, "PauseMenu", false);
            ui.remainingTimeText = Text(ui.pauseMenu.gameObject, "RemainingTime");
            Button(ui.pauseMenu.gameObject, "Resume").onClick.AddListener(ui.ActivateResumeCountdown);
            Button(ui.pauseMenu.gameObject, "Quit").onClick.AddListener(ui.Quit);

            ui.finalScoreText = Text(canvas, "FinalScore");
            ui.finalScoreText.gameObject.SetActive(false);
            ui.gameOverReasonText = Text(canvas, "GameOverReason");
            ui.gameOverReasonText.gameObject.SetActive(false);
            ui.gameOverMenu = Group(canvas, "GameOverMenu", false);
            Button(ui.gameOverMenu.gameObject, "Restart").onClick.AddListener(ui.Restart);
        }

        // A polycube: cells in board units (2 world units each), the TSPattern's fixed pools of joint colliders and
        // of bodies (kinematic until a blast lets them settle), and the rotations it may spawn in.
        static GameObject Piece(string name, Vector3[] rotations, params Vector3[] cells) => Host.Prefab(name, go =>
        {
            var pattern = go.AddComponent<TSPattern>();
            pattern.value = cells.Length;
            pattern.possibeRotations = rotations;
            pattern.cubesParent = Child(go, "Cubes").transform;
            for (int i = 0; i < cells.Length; i++)
            {
                var cube = Child(pattern.cubesParent.gameObject, "Cube" + i);
                cube.transform.localPosition = cells[i] * 2f;
                cube.transform.localScale = Vector3.one * 2f;
                cube.AddComponent<MeshRenderer>();
                cube.AddComponent<BoxCollider>();
            }
            pattern.rigidbodies = Child(go, "Rigidbodies").transform;
            for (int i = 0; i < cells.Length; i++) Child(pattern.rigidbodies.gameObject, "Body" + i).AddComponent<Rigidbody>().isKinematic = true;
            var colliders = Child(go, "Colliders");
            pattern.colliders = new Transform[cells.Length + 2];
            for (int i = 0; i < pattern.colliders.Length; i++)
            {
                var c = Child(colliders, "Collider" + i, false);
                c.AddComponent<BoxCollider>();
                pattern.colliders[i] = c.transform;
            }
        });

        static CanvasGroup Group(GameObject parent, string name, bool active) => Child(parent, name, active).AddComponent<CanvasGroup>();
        static Text Text(GameObject parent, string name) => Child(parent, name).AddComponent<Text>();
        static Button Button(GameObject parent, string name) => Child(parent, name).AddComponent<Button>();
    }
}
