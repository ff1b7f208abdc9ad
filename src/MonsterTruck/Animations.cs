/*
 * Each call adds a fresh AnimationTween component to the object, and Start fills in its settings
 * and two closures: apply, which writes the eased value, and onComplete. Every frame the
 * component's Update turns elapsed time into progress, passes it through Evaluate and calls apply.
 * After its last round Done clears apply, removes the component and runs the callback.
 * CountDownTimer uses the same component in countdown mode, driven by one static end time.
 * StopAnimation removes every tween on an object without running any callback.
 */
using System;
using UnityEngine;

namespace MonsterTruck
{
    /// <summary>
    /// The curve that Evaluate applies to progress; linear falls to the default branch and returns
    /// progress unchanged.
    /// </summary>
    public enum EaseEffect { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutBack, easeOutBounce, easeOutElastic, easeOutExpo, spring }

    /// <summary>
    /// Callers pass these delegates, and each public method wraps them in an Action so
    /// AnimationTween has a single callback type.
    /// </summary>
    public class RTS { public delegate void CallBack(); }
    public class ValueChanger { public delegate void CallBack(); }

    /// <summary>
    /// Tweens of a GameObject's position, scale, rotation, fade and shown numbers. Each runs on an
    /// AnimationTween component of the object, frame by frame: after the delay the value eases from
    /// the start to the end over the duration, then the callback runs. A repeat count of -1 repeats
    /// for ever; ping-pong goes back and forth.
    /// </summary>
    public static class Animations
    {
        /// <summary>
        /// The transform is captured once. LerpUnclamped lets overshooting eases such as
        /// easeOutBack, easeOutElastic and spring carry the object past the target instead of
        /// stopping at it.
        /// </summary>
        public static void Move(GameObject go, Vector3 from, Vector3 to, float duration, float delay, bool local, EaseEffect ease, int repeat = 0, bool ignoreTimeScale = false, bool pingPong = false, RTS.CallBack callBack = null)
        {
            Transform t = go.transform;
            Start(go, duration, delay, ease, repeat, pingPong, k =>
            {
                Vector3 v = Vector3.LerpUnclamped(from, to, k);
                if (local) t.localPosition = v; else t.position = v;
            }, callBack == null ? (Action)null : () => callBack());
        }

        public static void Scale(GameObject go, Vector3 from, Vector3 to, float duration, float delay, EaseEffect ease, int repeat = 0, bool ignoreTimeScale = false, bool pingPong = false, RTS.CallBack callBack = null)
        {
            Transform t = go.transform;
            Start(go, duration, delay, ease, repeat, pingPong, k => t.localScale = Vector3.LerpUnclamped(from, to, k), callBack == null ? (Action)null : () => callBack());
        }

        public static void Rotate(GameObject go, Vector3 from, Vector3 to, float duration, float delay, EaseEffect ease, int repeat = 0, bool ignoreTimeScale = false, bool pingPong = false, RTS.CallBack callBack = null)
        {
            Transform t = go.transform;
            // Euler angles are interpolated one component at a time, so a z rotation from 350 to
            // 10 at k = 0.5 gives 180: it turns the long way round instead of crossing 0.
            Start(go, duration, delay, ease, repeat, pingPong, k => t.eulerAngles = Vector3.LerpUnclamped(from, to, k), callBack == null ? (Action)null : () => callBack());
        }

        public static void Fade(GameObject go, float from, float to, float duration, float delay, EaseEffect ease, int repeat = 0, bool ignoreTimeScale = false, bool pingPong = false, ValueChanger.CallBack callBack = null)
        {
            // Components are looked up on every frame. A TextMesh and a Renderer on the same
            // object both get the alpha.
            Start(go, duration, delay, ease, repeat, pingPong, k =>
            {
                float a = Mathf.LerpUnclamped(from, to, k);
                TextMesh text = go.GetComponent<TextMesh>();
                if (text != null) { Color c = text.color; c.a = a; text.color = c; }
                Renderer r = go.GetComponent<Renderer>();
                if (r != null && r.material != null) { Color c = r.material.color; c.a = a; r.material.color = c; }
            }, callBack == null ? (Action)null : () => callBack());
        }

        /// <summary>Counts the number shown by the object's TextMesh from one value to another.</summary>
        public static void IntValueUpdater(GameObject go, int from, int to, float duration, float delay, EaseEffect ease, bool ignoreTimeScale, ValueChanger.CallBack callBack = null)
        {
            TextMesh text = go.GetComponent<TextMesh>();
            // The value is rounded for display; from 0 to 100 at k = 0.5 the text shows "50".
            // Repeat 0 and no ping-pong mean it runs once.
            Start(go, duration, delay, ease, 0, false, k => { if (text != null) text.text = string.Empty + Mathf.RoundToInt(Mathf.LerpUnclamped(from, to, k)); },
                callBack == null ? (Action)null : () => callBack());
        }

        /// <summary>
        /// Shows the time left (hh:mm:ss) in the object's TextMesh and calls back when it runs out.
        /// There is one countdown for the game: pRestart starts it again from the full span,
        /// otherwise a running countdown goes on (and the first call starts it).
        /// </summary>
        public static void CountDownTimer(GameObject go, TimeSpan span, bool pRestart, ValueChanger.CallBack callBack = null)
        {
            // The end time is kept unless pRestart is set, so a later call without restart shows
            // the same deadline on a new component.
            if (pRestart || mCountDownEnd == null) mCountDownEnd = DateTime.Now + span;
            // Each call adds another component; older countdowns on the object keep running until
            // StopAnimation removes them.
            AnimationTween tween = go.AddComponent<AnimationTween>();
            tween.countDown = true;
            tween.onComplete = callBack == null ? (Action)null : () => callBack();
            tween.apply = k =>
            {
                // The clock is DateTime.Now, so Time.timeScale and pausing do not hold the
                // countdown back.
                TimeSpan left = mCountDownEnd.Value - DateTime.Now;
                if (left < TimeSpan.Zero) left = TimeSpan.Zero;
                TextMesh text = go.GetComponent<TextMesh>();
                // TotalHours is cast, so a span of one day and one hour shows "25:00:00" instead
                // of wrapping to "01:00:00".
                if (text != null) text.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
                // Update reads this flag right after apply returns and finishes the tween once the
                // time has run out.
                tween.finished = left == TimeSpan.Zero;
            };
        }

        /// <summary>
        /// One value is shared by every object and every call.
        /// </summary>
        static DateTime? mCountDownEnd;

        public static void StopAnimation(GameObject go)
        {
            if (go == null) return;
            foreach (AnimationTween tween in go.GetComponents<AnimationTween>()) UnityEngine.Object.Destroy(tween);
        }

        /// <summary>
        /// The new component starts in its next Update. Several tweens can run on one object at
        /// once, each writing its own property.
        /// </summary>
        static void Start(GameObject go, float duration, float delay, EaseEffect ease, int repeat, bool pingPong, Action<float> apply, Action onComplete)
        {
            AnimationTween tween = go.AddComponent<AnimationTween>();
            tween.duration = duration;
            tween.delay = delay;
            tween.ease = ease;
            tween.repeat = repeat;
            tween.pingPong = pingPong;
            tween.apply = apply;
            tween.onComplete = onComplete;
        }

        /// <summary>
        /// Maps progress t from 0 to 1 onto the eased value. The curves start at 0 and end at 1,
        /// but easeOutBack, easeOutElastic and spring go above 1 on the way.
        /// </summary>
        public static float Evaluate(EaseEffect ease, float t)
        {
            switch (ease)
            {
                case EaseEffect.easeInQuad: return t * t;
                case EaseEffect.easeOutQuad: return t * (2f - t);
                // Example: t = 0.25 gives 0.125, and t = 0.75 gives -1 + 2.5 * 0.75 = 0.875, a
                // mirror image around 0.5.
                case EaseEffect.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case EaseEffect.easeOutBack: { const float s = 1.70158f; float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
                case EaseEffect.easeOutBounce:
                    // Four parabola segments, each peaking higher (0.75, 0.9375, 0.984375); the
                    // last one reaches exactly 1 at t = 1.
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                // The ends return t unchanged, so 0 and 1 are exact. Between them a sine wave with
                // period 0.3 decays toward 1.
                case EaseEffect.easeOutElastic: return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
                // The formula alone gives about 0.999 at t = 1, so 1 is returned directly.
                case EaseEffect.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case EaseEffect.spring: return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
                default: return t;
            }
        }
    }

    /// <summary>One running tween of Animations; removes itself when done.</summary>
    public class AnimationTween : MonoBehaviour
    {
        public float duration, delay;
        public EaseEffect ease;
        public int repeat;
        public bool pingPong, countDown, finished;
        public Action<float> apply;
        public Action onComplete;
        /// <summary>
        /// Elapsed time includes the delay. A repeat resets it to the delay, so later rounds start
        /// without waiting again.
        /// </summary>
        float mfElapsed;
        /// <summary>
        /// Counts finished rounds; in ping-pong mode the odd rounds run backwards.
        /// </summary>
        int miRound;

        void Update()
        {
            // Done sets apply to null, so frames before the removal takes effect do nothing.
            if (apply == null) return;
            if (countDown)
            {
                // A countdown ignores the progress argument; only the finished flag ends it.
                apply(0f);
                if (finished) Done();
                return;
            }
            // Time.deltaTime is scaled time, so a time scale of 0 freezes these tweens.
            mfElapsed += Time.deltaTime;
            if (mfElapsed < delay) return;
            // A duration of 0 or less jumps straight to t = 1 on the first frame after the delay.
            float t = duration <= 0f ? 1f : Mathf.Clamp01((mfElapsed - delay) / duration);
            bool back = pingPong && miRound % 2 == 1;
            apply(Animations.Evaluate(ease, back ? 1f - t : t));
            if (t < 1f) return;
            // A ping-pong round trip is two rounds; -1 repeats for ever.
            miRound++;
            // Repeat 2 without ping-pong gives 3 rounds. Ping-pong with repeat 0 gives 2 rounds:
            // forwards, then backwards to the start value. For -1, int.MaxValue / 2 leaves room
            // for the doubling without overflow.
            int rounds = (pingPong ? 2 : 1) * (repeat < 0 ? int.MaxValue / 2 : repeat + 1);
            if (miRound < rounds) { mfElapsed = delay; return; }
            Done();
        }

        void Done()
        {
            // apply is cleared before the callback runs, so this tween writes nothing more even if
            // the callback starts new tweens on the same object.
            Action done = onComplete;
            apply = null;
            Destroy(this);
            if (done != null) done();
        }
    }
}
