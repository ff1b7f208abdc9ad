// JumpJump's scenes, as its Unity scene files would hold them: scene 0 the tutorial (its Play button
// loads the game), scene 1 the game. Art is left out; platforms and the player are boxes.
using UnityEngine;
using UnityEngine.UI;

namespace Player.Games
{
    using EZObjectPools;

    public class JumpJump : GameSetup
    {
        public const int PlatformLayer = 8;

        public override string Name => "jumpjump";
        public override string FirstScene => "JumpJump_Tutorial";

        public override void Register()
        {
            Host.RegisterScene("JumpJump_Tutorial", 0, () =>
            {
                var tutorial = new GameObject("Tutorial").AddComponent<JumpJUmp_Tutorial>();
                Button("Play", null).onClick.AddListener(tutorial.PlayGame);
            });
            Host.RegisterScene("JumpJump", 1, BuildGame);
        }

        static void BuildGame()
        {
            // A platform: the root the game moves and squashes, with 8 variants of which one is shown; the variants carry the colliders the landing ray looks for.
            var platform = Host.Prefab("Platform", go =>
            {
                go.AddComponent<JumpJump_Platform>();
                for (int i = 0; i < 8; i++)
                {
                    var variant = Child(go, "Variant" + i);
                    variant.layer = PlatformLayer;
                    variant.AddComponent<BoxCollider>();
                }
            });
            var player = Host.Prefab("Player", go =>
            {
                var rb = go.AddComponent<Rigidbody>();
                rb.constraints = RigidbodyConstraints.FreezeRotation;
                go.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1f, 0.6f);
                go.AddComponent<CapsuleCollider>();
                go.AddComponent<AudioSource>();
                var pc = go.AddComponent<JumpJump_PlayerController>();
                pc.rb = rb;
                pc.mask = 1 << PlatformLayer;
                pc.particle = Child(go, "ChargeParticle", false);
                pc.perfect = Child(go, "Perfect", false);
            });

            var gm = new GameObject("GameManager").AddComponent<JumpJump_GameManager>();
            // Any Awake of JumpJump_GameManager has already run, while cam, the prefabs and the
            // panels below were still unset. A loaded Unity scene would have them set before
            // Awake.
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            cam.transform.position = new Vector3(-4f, 8f, -6f);
            gm.cam = cam.transform;
            gm.cameraController = cam.AddComponent<JumpJump_CameraController>();
            gm.cameraController.Xoffset = gm.cameraController.Zoffset = new Vector3(-4f, 8f, -6f);
            gm.playerPrefab = player;
            gm.pointsEffect = new GameObject("PointsEffect");
            gm.pointsEffectText = gm.pointsEffect.AddComponent<TextMesh>();
            gm.pointsEffect.SetActive(false);

            new GameObject("Canvas").AddComponent<Canvas>();
            gm.scoreGO = new GameObject("ScorePanel");
            gm.scoreTxt = Text("Score", gm.scoreGO);
            gm.lifeTxt = Text("Life", gm.scoreGO);
            gm.gameOverPanel = new GameObject("GameOverPanel");
            gm.GOtext = Text("GameOverText", gm.gameOverPanel);
            gm.goScoreTxt = Text("GameOverScore", gm.gameOverPanel);
            Button("Replay", gm.gameOverPanel).onClick.AddListener(gm.Replay);
            gm.gameOverPanel.SetActive(false);
            gm.pausePanel = new GameObject("PausePanel");
            gm.pauseTimerTxt = Text("PauseTimer", gm.pausePanel);
            Button("Resume", gm.pausePanel).onClick.AddListener(gm.ResumeApp);
            Button("Quit", gm.pausePanel).onClick.AddListener(gm.QuitGame);
            gm.pausePanel.SetActive(false);

            var pool = new GameObject("PlatformPool").AddComponent<EZObjectPool>();
            pool.Template = platform;
            pool.PoolSize = 5;
            var obstacles = new GameObject("ObstacleManager").AddComponent<JumpJump_ObstacleManager>();
            obstacles.platformPool = pool;
            obstacles.prefab = platform;
        }

        static Text Text(string name, GameObject parent) => Child(parent, name).AddComponent<Text>();
        static Button Button(string name, GameObject parent) => Child(parent, name).AddComponent<Button>();
    }
}
