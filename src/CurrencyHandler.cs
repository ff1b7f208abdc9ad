/*
 * Lazily creates one CurrencyHandlerImplementation on a new GameObject the first time Instance is
 * read, and passes it a callback that clears the cached reference when the component reports
 * destruction.
 */
using UnityEngine;

public class CurrencyHandler
{
    private static CurrencyHandlerImplementation mInstance = null;
    public static CurrencyHandlerImplementation Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject mGameObject = new GameObject();
                mGameObject.name = "CurrencyHandlerImplementation";
                mInstance = mGameObject.AddComponent<CurrencyHandlerImplementation>();
                // Once the callback clears mInstance, the next Instance read builds a fresh
                // GameObject and component.
                mInstance._DestroyCallBack = OnDestroyCallBack;
            }
            return mInstance;
        }
    }

    private static CurrencyHandlerImplementation.DestroyCallBack _DestroyCallBack;
    private static void OnDestroyCallBack()
    {
        if (mInstance != null)
        {
            mInstance = null;
        }
    }
}
