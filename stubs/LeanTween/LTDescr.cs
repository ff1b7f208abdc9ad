// Stand-in for LeanTween: LTDescr (one tween and its chained settings), LTSeq, LeanTweenType and the eases src names. Own code written from the callers in src, not the original library.
using System;
using UnityEngine;

public enum LeanTweenType { easeInQuad, easeOutCubic, easeInOutSine, easeOutBack, easeOutElastic }

public class LTDescr
{
    internal const float Eps = 1e-5f;
    internal GameObject owner;          // what LeanTween.cancel(GameObject) matches
    internal UnityEngine.Object guard;  // the object written to: once destroyed the tween stops quietly
    internal float time, delay, passed;
    internal bool started, done;
    internal Func<float, float> ease = LTEases.Linear;
    internal Action init;               // reads the start value when the delay is over
    internal Func<float, float> apply;  // sets the value for an eased ratio, returns the value given to OnUpdate
    internal Action onComplete;
    internal Action<float> onUpdate;

    internal bool TargetGone => guard is UnityEngine.Object o && o == null;

    public LTDescr setEase(LeanTweenType type) { ease = LTEases.Of(type); return this; }
    public LTDescr setEaseOutQuint() { ease = LTEases.OutQuint; return this; }
    public LTDescr setEaseInOutCubic() { ease = LTEases.InOutCubic; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }

    // Goes forward by dt: the delay first, then the tween, which ends exactly on its end value and then calls OnComplete.
    internal void Advance(float dt)
    {
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > Eps) return;
            dt = Math.Max(0f, -delay);
            delay = 0f;
        }
        if (!started) { started = true; init?.Invoke(); }
        passed += dt;
        bool finished = time <= 0f || passed >= time - Eps;
        float ratio = finished ? 1f : passed / time;
        float val = apply != null ? apply(ease(ratio)) : ratio;
        if (finished) done = true;
        onUpdate?.Invoke(val);
        if (finished) onComplete?.Invoke();
    }
}

// Tweens appended to a sequence run one after another: each waits for the ones before it.
public class LTSeq
{
    float totalTime;
    public LTSeq append(LTDescr tween)
    {
        tween.delay += totalTime;
        totalTime = tween.delay + tween.time;
        return this;
    }
}

internal static class LTEases
{
    internal static Func<float, float> Of(LeanTweenType type)
    {
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t => t * t;
            case LeanTweenType.easeOutCubic: return t => { t -= 1f; return t * t * t + 1f; };
            case LeanTweenType.easeInOutSine: return t => -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            case LeanTweenType.easeOutBack: return OutBack;
            case LeanTweenType.easeOutElastic: return OutElastic;
            default: return Linear;
        }
    }
    internal static float Linear(float t) => t;
    internal static float OutQuint(float t) { t -= 1f; return t * t * t * t * t + 1f; }
    internal static float InOutCubic(float t) { if (t < 0.5f) return 4f * t * t * t; t = 2f * t - 2f; return 0.5f * t * t * t + 1f; }
    static float OutBack(float t) { const float s = 1.70158f; t -= 1f; return t * t * ((s + 1f) * t + s) + 1f; }
    static float OutElastic(float t)
    {
        if (t <= 0f) return 0f;
        if (t >= 1f) return 1f;
        const float p = 0.3f;
        return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - p / 4f) * (2f * Mathf.PI) / p) + 1f;
    }
}
