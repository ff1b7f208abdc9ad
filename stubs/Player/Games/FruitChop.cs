// Fruit chop's scene set-up: the camera, the game manager, the audio manager with its three banks of
// sources and the pause menu's resume button. The spawner, blade and HUD are not in src.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Games
{
    public class FruitChop : GameSetup
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public override string Name => "fruitchop";
        public override string FirstScene => "FruitChop";

        public override void Register()
        {
            Host.RegisterScene("FruitChop", 0, Build);
        }

        // A child holding count audio sources, each with a blank one-second clip, silent until played.
        static Transform Bank(GameObject parent, string name, int count)
        {
            var bank = new GameObject(name);
            bank.transform.SetParent(parent.transform);
            for (int i = 0; i < count; i++)
            {
                var source = bank.AddComponent<AudioSource>();
                source.playOnAwake = false;
                source.clip = (AudioClip)Host.Placeholder(typeof(AudioClip), name + i);
            }
            return bank.transform;
        }

        static void Build()
        {
            OrthographicCamera(5f);

            var gm = new GameObject("GameManager").AddComponent<GameManager>();
            typeof(GameManager).GetField("_baseScore", Private).SetValue(gm, 10);
            var comboField = typeof(GameManager).GetField("_combo", Private);
            object combo = comboField.GetValue(gm);
            combo.GetType().GetField("DurationInSeconds").SetValue(combo, 0.5f);
            comboField.SetValue(gm, combo);

            var audio = new GameObject("AudioManager");
            var manager = audio.AddComponent<AudioManager>();
            typeof(AudioManager).GetField("_uiSFX", Private).SetValue(manager, Bank(audio, "UISFX", 5));
            typeof(AudioManager).GetField("_fruitSFX", Private).SetValue(manager, Bank(audio, "FruitSFX", 8));
            typeof(AudioManager).GetField("_bombSFX", Private).SetValue(manager, Bank(audio, "BombSFX", 8));

            var canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            // The pause menu's resume button.
            var resume = new GameObject("Resume").AddComponent<Button>();
            resume.transform.SetParent(canvas.transform);
            resume.onClick.AddListener(() => GameManager.Instance.SetPause(false));
        }
    }
}
