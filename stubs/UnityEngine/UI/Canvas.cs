// Engine stand-in: Canvas, CanvasGroup and RectTransformUtility (namespace UnityEngine), CanvasScaler and the layout components: plain holders.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public static void ForceUpdateCanvases() { }
    }

    // interactable and blocksRaycasts reach the controls below it (see Selectable); alpha is held, clamped to 0..1.
    public sealed class CanvasGroup : Behaviour
    {
        float alphaValue = 1f;
        public float alpha { get => alphaValue; set => alphaValue = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public static class RectTransformUtility
    {
        // The screen point of a world position seen by cam (screen space, no camera: the point itself).
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : MonoBehaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }

    [RequireComponent(typeof(RectTransform))]
    public class AspectRatioFitter : MonoBehaviour
    {
        public float aspectRatio { get; set; } = 1f;
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : MonoBehaviour { }

    [RequireComponent(typeof(RectTransform))]
    public class VerticalLayoutGroup : MonoBehaviour { }
}
