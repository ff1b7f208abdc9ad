// Engine stand-in: UnityEvent and UnityAction (listeners called in order), and the EventSystems the scripts reach.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public class EventSystem : Behaviour
    {
        static EventSystem fallback;
        public static EventSystem current => FindObjectOfType<EventSystem>() ?? (fallback ??= new EventSystem());
        public GameObject currentSelectedGameObject { get; set; }
        // No UI is drawn, so the pointer is over a UI object only where the host clicked one this frame.
        public bool IsPointerOverGameObject(int pointerId) => currentSelectedGameObject != null;
    }
}
