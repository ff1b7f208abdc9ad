// Stand-in for DOTween (DG.Tweening): tweens, tweeners and sequences that move their values over the engine's frames. Own code written from the callers in src, not the original library.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, OutQuad, InBounce, OutBounce }
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal const float Eps = 1e-5f;
        internal object target;
        internal float duration, delay, elapsedDelay, fullPosition;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool active = true, playing = true, startupDone, playedOnce, complete, delayDone, nested;
        internal TweenCallback onComplete, onStart;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        internal virtual void Startup() { }
        // Sets the value for a point of one loop (0..1), already turned round on a Yoyo's way back.
        internal abstract void Apply(float progress);
        internal virtual void OnKill() { }

        // Advances a playing root tween by dt (its delay first).
        internal void Advance(float dt)
        {
            if (!delayDone)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay - Eps) return;
                dt = Math.Max(0f, elapsedDelay - delay);
                delayDone = true;
            }
            Goto(fullPosition + dt);
        }

        // Moves to a time past the delay (all loops counted), firing OnStart the first time and OnComplete at the end.
        internal void Goto(float t)
        {
            if (!startupDone) { startupDone = true; Startup(); }
            if (!playedOnce) { playedOnce = true; onStart?.Invoke(); if (!active) return; }
            fullPosition = t;
            bool done = duration <= 0f || loops >= 0 && t >= FullDuration - Eps;
            int loop; float progress;
            if (done) { loop = Math.Max(loops, 1) - 1; progress = 1f; }
            else { loop = (int)(t / duration); progress = Math.Min(1f, (t - loop * duration) / duration); }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) progress = 1f - progress;
            Apply(progress);
            if (done && !complete) { complete = true; onComplete?.Invoke(); }
        }

        internal void Kill()
        {
            if (!active) return;
            active = false;
            OnKill();
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void MakeFrom();
    }

    // A tweener over one value: from its start (read when it starts, after any delay) to its end through the ease,
    // or along a path of offsets (punch, shake) that ends back at the start.
    internal sealed class ValueTween<T> : Tweener
    {
        readonly Func<T> get;
        readonly Action<T> set;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, float, Ease, T> path;
        T start, end;
        bool fromSet;

        internal ValueTween(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp, Func<T, float, Ease, T> path = null)
        {
            this.target = target; this.get = get; this.set = set; this.end = end; this.duration = duration; this.lerp = lerp; this.path = path;
        }

        internal override void Startup() { if (!fromSet && !TargetGone) start = get(); }
        internal override void MakeFrom()
        {
            if (TargetGone) return;
            start = end; end = get(); fromSet = true;
            set(start);
        }
        internal override void Apply(float progress)
        {
            if (TargetGone) return;
            set(path != null ? path(start, progress, ease) : lerp(start, end, Eases.Evaluate(ease, progress)));
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Entry { public float at; public Tween tween; public TweenCallback callback; public bool fired; }
        readonly List<Entry> entries = new List<Entry>();
        float lastInsert;

        internal Sequence() { }

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(lastInsert, t);
        Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || !t.active) return this;
            t.nested = true;
            DOTween.Manager.Remove(t);
            entries.Add(new Entry { at = atPosition, tween = t });
            lastInsert = atPosition;
            duration = Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback)
        {
            entries.Add(new Entry { at = duration, callback = callback });
            return this;
        }

        // Nested tweens start when the sequence first reaches them; entries at one time run in the order they were added.
        internal override void Apply(float progress)
        {
            float pos = progress * duration;
            foreach (var e in entries.OrderBy(x => x.at).ToArray())
            {
                if (!active) return;
                if (pos < e.at - Eps) continue;
                if (e.callback != null) { if (!e.fired) { e.fired = true; e.callback(); } continue; }
                if (e.tween.complete || !e.tween.active) continue;
                e.tween.Goto(Math.Min(pos - e.at, e.tween.FullDuration));
            }
        }

        internal override void OnKill() { foreach (var e in entries) e.tween?.Kill(); }
    }

    // Waits in a coroutine until the tween is complete or killed.
    internal sealed class WaitForTween : UnityEngine.CustomYieldInstruction
    {
        readonly Tween tween;
        internal WaitForTween(Tween t) { tween = t; }
        public override bool keepWaiting => tween.active && !tween.complete;
    }

    internal static class Eases
    {
        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return t * (2f - t);
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                default: return t;
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d; return n * t * t + 0.984375f;
        }
    }
}
