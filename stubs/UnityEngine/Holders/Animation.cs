// Engine stand-in: animation holders. Nothing is animated; an Animator remembers its parameters and the state last played,
// a legacy Animation keeps its states' time running in scaled time by clip length, speed and wrap mode.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueueMode { CompleteOthers = 0 }

    // A placeholder clip lasts one second.
    public sealed class AnimationClip : Object
    {
        public float length { get; } = 1f;
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public bool IsName(string name) => this.name == name || this.name != null && (this.name.EndsWith("." + name) || name.EndsWith("." + this.name));
    }

    public class Animator : Behaviour
    {
        // parameters by name: int or trigger (held as bool)
        [NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] string state;

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;

        public void Play(string stateName) => state = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = layerIndex == 0 && state != null ? state : "" };

        void OnDisable() { state = null; parameters.Clear(); }
    }

    // One clip's playing state inside an Animation: its time runs from when it was played, by speed, in scaled time.
    public sealed class AnimationState
    {
        internal Animation owner;
        float baseTime, startedAt;
        bool enabledValue;
        float speedValue = 1f;

        internal AnimationState(Animation owner, AnimationClip clip) { this.owner = owner; this.clip = clip; name = clip.name; }
        internal AnimationClip clip { get; }
        internal string name { get; }
        float length => clip.length;
        public WrapMode wrapMode { get; set; }
        public float weight { get; set; }
        public float speed { get => speedValue; set { Rebase(); speedValue = value; } }
        public float normalizedTime { get { owner.Tick(); return length > 0f ? RawTime / length : 0f; } }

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
                if (!enabledValue || wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || speedValue <= 0f) return float.PositiveInfinity;
                return startedAt + (length - baseTime) / speedValue;
            }
        }
    }

    public sealed class Animation : Behaviour
    {
        [NonSerialized] readonly List<AnimationState> states = new List<AnimationState>();
        [NonSerialized] readonly List<string> queue = new List<string>();

        // A name no clip holds gets a placeholder clip of that name (art that no file holds), rather than failing.
        AnimationState State(string name)
        {
            var s = states.FirstOrDefault(x => x.name == name);
            if (s == null) { s = new AnimationState(this, new AnimationClip { name = name }); states.Add(s); }
            return s;
        }

        public AnimationState this[string name] => name == null ? null : State(name);
        public AnimationClip GetClip(string name) => states.FirstOrDefault(x => x.name == name)?.clip;

        // Ends the states that ran out (Once/Default wrap) and starts what was queued behind them.
        internal void Tick()
        {
            while (true)
            {
                var ended = states.Where(s => s.EndsAt <= Time.time).OrderBy(s => s.EndsAt).FirstOrDefault();
                if (ended == null) break;
                float at = ended.EndsAt;
                ended.Stop();
                if (queue.Count > 0 && !states.Any(s => s.Enabled))
                {
                    var next = queue[0]; queue.RemoveAt(0);
                    StartState(State(next), true, at);
                }
            }
            if (queue.Count > 0 && !states.Any(s => s.Enabled))
            {
                var next = queue[0]; queue.RemoveAt(0);
                StartState(State(next), true, Time.time);
            }
        }

        public bool IsPlaying(string name) { Tick(); return isActiveAndEnabled && states.Any(s => s.name == name && s.Enabled); }

        void StartState(AnimationState s, bool rewind, float at)
        {
            foreach (var o in states) if (o != s && o.Enabled) o.Stop();
            s.Start(rewind || !s.Enabled, at);
        }

        public void CrossFade(string animation)
        {
            if (!isActiveAndEnabled) return;
            Tick();
            StartState(State(animation), false, Time.time);
        }
        public void CrossFade(string animation, float fadeLength) => CrossFade(animation);
        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            Tick();
            if (!states.Any(s => s.Enabled)) CrossFade(animation);
            else this.queue.Add(animation);
            return State(animation);
        }
        public AnimationState CrossFadeQueued(string animation) => PlayQueued(animation, QueueMode.CompleteOthers);
        public void Stop() { queue.Clear(); foreach (var s in states) s.Stop(); }

        void OnDisable() => Stop();
    }
}
