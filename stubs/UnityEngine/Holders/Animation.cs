// Engine stand-in: animation holders. Nothing is animated; an Animator remembers its parameters and the state last played,
// a legacy Animation keeps its states' time running in scaled time by clip length, speed and wrap mode.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    // A placeholder clip lasts one second; SetCurve makes it as long as its last key, as in the engine.
    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
        public float length { get; private set; } = 1f;
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public bool empty => false;
        public Bounds localBounds { get; set; }
        public AnimationEvent[] events { get => eventList.ToArray(); set { eventList.Clear(); eventList.AddRange(value ?? new AnimationEvent[0]); } }
        public void AddEvent(AnimationEvent evt) => eventList.Add(evt);
        bool hasCurves;
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            if (curve == null || curve.length == 0) return;
            float end = curve[curve.length - 1].time;
            length = hasCurves ? Mathf.Max(length, end) : end;
            hasCurves = true;
        }
        public void ClearCurves() { hasCurves = false; length = 0f; }
        public void SampleAnimation(GameObject go, float time) { }
    }

    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; } = "";
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }
    public sealed class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        internal float lengthValue, speedValue, normalized;
        internal bool looping;
        public bool IsName(string name) => this.name == name || this.name != null && (this.name.EndsWith("." + name) || name.EndsWith("." + this.name));
        public bool IsTag(string tag) => false;
        public int shortNameHash => Animator.StringToHash(name?.Split('.').Last() ?? "");
        public int fullPathHash => Animator.StringToHash(name != null && name.Contains(".") ? name : "Base Layer." + name);
        public int nameHash => fullPathHash;
        public int tagHash => 0;
        public float normalizedTime => normalized;
        public float length => lengthValue;
        public float speed => speedValue;
        public float speedMultiplier => 1f;
        public bool loop => looping;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class Animator : Behaviour
    {
        // parameters by name: float, int, bool or trigger (held as bool)
        [NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] Dictionary<int, (string state, float startedAt, float startNormalized)> layers = new Dictionary<int, (string, float, float)>();
        [NonSerialized] Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public Avatar avatar { get; set; }
        public bool isInitialized => isActiveAndEnabled;
        public bool hasBoundPlayables => runtimeAnimatorController != null;
        public int layerCount => Math.Max(1, layers.Keys.DefaultIfEmpty(0).Max() + 1);

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return (int)(crc ^ 0xFFFFFFFF);
        }
        string NameOf(int hash) => parameters.Keys.FirstOrDefault(k => StringToHash(k) == hash) ?? "#" + hash;
        T Get<T>(string name, T fallback) => parameters.TryGetValue(name, out var v) && v is T t ? t : fallback;

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetTrigger(int id) => SetTrigger(NameOf(id));
        public void ResetTrigger(string name) => parameters[name] = false;
        public void ResetTrigger(int id) => ResetTrigger(NameOf(id));
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetBool(int id, bool value) => SetBool(NameOf(id), value);
        public bool GetBool(string name) => Get(name, false);
        public bool GetBool(int id) => GetBool(NameOf(id));
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetInteger(int id, int value) => SetInteger(NameOf(id), value);
        public int GetInteger(string name) => Get(name, 0);
        public int GetInteger(int id) => GetInteger(NameOf(id));
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetFloat(int id, float value) => SetFloat(NameOf(id), value);
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => parameters[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public float GetFloat(int id) => GetFloat(NameOf(id));
        public bool IsParameterControlledByCurve(string name) => false;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            int l = Math.Max(0, layer);
            bool same = layers.TryGetValue(l, out var cur) && cur.state == stateName;
            if (same && float.IsNegativeInfinity(normalizedTime)) return;
            layers[l] = (stateName, Time.time, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(NameOf(stateNameHash), layer, normalizedTime);
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName, -1, float.NegativeInfinity);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) => Play(stateName, layer, normalizedTimeOffset);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) => Play(stateName, -1, float.NegativeInfinity);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer) => Play(stateName, layer, float.NegativeInfinity);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!layers.TryGetValue(layerIndex, out var cur)) return new AnimatorStateInfo { name = "", lengthValue = 1f, speedValue = 1f };
            float len = 1f;
            return new AnimatorStateInfo { name = cur.state, lengthValue = len, speedValue = 1f, normalized = cur.startNormalized + (Time.time - cur.startedAt) * speed / len };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = "" };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
        public bool IsInTransition(int layerIndex) => false;
        public float GetLayerWeight(int layerIndex) => layerWeights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1f : 0f;
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
        public int GetLayerIndex(string layerName) => layerName == "Base Layer" ? 0 : -1;
        public void Rebind() { layers.Clear(); }
        public void Update(float deltaTime) { }
        public void StopPlayback() { }
        public void StartPlayback() { }

        void OnDisable() { if (!keepAnimatorControllerStateOnDisable) { layers.Clear(); parameters.Clear(); } }
    }

    public sealed class Avatar : Object { public bool isValid => true; public bool isHuman => false; }

    // One clip's playing state inside an Animation: its time runs from when it was played, by speed, in scaled time.
    public sealed class AnimationState : TrackedReference
    {
        internal Animation owner;
        float baseTime, startedAt;
        bool enabledValue;
        float speedValue = 1f;
        internal float stoppedAt = float.NaN;

        internal AnimationState(Animation owner, AnimationClip clip) { this.owner = owner; this.clip = clip; name = clip.name; wrapMode = clip.wrapMode; }
        public AnimationClip clip { get; }
        public string name { get; set; }
        public float length => clip.length;
        public WrapMode wrapMode { get; set; }
        public float weight { get; set; }
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public float speed { get => speedValue; set { Rebase(); speedValue = value; } }
        public float normalizedSpeed { get => length > 0f ? speed / length : 0f; set => speed = value * length; }
        public bool enabled
        {
            get { owner.Tick(); return enabledValue; }
            set { Rebase(); enabledValue = value; }
        }
        public float time
        {
            get { owner.Tick(); return RawTime; }
            set { baseTime = value; startedAt = Time.time; }
        }
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }

        internal float RawTime => enabledValue ? baseTime + (Time.time - startedAt) * speedValue : baseTime;
        internal bool Enabled => enabledValue;
        void Rebase() { baseTime = RawTime; startedAt = Time.time; }
        internal void Start(bool rewind, float at) { if (rewind) baseTime = 0f; else baseTime = RawTime; startedAt = at; enabledValue = true; weight = 1f; }
        internal void Stop() { enabledValue = false; baseTime = 0f; weight = 0f; }
        // Time at which a clip that does not loop reaches its end (infinity when it never does).
        internal float EndsAt
        {
            get
            {
                var mode = wrapMode == WrapMode.Default ? owner.wrapMode : wrapMode;
                if (!enabledValue || mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || speedValue <= 0f) return float.PositiveInfinity;
                return startedAt + (length - baseTime) / speedValue;
            }
        }
    }

    public class TrackedReference { }

    public sealed class Animation : Behaviour, IEnumerable
    {
        [NonSerialized] List<AnimationState> states;
        [NonSerialized] readonly List<(string name, float queuedAt)> queue = new List<(string, float)>();

        public AnimationClip clip { get; set; }
        internal AnimationClip[] clips = new AnimationClip[0];
        public bool playAutomatically { get; set; } = true;
        public bool animatePhysics { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public Bounds localBounds { get; set; }

        List<AnimationState> States
        {
            get
            {
                if (states != null) return states;
                states = new List<AnimationState>();
                foreach (var c in (clips ?? new AnimationClip[0]).Concat(new[] { clip }))
                    if (c != null && states.All(s => s.name != c.name)) states.Add(new AnimationState(this, c));
                return states;
            }
        }

        // A name no clip holds gets a placeholder clip of that name (art that no file holds), rather than failing.
        AnimationState State(string name)
        {
            var s = States.FirstOrDefault(x => x.name == name);
            if (s == null) { s = new AnimationState(this, new AnimationClip { name = name }); States.Add(s); }
            return s;
        }

        public AnimationState this[string name] => name == null ? null : State(name);
        public int GetClipCount() => States.Count;
        public AnimationClip GetClip(string name) => States.FirstOrDefault(x => x.name == name)?.clip;
        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            States.Add(new AnimationState(this, clip) { name = newName });
            if (clip.name == newName) clips = clips.Concat(new[] { clip }).ToArray();
        }
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame = false) => AddClip(clip, newName);
        public void RemoveClip(string clipName) { States.RemoveAll(s => s.name == clipName); clips = clips.Where(c => c == null || c.name != clipName).ToArray(); }
        public void RemoveClip(AnimationClip clip) => States.RemoveAll(s => s.clip == clip);
        public IEnumerator GetEnumerator() => States.ToArray().GetEnumerator();

        // Ends the states that ran out (Once/Default wrap) and starts what was queued behind them.
        internal void Tick()
        {
            while (true)
            {
                var ended = States.Where(s => s.EndsAt <= Time.time).OrderBy(s => s.EndsAt).FirstOrDefault();
                if (ended == null) break;
                float at = ended.EndsAt;
                ended.Stop();
                if (queue.Count > 0 && !States.Any(s => s.Enabled))
                {
                    var next = queue[0]; queue.RemoveAt(0);
                    StartState(State(next.name), PlayMode.StopSameLayer, true, at);
                }
            }
            if (queue.Count > 0 && !States.Any(s => s.Enabled))
            {
                var next = queue[0]; queue.RemoveAt(0);
                StartState(State(next.name), PlayMode.StopSameLayer, true, Time.time);
            }
        }

        public bool isPlaying { get { Tick(); return isActiveAndEnabled && States.Any(s => s.Enabled); } }
        public bool IsPlaying(string name) { Tick(); return isActiveAndEnabled && States.Any(s => s.name == name && s.Enabled); }

        void StartState(AnimationState s, PlayMode mode, bool rewind, float at)
        {
            foreach (var o in States) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer) && o.Enabled) o.Stop();
            s.Start(rewind || !s.Enabled, at);
        }

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(PlayMode mode) => clip != null && Play(clip.name, mode);
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode)
        {
            if (!isActiveAndEnabled) return false;
            Tick();
            StartState(State(animation), mode, false, Time.time);
            return true;
        }
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation, mode);
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f) { var s = State(animation); if (!s.Enabled) s.Start(true, Time.time); s.weight = targetWeight; }
        public AnimationState PlayQueued(string animation) => PlayQueued(animation, QueueMode.CompleteOthers);
        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode = PlayMode.StopSameLayer)
        {
            Tick();
            if (queue == QueueMode.PlayNow || !States.Any(s => s.Enabled)) Play(animation, mode);
            else this.queue.Add((animation, Time.time));
            return State(animation);
        }
        public AnimationState CrossFadeQueued(string animation) => PlayQueued(animation);
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) => PlayQueued(animation, queue, mode);
        public void Stop() { queue.Clear(); foreach (var s in States) s.Stop(); }
        public void Stop(string name) { var s = States.FirstOrDefault(x => x.name == name); s?.Stop(); }
        public void Rewind() { foreach (var s in States) s.time = 0f; }
        public void Rewind(string name) => State(name).time = 0f;
        public void Sample() { }

        void OnEnable() { if (playAutomatically && clip != null) Play(); }
        void OnDisable() => Stop();
    }

    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
}
