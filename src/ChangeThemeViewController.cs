/*
 * Listens for theme, map-dialog and game-state events and keeps an active flag with a timer for an
 * end animation. While the game is playing and the flag is set, Update advances the timer and
 * tests three time marks. Leaving the in-run states resets the map and, if the animation is
 * active, ends it and clears the timer.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class ChangeThemeViewController : MonoBehaviour
{

    /*Variables*/
    int _currentTheme = -1;
    int _currentDot;
    string enableMapMarker = "UI_icon_t3";
    string disableMapMarker = "UI_icon_t4";

    /*Members*/
    private float timeSinceShowing;
    private bool active;

    /*
    * Functionalities
    */
    void Awake()
    {
        addListeners();
    }

    void OnDestroy()
    {
        removeListeners();
    }

    // Update is called once per frame
    void Update()
    {    
        // The timer advances only here, so it pauses in any other state, such as the pause menu.
        if ( ( GameController.GetInstance().currentGameState == GameController.gameState.playing ) && active )
        {
            // The previous timer value is kept so each mark is detected only on the frame the
            // timer crosses it; going from 0.48 to 0.51 passes the 0.5 test once.
            float delay = timeSinceShowing;
            timeSinceShowing += Time.deltaTime;
            if ( (delay < 0.5f) && ( 0.5f <= timeSinceShowing ) )
            {
            }

            if ( (delay < 0.75f) && ( 0.75f <= timeSinceShowing ) )
            {
            }

            if ( (delay < 3f) && ( 3f <= timeSinceShowing ) )
            {
            }
        }
    }

    /*
    * Event Handlers Zone
    */
    void addListeners()
    {
        RoadController.OnThemeChangeCompleted += onThemeChangedCompleted;
        DialogEventController.OnMapTweeningFinish += onMapTweeningFinished;


        GameController.OnGameStateChanged += HandleGameControllerOnGameStateChanged;
    }

    void removeListeners()
    {
        RoadController.OnThemeChangeCompleted -= onThemeChangedCompleted;
        DialogEventController.OnMapTweeningFinish -= onMapTweeningFinished;

        GameController.OnGameStateChanged -= HandleGameControllerOnGameStateChanged;
    }

    public void resetMap()
    {
    }

    private void onThemeChangedCompleted(RoadTheme rt)
    {
    }

    /*Reset map on dialog map animation tweening finished*/
    private void onMapTweeningFinished()
    {
        resetMap();
    }

    void HandleGameControllerOnGameStateChanged(GameController.gameState oldState, GameController.gameState newState)
    {
        // Only a move from an in-run state to a state outside that group counts; pausing or
        // resuming keeps the animation running.
        if ( (oldState == GameController.gameState.playing) ||
            (oldState == GameController.gameState.pauseMenu) ||
            (oldState == GameController.gameState.resumeCountDown) )
        {
            if (newState != GameController.gameState.playing &&
                newState != GameController.gameState.pauseMenu &&
                newState != GameController.gameState.resumeCountDown)
            {
                resetMap();
                if (active)
                {
                    endAnimationsEnd();
                }
            }
        }
    }

    /*
    * View Functionalities
    */
    void startAnimationsEnd()
    {
        Debug.Log("start animation");
        active = true;
    }

    void endAnimationsEnd()
    {
        Debug.Log("end animation");
        active = false;
        // Zeroing the timer lets the marks in Update be crossed again on the next activation.
        timeSinceShowing = 0;
    }

}
