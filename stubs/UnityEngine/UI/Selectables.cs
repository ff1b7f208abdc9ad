// Engine stand-in: the UI controls (Selectable, Button, Toggle, ToggleGroup, InputField, ScrollRect); a host click presses a Button or flips a Toggle.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        Graphic target;
        public bool interactable { get; set; } = true;
        // Unset, the target graphic is the Graphic on the same object, as the editor sets it when the control is made.
        public Image image { get => (target != null ? target : (target = GetComponent<Graphic>())) as Image; set => target = value; }

        internal bool GroupsAllow(Func<CanvasGroup, bool> allows)
        {
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !allows(g)) return false;
            return true;
        }
        // What a pointer press reaches: an active, enabled, interactable control whose CanvasGroups are interactable and let raycasts through.
        internal bool Pressable => isActiveAndEnabled && interactable && GroupsAllow(g => g.interactable) && GroupsAllow(g => g.blocksRaycasts);
    }

    public class Button : Selectable, IHostClickable
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
        void IHostClickable.HostClick() { if (Pressable) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IHostClickable
    {
        bool on;
        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();
        // Setting a new value raises onValueChanged, as the engine does.
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
        void IHostClickable.HostClick() { if (Pressable) isOn = !isOn; }
    }

    public class ToggleGroup : MonoBehaviour { }

    public class InputField : Selectable
    {
        string textValue = "";
        public string text { get => textValue; set => textValue = value ?? ""; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }
        public float elasticity { get; set; } = 0.1f;
        // Held as set: 0 is the left end of the content, 1 the right end.
        public float horizontalNormalizedPosition { get; set; }
    }
}
