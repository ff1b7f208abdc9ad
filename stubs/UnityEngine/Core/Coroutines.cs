// Engine stand-in: coroutines and the yield instructions the frame loop understands.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Root;
        internal string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float WaitUntilTime;
        internal bool Done;
    }

    public sealed class WaitForSeconds { internal readonly float Seconds; public WaitForSeconds(float seconds) { Seconds = seconds; } }
    public sealed class WaitForEndOfFrame { }
    public sealed class WaitForFixedUpdate { }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation
    {
        internal Action onComplete;
        public bool isDone { get; internal set; }
        /// <summary>
        /// Only 0 or 1 here; Unity reports values in between while the operation runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        internal void Complete() { if (isDone) return; onComplete?.Invoke(); isDone = true; }
    }
}
