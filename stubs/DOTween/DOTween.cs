// Stand-in for DOTween (DG.Tweening): the DOTween static class and the hidden runner that advances live tweens each engine frame. Own code written from the callers in src, not the original library.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() { var s = new Sequence(); Manager.Add(s); return s; }

        // These act on root tweens whose target is the given object (tweens nested in a sequence are left to it).
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in Manager.WithTarget(targetOrId))
            {
                if (complete && !t.complete && t.loops >= 0) { t.delayDone = true; t.Goto(t.FullDuration); }
                t.Kill(); n++;
            }
            return n;
        }
        public static int Pause(object targetOrId)
        {
            int n = 0;
            foreach (var t in Manager.WithTarget(targetOrId)) if (t.playing) { t.playing = false; n++; }
            return n;
        }
        public static int Play(object targetOrId)
        {
            int n = 0;
            foreach (var t in Manager.WithTarget(targetOrId)) if (!t.playing) { t.playing = true; n++; }
            return n;
        }

        internal static class Manager
        {
            static readonly List<Tween> tweens = new List<Tween>();
            static Runner runner;

            static Manager() { Host.Resetting += () => { tweens.Clear(); runner = null; }; }

            internal static void Add(Tween t)
            {
                if (runner == null)
                {
                    var go = new GameObject("[DOTween]");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    runner = go.AddComponent<Runner>();
                }
                tweens.Add(t);
            }
            internal static void Remove(Tween t) => tweens.Remove(t);

            internal static List<Tween> WithTarget(object target)
                => tweens.FindAll(t => t.active && t.target != null && ReferenceEquals(t.target, target));

            // Each root tween goes forward by the frame's scaled time; a tween whose target was destroyed is dropped quietly.
            // An exception in a callback is logged as the engine logs one from Update, and the other tweens go on.
            internal static void Update(float dt)
            {
                foreach (var t in tweens.ToArray())
                {
                    if (!t.active) continue;
                    if (t.TargetGone) { t.Kill(); continue; }
                    if (!t.playing) continue;
                    try { t.Advance(dt); }
                    catch (Exception ex) { Debug.LogException(ex); }
                    if (t.complete) t.Kill();
                }
                tweens.RemoveAll(t => !t.active);
            }
        }

        internal sealed class Runner : MonoBehaviour
        {
            void Update() => Manager.Update(Time.deltaTime);
        }
    }
}
