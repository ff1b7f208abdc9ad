/*
 * At Start, writes a version label into the Text on the same object, using either the build's
 * Application.version or the Version string set in the inspector.
 */
namespace Support.Utils
{
    using UnityEngine;
    using UnityEngine.UI;

    public class DisplayAppVersion : MonoBehaviour
    {
        public bool GetAppVersion;
        public string Version;

        private Text InfoText => GetComponent<Text>();

        private void Start()
        {
            if(GetAppVersion)	
                InfoText.SetText("App version: " + Application.version);
            else
                InfoText.SetText("App Version: " + Version);

        }
    }
}
