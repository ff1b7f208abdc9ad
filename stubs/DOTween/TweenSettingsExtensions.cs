// Stand-in for DOTween (DG.Tweening): the chained settings, callbacks and controls on tweens. Own code written from the callers in src, not the original library.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        // -1 loops for ever; a Yoyo loop plays back the way it came.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!t.startupDone) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.startupDone) { t.delay = delay; t.delayDone = delay <= 0f; }
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        // Turns the tween round: the target jumps to the given value now and tweens back to where it was.
        public static T From<T>(this T t) where T : Tweener { if (!t.startupDone) t.MakeFrom(); return t; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.playing = true; return t; }
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new WaitForTween(t);
    }
}
