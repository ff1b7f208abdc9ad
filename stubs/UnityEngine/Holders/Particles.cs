// Engine stand-in: ParticleSystem (plays for main.duration in simulated time, then stops unless looping; no particles drawn)
// with the modules src sets, and the legacy ParticleEmitter/ParticleRenderer holders.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxCurve
        {
            float min, max;
            public MinMaxCurve(float min, float max) { this.min = min; this.max = max; }
        }

        // The modules are views onto the system, as in the engine: setting a copy's property sets the system's.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.durationValue; set => ps.durationValue = Mathf.Max(0.05f, value); }
            public bool loop { get => ps.loopValue; set => ps.loopValue = value; }
            public MinMaxCurve startRotation { get => ps.startRotationValue; set => ps.startRotationValue = value; }
            public Color startColor { get => ps.startColorValue; set => ps.startColorValue = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal VelocityOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public float xMultiplier { get => ps.velocityX; set => ps.velocityX = value; }
            public float yMultiplier { get => ps.velocityY; set => ps.velocityY = value; }
        }

        // settings (serialized: Instantiate copies them)
        float durationValue = 5f;
        bool loopValue = true;
        MinMaxCurve startRotationValue;
        Color startColorValue = Color.white;
        float velocityX, velocityY;

        // run state (not copied)
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;

        public MainModule main => new MainModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);

        // the old direct setting
        public bool enableEmission { get; set; } = true;

        // Ends a system that does not loop once its duration has passed.
        void Tick()
        {
            if (playing && !loopValue && Time.time - startedAt >= durationValue) playing = false;
        }

        public bool isPlaying { get { Tick(); return playing; } }

        ParticleSystem[] Systems() => gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play() { foreach (var p in Systems()) p.PlayOne(); }
        void PlayOne()
        {
            Tick();
            if (playing) return;
            playing = true; startedAt = Time.time;
        }
        public void Stop() { foreach (var p in Systems()) p.playing = false; }
        public void Emit(int count) { }
        // True while the system plays, false once it stopped.
        public bool IsAlive() => Systems().Any(p => { p.Tick(); return p.playing; });

        void OnEnable() => PlayOne();
        void OnDisable() => playing = false;
    }

    // Legacy particle components (from the old engine), plain holders.
    public sealed class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }

    public sealed class ParticleRenderer : Renderer { }
}
