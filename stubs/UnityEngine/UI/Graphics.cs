// Engine stand-in: the UI graphics (Graphic, Image, Text): plain holders of what the scripts set and read; nothing is drawn.
using System;
using System.Collections;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        [NonSerialized] Coroutine fade;
        internal float crossFadeAlpha = 1f; // the canvas renderer's alpha, which CrossFadeAlpha moves
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;

        // Moves the renderer alpha to the target over the duration, at once when the object is inactive (as the engine's tween runner does).
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (fade != null) { StopCoroutine(fade); fade = null; }
            if (duration <= 0f || !isActiveAndEnabled) { crossFadeAlpha = alpha; return; }
            fade = StartCoroutine(Fade(crossFadeAlpha, alpha, duration, ignoreTimeScale));
        }
        IEnumerator Fade(float from, float to, float duration, bool ignoreTimeScale)
        {
            for (float t = 0f; t < duration; )
            {
                t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                crossFadeAlpha = Mathf.Lerp(from, to, t / duration);
                yield return null;
            }
            fade = null;
        }
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }

        // Sizes the rect to the sprite's pixels at the canvas's 100 reference pixels per unit.
        public void SetNativeSize()
        {
            if (sprite == null || rectTransform == null) return;
            float scale = 100f / sprite.pixelsPerUnit;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width * scale, sprite.rect.height * scale);
        }
    }

    public class Text : Graphic
    {
        string textValue = "";
        public string text { get => textValue; set => textValue = value ?? ""; }
    }
}
