using UnityEngine;
using UnityEngine.UI;

namespace Match3
{
    /// <summary>
    /// Shows a short message over the game for a given time.
    /// </summary>
    public class UIToastNotification : GenericSingleton<UIToastNotification>
    {
        public GameObject Toast;
        public Text ToastText;

        private Coroutine _hideRoutine;

        public void TriggerToast(string message, float duration)
        {
            Debug.Log("Toast: " + message);
            ToastText.SetText(message);
            Toast.Activate();
            if (_hideRoutine != null) StopCoroutine(_hideRoutine);
            _hideRoutine = this.InvokeAfter(() => Toast.Deactivate(), duration);
        }
    }
}
