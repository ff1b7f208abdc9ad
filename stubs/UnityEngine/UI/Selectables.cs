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
        // Unset, it is the Graphic on the same object, as the editor sets it when the control is made.
        public Graphic targetGraphic { get => target != null ? target : (target = GetComponent<Graphic>()); set => target = value; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }

        // False when this control or any CanvasGroup above it is not interactable.
        public bool IsInteractable() => interactable && GroupsAllow(g => g.interactable);

        internal bool GroupsAllow(Func<CanvasGroup, bool> allows)
        {
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !allows(g)) return false;
            return true;
        }
        // What a pointer press reaches: an active, enabled, interactable control whose CanvasGroups let raycasts through.
        internal bool Pressable => isActiveAndEnabled && IsInteractable() && GroupsAllow(g => g.blocksRaycasts);
    }

    public class Button : Selectable, IHostClickable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        void IHostClickable.HostClick() { if (Pressable) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IHostClickable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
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
