// Stand-in for LeanTween: the LeanTween static class (the tweens src starts, cancel) and the hidden runner that advances them each engine frame. Own code written from the callers in src, not the original library.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static Runner runner;

    static LeanTween() { Host.Resetting += () => { tweens.Clear(); runner = null; }; }

    // ---- timers and values ----
    public static LTDescr delayedCall(float delayTime, Action callback) => Push(null, null, delayTime, null, null).setOnComplete(callback);
    public static LTDescr value(float from, float to, float time) => Push(null, null, time, null, r => Mathf.LerpUnclamped(from, to, r));
    public static LTSeq sequence() => new LTSeq();

    // ---- transforms ----
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform; var from = Vector3.zero;
        return Push(gameObject, t, time, () => from = t.position, r => { t.position = Vector3.LerpUnclamped(from, to, r); return r; });
    }
    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform; float from = 0f;
        return Push(gameObject, t, time, () => from = t.position.y, r =>
        {
            var p = t.position; p.y = Mathf.LerpUnclamped(from, to, r); t.position = p; return p.y;
        });
    }
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform; float from = 0f;
        return Push(gameObject, t, time, () => from = t.localPosition.x, r =>
        {
            var p = t.localPosition; p.x = Mathf.LerpUnclamped(from, to, r); t.localPosition = p; return p.x;
        });
    }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform; float from = 0f;
        return Push(gameObject, t, time, () => from = t.localPosition.y, r =>
        {
            var p = t.localPosition; p.y = Mathf.LerpUnclamped(from, to, r); t.localPosition = p; return p.y;
        });
    }
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => Scale(gameObject.transform, to, time);
    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time) => Scale(rectTransform, to, time);
    static LTDescr Scale(Transform t, Vector3 to, float time)
    {
        var from = Vector3.zero;
        return Push(t.gameObject, t, time, () => from = t.localScale, r => { t.localScale = Vector3.LerpUnclamped(from, to, r); return r; });
    }
    // Turns the Y angle the short way round to the given angle.
    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform; var start = Vector3.zero; float end = to;
        return Push(gameObject, t, time, () => { start = t.eulerAngles; end = start.y + Mathf.DeltaAngle(start.y, to); }, r =>
        {
            float y = Mathf.LerpUnclamped(start.y, end, r); t.eulerAngles = new Vector3(start.x, y, start.z); return y;
        });
    }
    // Turns the object by the given degrees about a world axis through its own position.
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        var t = gameObject.transform; float last = 0f;
        return Push(gameObject, t, time, () => last = 0f, r =>
        {
            float val = add * r; t.RotateAround(t.position, axis, val - last); last = val; return val;
        });
    }

    // ---- alpha ----
    // The object's SpriteRenderer if it has one, otherwise the material colour of its renderers and its children's.
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        var sprite = gameObject.GetComponent<SpriteRenderer>();
        if (sprite != null) return Alpha(gameObject, sprite, () => sprite.color, c => sprite.color = c, to, time);
        var renderers = gameObject.GetComponentsInChildren<Renderer>();
        float from = 0f;
        return Push(gameObject, gameObject, time, () => from = renderers.Length > 0 && renderers[0] != null ? renderers[0].material.color.a : 1f, r =>
        {
            float a = Mathf.LerpUnclamped(from, to, r);
            foreach (var ren in renderers) if (ren != null) { var c = ren.material.color; c.a = a; ren.material.color = c; }
            return a;
        });
    }
    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        float from = 0f;
        return Push(canvasGroup.gameObject, canvasGroup, time, () => from = canvasGroup.alpha, r => canvasGroup.alpha = Mathf.LerpUnclamped(from, to, r));
    }
    // The alpha of the UI Text on the given RectTransform.
    public static LTDescr textAlpha(RectTransform rectTransform, float to, float time)
    {
        var text = rectTransform.GetComponent<Text>();
        if (text == null) return Push(rectTransform.gameObject, rectTransform, time, null, r => r);
        return Alpha(rectTransform.gameObject, text, () => text.color, c => text.color = c, to, time);
    }
    public static LTDescr alphaText(RectTransform rectTransform, float to, float time) => textAlpha(rectTransform, to, time);

    static LTDescr Alpha(GameObject owner, UnityEngine.Object guard, Func<Color> get, Action<Color> set, float to, float time)
    {
        float from = 0f;
        return Push(owner, guard, time, () => from = get().a, r =>
        {
            var c = get(); c.a = Mathf.LerpUnclamped(from, to, r); set(c); return c.a;
        });
    }

    // ---- cancel ----
    // Stops the object's tweens without their OnComplete.
    public static void cancel(GameObject gameObject)
    {
        foreach (var d in tweens) if (d.owner != null && ReferenceEquals(d.owner, gameObject)) d.done = true;
        tweens.RemoveAll(d => d.done);
    }
    public static void cancelAll()
    {
        foreach (var d in tweens) d.done = true;
        tweens.Clear();
    }

    // ---- the runner ----
    static LTDescr Push(GameObject owner, UnityEngine.Object guard, float time, Action init, Func<float, float> apply)
    {
        if (runner == null)
        {
            var go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        var d = new LTDescr { owner = owner, guard = guard, time = time, init = init, apply = apply };
        tweens.Add(d);
        return d;
    }

    // Each tween goes forward by the frame's scaled time; one whose target was destroyed is dropped quietly.
    // An exception in a callback is logged as the engine logs one from Update, and the other tweens go on.
    static void Update(float dt)
    {
        foreach (var d in tweens.ToArray())
        {
            if (d.done) continue;
            if (d.TargetGone) { d.done = true; continue; }
            try { d.Advance(dt); }
            catch (Exception ex) { Debug.LogException(ex); }
        }
        tweens.RemoveAll(d => d.done);
    }

    internal sealed class Runner : MonoBehaviour
    {
        void Update() => LeanTween.Update(Time.deltaTime);
    }
}
