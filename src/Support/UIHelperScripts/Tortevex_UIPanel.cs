using UnityEngine;
using UnityEngine.Events;

namespace Support.UIHelperScripts
{
    /// <summary>
    /// A UI panel that is shown with ActivatePanel; OnActivate tells its listeners it is shown.
    /// </summary>
    public class Tortevex_UIPanel : MonoBehaviour
    {
        public UnityEvent OnActivate = new UnityEvent();

        public void ActivatePanel()
        {
            gameObject.SetActive(true);
            OnActivate.Invoke();
        }
    }
}
