using UnityEngine;

public class LoadingScript : MonoBehaviour
{

    void Start()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // Invoke finds the method by its name string, so renaming LoadGamePlay would silently stop
        // this three-second call.
        Invoke("LoadGamePlay", 3);
    }

    void LoadGamePlay()
    {
    }

}
