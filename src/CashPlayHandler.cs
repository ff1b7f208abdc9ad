/*
 * Singleton component that is created on first access and kept across scene loads. DeepLinkRequest
 * starts a session when it receives the string "true". Initialize stores whether prolonging is
 * required.
 */
using UnityEngine;

public class CashPlayHandler : MonoBehaviour {

    bool mbIsProlongRequired;
    public static CashPlayHandler instance = null;
    public static CashPlayHandler Instance
    {
        get
        {
            // First access builds a GameObject named "CashPlayHandler", marks it
            // DontDestroyOnLoad, adds this component and caches it. The field is public, so
            // setting it to null makes the next access build a new object.
            if (instance == null)
            {
                GameObject CashPlayHandler = new GameObject();
                CashPlayHandler.name = "CashPlayHandler";
                DontDestroyOnLoad(CashPlayHandler);
                CashPlayHandler.AddComponent<CashPlayHandler>();
                instance = CashPlayHandler.GetComponent<CashPlayHandler>();
            }
            return instance;
        }
    }

    public void Initialize(bool pIsProlongRequired)
    {
        mbIsProlongRequired = pIsProlongRequired;
    }

    public void StartSession()
    {
    }

    public void SubmitScore(int pScore)
    {
    }

    public void StopSession()
    {
    }

    public void DeepLinkRequest(string status)
    {
        // The comparison is exact and case-sensitive, so "True" or "1" does not start a session.
        if (status == "true")
        {
            
            StartSession();
        }
    }
}
