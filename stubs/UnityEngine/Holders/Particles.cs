// Engine stand-in: ParticleSystem (plays for main.duration in simulated time, then stops unless looping; no particles drawn)
// with the modules src sets, and the legacy ParticleEmitter/ParticleRenderer holders.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemStopAction { None = 0, Disable = 1, Destroy = 2, Callback = 3 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Circle = 10, Edge = 12 }

    public sealed class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode { get; set; }
            public float constant { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float curveMultiplier { get; set; }
            public AnimationCurve curve { get; set; }
            public MinMaxCurve(float constant) : this() { this.constant = constantMin = constantMax = constant; curveMultiplier = 1f; }
            public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; constant = max; curveMultiplier = 1f; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) : this() { mode = ParticleSystemCurveMode.Curve; curveMultiplier = multiplier; this.curve = curve; constant = constantMax = multiplier; }
            public float Evaluate(float time) => mode == ParticleSystemCurveMode.Curve && curve != null ? curve.Evaluate(time) * curveMultiplier : mode == ParticleSystemCurveMode.TwoConstants ? constantMax : constant;
            internal float Max => mode == ParticleSystemCurveMode.TwoConstants ? constantMax : mode == ParticleSystemCurveMode.Curve ? curveMultiplier : constant;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode { get; set; }
            public Color color { get; set; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public Gradient gradient { get; set; }
            public MinMaxGradient(Color color) : this() { this.color = colorMin = colorMax = color; }
            public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; color = max; }
            public MinMaxGradient(Gradient gradient) : this() { mode = ParticleSystemGradientMode.Gradient; this.gradient = gradient; color = gradient?.Evaluate(0f) ?? Color.white; }
            public Color Evaluate(float time) => mode == ParticleSystemGradientMode.Gradient && gradient != null ? gradient.Evaluate(time) : color;
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }

        // The modules are views onto the system, as in the engine: setting a copy's property sets the system's.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.durationValue; set => ps.durationValue = Mathf.Max(0.05f, value); }
            public bool loop { get => ps.loopValue; set => ps.loopValue = value; }
            public bool prewarm { get; set; }
            public bool playOnAwake { get => ps.playOnAwakeValue; set => ps.playOnAwakeValue = value; }
            public MinMaxCurve startDelay { get => ps.startDelayValue; set => ps.startDelayValue = value; }
            public float startDelayMultiplier { get => ps.startDelayValue.Max; set => ps.startDelayValue = value; }
            public MinMaxCurve startLifetime { get => ps.startLifetimeValue; set => ps.startLifetimeValue = value; }
            public float startLifetimeMultiplier { get => ps.startLifetimeValue.Max; set => ps.startLifetimeValue = value; }
            public MinMaxCurve startSpeed { get => ps.startSpeedValue; set => ps.startSpeedValue = value; }
            public float startSpeedMultiplier { get => ps.startSpeedValue.Max; set => ps.startSpeedValue = value; }
            public MinMaxCurve startSize { get => ps.startSizeValue; set => ps.startSizeValue = value; }
            public float startSizeMultiplier { get => ps.startSizeValue.Max; set => ps.startSizeValue = value; }
            public MinMaxCurve startRotation { get => ps.startRotationValue; set => ps.startRotationValue = value; }
            public float startRotationMultiplier { get => ps.startRotationValue.Max; set => ps.startRotationValue = value; }
            public MinMaxGradient startColor { get => ps.startColorValue; set => ps.startColorValue = value; }
            public MinMaxCurve gravityModifier { get => ps.gravityValue; set => ps.gravityValue = value; }
            public float gravityModifierMultiplier { get => ps.gravityValue.Max; set => ps.gravityValue = value; }
            public float simulationSpeed { get => ps.simulationSpeedValue; set => ps.simulationSpeedValue = value; }
            public bool useUnscaledTime { get => ps.unscaledValue; set => ps.unscaledValue = value; }
            public int maxParticles { get => ps.maxParticlesValue; set => ps.maxParticlesValue = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => ps.simulationSpaceValue; set => ps.simulationSpaceValue = value; }
            public ParticleSystemScalingMode scalingMode { get => ps.scalingModeValue; set => ps.scalingModeValue = value; }
            public ParticleSystemStopAction stopAction { get => ps.stopActionValue; set => ps.stopActionValue = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => ps.rateValue; set => ps.rateValue = value; }
            public float rateOverTimeMultiplier { get => ps.rateValue.Max; set => ps.rateValue = value; }
            public MinMaxCurve rateOverDistance { get; set; }
            public int burstCount => 0;
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal VelocityOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.velocityEnabled; set => ps.velocityEnabled = value; }
            public MinMaxCurve x { get => ps.velocityX; set => ps.velocityX = value; }
            public MinMaxCurve y { get => ps.velocityY; set => ps.velocityY = value; }
            public MinMaxCurve z { get => ps.velocityZ; set => ps.velocityZ = value; }
            public float xMultiplier { get => ps.velocityX.Max; set => ps.velocityX = value; }
            public float yMultiplier { get => ps.velocityY.Max; set => ps.velocityY = value; }
            public float zMultiplier { get => ps.velocityZ.Max; set => ps.velocityZ = value; }
            public ParticleSystemSimulationSpace space { get; set; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.shapeEnabled; set => ps.shapeEnabled = value; }
            public ParticleSystemShapeType shapeType { get => ps.shapeTypeValue; set => ps.shapeTypeValue = value; }
            public float radius { get => ps.shapeRadius; set => ps.shapeRadius = value; }
            public float angle { get => ps.shapeAngle; set => ps.shapeAngle = value; }
            public Vector3 scale { get => ps.shapeScale; set => ps.shapeScale = value; }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal ColorOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.colorOverLifetimeEnabled; set => ps.colorOverLifetimeEnabled = value; }
            public MinMaxGradient color { get => ps.colorOverLifetimeValue; set => ps.colorOverLifetimeValue = value; }
        }

        // settings (serialized: Instantiate copies them)
        float durationValue = 5f;
        bool loopValue = true, playOnAwakeValue = true, unscaledValue, emissionEnabled = true, velocityEnabled, shapeEnabled = true, colorOverLifetimeEnabled;
        MinMaxCurve startDelayValue = 0f, startLifetimeValue = 5f, startSpeedValue = 5f, startSizeValue = 1f, startRotationValue = 0f, gravityValue = 0f, rateValue = 10f;
        MinMaxCurve velocityX = 0f, velocityY = 0f, velocityZ = 0f;
        MinMaxGradient startColorValue = Color.white, colorOverLifetimeValue = Color.white;
        float simulationSpeedValue = 1f, shapeRadius = 1f, shapeAngle = 25f;
        Vector3 shapeScale = Vector3.one;
        int maxParticlesValue = 1000;
        ParticleSystemSimulationSpace simulationSpaceValue;
        ParticleSystemScalingMode scalingModeValue = ParticleSystemScalingMode.Local;
        ParticleSystemStopAction stopActionValue;
        ParticleSystemShapeType shapeTypeValue = ParticleSystemShapeType.Cone;

        // run state (not copied)
        [NonSerialized] bool playing, paused;
        [NonSerialized] float startedAt, pausedAt, elapsedBase;
        [NonSerialized] int emitted;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        // the old direct settings
        public bool enableEmission { get => emissionEnabled; set => emissionEnabled = value; }
        public float emissionRate { get => rateValue.Max; set => rateValue = value; }
        public Color startColor { get => startColorValue.color; set => startColorValue = value; }
        public float startSize { get => startSizeValue.Max; set => startSizeValue = value; }
        public float startSpeed { get => startSpeedValue.Max; set => startSpeedValue = value; }
        public float startLifetime { get => startLifetimeValue.Max; set => startLifetimeValue = value; }
        public float startRotation { get => startRotationValue.Max; set => startRotationValue = value; }
        public float duration => durationValue;
        public bool loop { get => loopValue; set => loopValue = value; }
        public bool playOnAwake { get => playOnAwakeValue; set => playOnAwakeValue = value; }
        public float playbackSpeed { get => simulationSpeedValue; set => simulationSpeedValue = value; }
        public int maxParticles { get => maxParticlesValue; set => maxParticlesValue = value; }
        public bool useAutoRandomSeed { get; set; } = true;
        public uint randomSeed { get; set; }

        float Clock => unscaledValue ? Time.unscaledTime : Time.time;
        float Elapsed => elapsedBase + ((paused ? pausedAt : Clock) - startedAt) * simulationSpeedValue;
        float RunLength => startDelayValue.Max + durationValue;

        // Ends a system that does not loop once its duration has passed (and runs its stop action).
        void Tick()
        {
            if (playing && !paused && !loopValue && Elapsed >= RunLength)
            {
                playing = false; emitted = 0;
                if (stopActionValue == ParticleSystemStopAction.Disable && gameObject != null) gameObject.SetActive(false);
                else if (stopActionValue == ParticleSystemStopAction.Destroy && gameObject != null) Object.Destroy(gameObject);
                else if (stopActionValue == ParticleSystemStopAction.Callback && gameObject != null) gameObject.SendMessage("OnParticleSystemStopped", SendMessageOptions.DontRequireReceiver);
            }
        }

        public bool isPlaying { get { Tick(); return playing && !paused; } }
        public bool isPaused => paused;
        public bool isStopped { get { Tick(); return !playing && !paused; } }
        public bool isEmitting { get { Tick(); return playing && !paused && emissionEnabled; } }
        public float time
        {
            get { Tick(); if (!playing && !paused) return 0f; float e = Mathf.Max(0f, Elapsed - startDelayValue.Max); return loopValue ? e % durationValue : Mathf.Min(e, durationValue); }
            set { elapsedBase = value + startDelayValue.Max; startedAt = paused ? pausedAt : Clock; }
        }
        public int particleCount
        {
            get
            {
                Tick();
                if (!playing || !emissionEnabled) return emitted;
                float e = Mathf.Max(0f, Elapsed - startDelayValue.Max);
                return Math.Min(maxParticlesValue, emitted + (int)(rateValue.Max * Mathf.Min(e, startLifetimeValue.Max)));
            }
        }

        ParticleSystem[] Systems(bool withChildren) => withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (var p in Systems(withChildren)) p.PlayOne(); }
        void PlayOne()
        {
            Tick();
            if (paused) { startedAt += Clock - pausedAt; paused = false; return; }
            if (playing) return;
            playing = true; elapsedBase = 0f; startedAt = Clock; emitted = 0;
        }
        public void Stop() => Stop(true, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { foreach (var p in Systems(withChildren)) { p.playing = false; p.paused = false; p.emitted = 0; } }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { foreach (var p in Systems(withChildren)) if (p.playing && !p.paused) { p.Tick(); if (p.playing) { p.paused = true; p.pausedAt = p.Clock; } } }
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { foreach (var p in Systems(withChildren)) p.emitted = 0; }
        public void Emit(int count) { emitted = Math.Min(maxParticlesValue, emitted + Math.Max(0, count)); }
        public void Simulate(float t) => Simulate(t, true, true);
        public void Simulate(float t, bool withChildren, bool restart = true)
        {
            foreach (var p in Systems(withChildren))
            {
                if (restart) { p.elapsedBase = 0f; }
                p.elapsedBase += t; p.playing = true; p.paused = true; p.pausedAt = p.startedAt = p.Clock;
            }
        }
        // True while the system plays (or is paused), false once it stopped.
        public bool IsAlive() => IsAlive(true);
        public bool IsAlive(bool withChildren) => Systems(withChildren).Any(p => { p.Tick(); return p.playing; });

        void OnEnable() { if (playOnAwakeValue) PlayOne(); }
        void OnDisable() { playing = paused = false; emitted = 0; }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        internal override string DefaultMaterialName => "Default-ParticleSystem";
        public Mesh mesh { get; set; }
        public float lengthScale { get; set; } = 2f;
        public float maxParticleSize { get; set; } = 0.5f;
    }

    // Legacy particle components (from the old engine), plain holders.
    public sealed class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public bool enabled { get; set; } = true;
        public float minEmission { get; set; } = 50f;
        public float maxEmission { get; set; } = 50f;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public float minEnergy { get; set; } = 3f;
        public float maxEnergy { get; set; } = 3f;
        public Vector3 localVelocity { get; set; }
        public Vector3 worldVelocity { get; set; }
        public bool useWorldSpace { get; set; }
        public int particleCount { get; private set; }
        public void Emit() => particleCount += (int)maxEmission;
        public void Emit(int count) => particleCount += count;
        public void ClearParticles() => particleCount = 0;
    }

    public sealed class ParticleRenderer : Renderer
    {
        public float lengthScale { get; set; }
        public float velocityScale { get; set; }
        public float maxParticleSize { get; set; } = 0.25f;
    }

    [Serializable]
    public struct GradientColorKey { public Color color; public float time; public GradientColorKey(Color col, float time) { color = col; this.time = time; } }
    [Serializable]
    public struct GradientAlphaKey { public float alpha; public float time; public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; } }

    // A colour gradient, evaluated for real (blend between keys).
    [Serializable]
    public class Gradient
    {
        GradientColorKey[] colors = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] alphas = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        public GradientColorKey[] colorKeys { get => colors; set => colors = value.OrderBy(k => k.time).ToArray(); }
        public GradientAlphaKey[] alphaKeys { get => alphas; set => alphas = value.OrderBy(k => k.time).ToArray(); }
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
        public Color Evaluate(float time)
        {
            var c = Blend(colors.Select(k => (k.time, (Vector4)k.color)).ToArray(), time);
            var a = Blend(alphas.Select(k => (k.time, new Vector4(k.alpha, 0, 0, 0))).ToArray(), time);
            return new Color(c.x, c.y, c.z, a.x);
        }
        static Vector4 Blend((float t, Vector4 v)[] keys, float time)
        {
            if (keys.Length == 0) return Vector4.one;
            if (time <= keys[0].t) return keys[0].v;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].t) return Vector4.Lerp(keys[i - 1].v, keys[i].v, (time - keys[i - 1].t) / Mathf.Max(1e-6f, keys[i].t - keys[i - 1].t));
            return keys[keys.Length - 1].v;
        }
    }
}
