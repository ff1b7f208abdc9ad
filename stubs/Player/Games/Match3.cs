// Match3's scene set-up: the camera, the game, level, audio managers and the toast and loader, with
// blank pieces, cells and effects as prefabs. The round starts once the session config is loaded.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Games
{
    using DigitalRuby.LightningBolt;
    using Match3;

    public class Match3Game : GameSetup
    {
        public override string Name => "match3";
        public override string FirstScene => "Match3";

        public override void Register() => Host.RegisterScene("Match3", 0, Build);

        static readonly string[] Kinds = { "Item1", "Item2", "Item3", "Item4", "Item5", "Item6" };

        static GameObject Piece(string name, ItemData.ItemType type, BonusType bonus) => Host.Prefab(name, go =>
        {
            go.AddComponent<SpriteRenderer>().sprite = (Sprite)Host.Placeholder(typeof(Sprite), name);
            go.AddComponent<BoxCollider2D>();
            var item = go.AddComponent<ItemData>();
            item.Type = type;
            item.Bonus = bonus;
        });

        static GameObject[] Pieces(string prefix, BonusType bonus)
        {
            var pieces = new GameObject[Kinds.Length];
            for (int i = 0; i < Kinds.Length; i++) pieces[i] = Piece(prefix + Kinds[i], (ItemData.ItemType)i, bonus);
            return pieces;
        }

        static Sprite[] Sprites(string name, int count)
        {
            var sprites = new Sprite[count];
            for (int i = 0; i < count; i++) sprites[i] = (Sprite)Host.Placeholder(typeof(Sprite), name + i);
            return sprites;
        }

        static void Build()
        {
            OrthographicCamera(5f);

            new GameObject("GameManager").AddComponent<Match3.GameManager>();

            var audio = new GameObject("AudioManager");
            new GameObject("BgMusic").AddComponent<AudioSource>().transform.SetParent(audio.transform);
            var clips = new AudioClip[8];
            for (int i = 0; i < clips.Length; i++) clips[i] = (AudioClip)Host.Placeholder(typeof(AudioClip), ((Match3.AudioManager.EAudioFX)i).ToString());
            // AddComponent inside SetValue runs any Awake of the audio manager before _audioClips
            // is filled. In a loaded Unity scene the array is in place before Awake.
            typeof(Match3.AudioManager).GetField("_audioClips", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(audio.AddComponent<Match3.AudioManager>(), clips);

            var level = new GameObject("LevelManager").AddComponent<LevelManager>();
            level.ItemContainer = new GameObject("Items");
            level.BoardContainer = new GameObject("Board");
            level.Space = new Vector2(0.79f, 0.79f);
            level.ItemPrefabs = Pieces("", BonusType.None);
            level.BombPrefabs = Pieces("Bomb", BonusType.Bomb);
            level.ColorBusterPrefabs = Pieces("ColorBuster", BonusType.ColorBuster);
            level.VerticalSwipePrefabs = Pieces("VerticalSwipe", BonusType.DestroyWholeColumn);
            level.HorizontalSwipePrefabs = Pieces("HorizontalSwipe", BonusType.DestroyWholeRow);
            level.CellPrefab = Host.Prefab("Cell", go =>
            {
                go.AddComponent<SpriteRenderer>();
                var glass = new GameObject("Glass").AddComponent<SpriteRenderer>();
                glass.transform.SetParent(go.transform);
                var cell = go.AddComponent<CellData>();
                cell.ObstacleSpriteRenderer = glass;
                cell.BreakableType1.AddRange(Sprites("GlassSingle", 1));
                cell.BreakableType2.AddRange(Sprites("GlassDouble", 2));
            });
            level.ExplosionParticlePrefabs = new[] { Host.Prefab("Explosion", go => go.AddComponent<ParticleSystem>()) };
            level.LightningPrefab = Host.Prefab("Lightning", go =>
            {
                var bolt = go.AddComponent<LightningBoltScript>();
                bolt.StartObject = new GameObject("Start");
                bolt.StartObject.transform.SetParent(go.transform);
                bolt.EndObject = new GameObject("End");
                bolt.EndObject.transform.SetParent(go.transform);
            });
            level.SwipeEffectPrefab = Host.Prefab("SwipeEffect", go => go.AddComponent<TrailRenderer>());

            var canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            var toast = new GameObject("Toast").AddComponent<UIToastNotification>();
            toast.transform.SetParent(canvas.transform);
            toast.Toast = new GameObject("ToastPanel");
            toast.Toast.transform.SetParent(toast.transform);
            toast.ToastText = toast.Toast.AddComponent<Text>();
            toast.Toast.SetActive(false);
            // The pause menu's resume button.
            var resume = new GameObject("Resume").AddComponent<Button>();
            resume.transform.SetParent(canvas.transform);
            resume.onClick.AddListener(() => Match3.GameManager.Instance.SetPause(false));
            var loader = new GameObject("Loader").AddComponent<UILoaderM3>();
            loader.transform.SetParent(canvas.transform);
            var loaderPanel = new GameObject("LoaderPanel");
            loaderPanel.transform.SetParent(loader.transform);
            loader.Loader = loaderPanel.AddComponent<CanvasGroup>();
            loader.LoaderText = loaderPanel.AddComponent<Text>();
            loaderPanel.SetActive(false);
        }
    }
}
