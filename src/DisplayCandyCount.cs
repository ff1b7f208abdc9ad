/*
 * Shows the currency count as text on a GUIText, or on a TextMesh if there is no GUIText. The text
 * is set once in Start and refreshed whenever CurrencyHandler's update callback calls
 * CandyCountUpdated.
 */
using UnityEngine;

public class DisplayCandyCount : MonoBehaviour
{
    public static DisplayCandyCount instance;
    private TextMesh _TextMesh;
    private GUIText _GUIText;
    private bool mbRegister;
    // Use this for initialization
    private void Start()
    {
        instance = this;
        // mbRegister stops CandyCountUpdated from being added to _UpdateCallBack more than once.
        if (!mbRegister)
        {
            _GUIText = GetComponent<GUIText>();
            _TextMesh = GetComponent<TextMesh>();
            // Reading Instance here creates the currency handler object if none exists yet.
            if (CurrencyHandler.Instance != null)
            {
                CurrencyHandler.Instance._UpdateCallBack += CandyCountUpdated;
                if (_GUIText != null)
                {
                    _GUIText.text = string.Empty + CurrencyHandler.Instance.Currency;
                }
                else if (_TextMesh != null)
                {
                    _TextMesh.text = string.Empty + CurrencyHandler.Instance.Currency;
                }
            }
            mbRegister = true;
        }
    }

    public void CandyCountUpdated()
    {
        int mCandyCount = CurrencyHandler.Instance.Currency;
        // GUIText takes priority; with neither component present nothing is written.
        if (_GUIText != null)
        {
            _GUIText.text = string.Empty + mCandyCount;
        }
        else if (_TextMesh != null)
        {
            _TextMesh.text = string.Empty + mCandyCount;
        }
    }
}
