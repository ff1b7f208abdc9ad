using UnityEngine;

/// <summary>
/// Scene references the in-game scripts reach through statics, taken when the scene wakes.
/// </summary>
public class InGameScriptRefrences : MonoBehaviour
{
    public static StrikerManager strikerManager;
    public static PlayingObjectManager playingObjectManager;

    void Awake()
    {
        strikerManager = FindObjectOfType<StrikerManager>();
        playingObjectManager = FindObjectOfType<PlayingObjectManager>();
    }
}

/// <summary>
/// The ball to fire and the one shown next. A power-up takes the next ball's place for its
/// duration (seconds), then the next ball comes back.
/// </summary>
public class StrikerManager : MonoBehaviour
{
    public InputScript inputScript;
    public GameObject currentStrikerObject;
    public GameObject nextStrikerObject;
    public GameObject nextPowerUpStriker;

    public void GenerateNextStrikerAsPowerUp(PowerupTypes powerupType, int timeDuration)
    {
        InGameScriptRefrences.playingObjectManager.DeactivatePowerUp();
        nextPowerUpStriker = Instantiate(nextStrikerObject, nextStrikerObject.transform.position, Quaternion.identity);
        nextPowerUpStriker.name = powerupType == PowerupTypes.BOMB ? "BombBall" : powerupType == PowerupTypes.COLOR ? "ColorBall" : "FireBall";
        nextStrikerObject.SetActive(false);
        Invoke("PowerUpTimedOut", timeDuration);
    }

    void PowerUpTimedOut()
    {
        InGameScriptRefrences.playingObjectManager.DeactivatePowerUp();
    }
}

/// <summary>
/// Swaps the ball to fire with the next one. The ball to fire is shown; the next slot stays
/// hidden while a power-up ball waits there.
/// </summary>
public class Striker : MonoBehaviour
{
    public static Striker instance;

    void Awake()
    {
        instance = this;
    }

    public void Swap()
    {
        StrikerManager manager = InGameScriptRefrences.strikerManager;
        GameObject current = manager.currentStrikerObject;
        Vector3 currentPosition = current.transform.position;
        current.transform.position = manager.nextStrikerObject.transform.position;
        manager.nextStrikerObject.transform.position = currentPosition;
        current.SetActive(manager.nextStrikerObject.activeSelf);
        manager.nextStrikerObject.SetActive(true);
        manager.currentStrikerObject = manager.nextStrikerObject;
        manager.nextStrikerObject = current;
    }
}

/// <summary>
/// The aiming input; it takes no touches while the game is paused.
/// </summary>
public class InputScript : MonoBehaviour
{
    public MouseDrag dragBg;

    public void OnPause()
    {
        enabled = false;
    }

    public void OnResume()
    {
        enabled = true;
    }
}
