// Stand-in for DOTween (DG.Tweening): the shortcut tweens src starts on Transforms, UI graphics, canvas groups and sprites. Own code written from the callers in src, not the original library.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform ----
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vec(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Float(target, () => target.position.y, y => { var p = target.position; p.y = Snap(y, snapping); target.position = p; }, endValue, duration);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vec(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Float(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = Snap(x, snapping); target.localPosition = p; }, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Float(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = Snap(y, snapping); target.localPosition = p; }, endValue, duration);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Vec(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => Float(target, () => target.localScale.y, y => { var s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);

        // Punches: out towards the punch, back past the start by elasticity, smaller each time (vibrato swings a second), ending where it began.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
            => Path(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), PunchOffsets(punch, duration, vibrato, elasticity), duration);
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
            => Path(target, () => target.localScale, v => target.localScale = v, PunchOffsets(punch, duration, vibrato, elasticity), duration);
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
            => Path(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), PunchOffsets(punch, duration, vibrato, elasticity), duration);

        // Shakes the local position in X and Y in random directions (up to randomness degrees off the way back), fading out, ending where it began.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var offsets = new Vector3[n];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 0; i < n - 1; i++)
            {
                if (i > 0) angle = angle - 180f + UnityEngine.Random.Range(-randomness, randomness);
                float amp = fadeOut ? strength * (n - i) / n : strength;
                offsets[i] = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0f) * amp;
            }
            return Path(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), offsets, duration);
        }

        // ---- UI, canvas groups and sprites ----
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => Float(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
            => Float(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration);
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => Float(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
        // Writes the new text over the old one, a share of its characters at a time.
        public static Tweener DOText(this Text target, string endValue, float duration)
            => Add(new ValueTween<string>(target, () => target.text ?? "", s => target.text = s, endValue ?? "", duration, (a, b, e) =>
            {
                // Counts raw characters, so rich-text tags show half-typed while the tween runs;
                // DOTween's DOText handles rich text by default and can scramble the text, which
                // this stub cannot.
                int n = Mathf.Clamp(Mathf.RoundToInt(b.Length * e), 0, b.Length);
                return b.Substring(0, n) + (a.Length > n ? a.Substring(n) : "");
            }));

        // ---- helpers ----
        static Tweener Add<T>(ValueTween<T> t) { DOTween.Manager.Add(t); return t; }
        static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
            => Add(new ValueTween<float>(target, get, set, end, duration, Mathf.LerpUnclamped));
        static Tweener Vec(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
            => Add(new ValueTween<Vector3>(target, get, set, end, duration, Vector3.LerpUnclamped));
        static Tweener Path(object target, Func<Vector3> get, Action<Vector3> set, Vector3[] offsets, float duration)
            => Add(new ValueTween<Vector3>(target, get, set, Vector3.zero, duration, Vector3.LerpUnclamped, (start, p, ease) => start + Along(offsets, p, ease)));

        static Vector3[] PunchOffsets(Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var offsets = new Vector3[n];
            for (int i = 0; i < n - 1; i++) offsets[i] = punch * ((n - i) / (float)n) * (i % 2 == 0 ? 1f : -elasticity);
            return offsets;
        }
        // Equal segments between the offsets (starting from none), each run through the ease.
        static Vector3 Along(Vector3[] offsets, float p, Ease ease)
        {
            int n = offsets.Length;
            int i = Math.Min(n - 1, (int)(p * n));
            var from = i == 0 ? Vector3.zero : offsets[i - 1];
            return Vector3.LerpUnclamped(from, offsets[i], Eases.Evaluate(ease, Mathf.Clamp01(p * n - i)));
        }
        static float Snap(float v, bool snapping) => snapping ? Mathf.Round(v) : v;
        static Vector3 Snap(Vector3 v, bool snapping) => snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
    }
}
