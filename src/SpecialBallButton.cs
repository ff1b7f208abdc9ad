/*
 * Turns power-up requests into striker actions. ActivatePowerUp sends COLOR, FIRE and BOMB to
 * their own setters, and each setter asks the striker manager to build the next striker as that
 * power-up, passing 4. DeActivatePowerUp sends each of those three types to one shared
 * playing-object manager call. Values other than these three match no case in either switch, so
 * nothing happens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

using UnityEngine.SceneManagement;

public class SpecialBallButton : MonoBehaviour {
    public string BallString;
    public Text counter;
    public Image shopPop;

    void Awake() {

    }

    void OnEnable() {

    }
    void OnDisable() {

    }

    public void ActivatePowerUp(PowerupTypes powerup) {
        switch (powerup) {
            case PowerupTypes.COLOR: {
                    SetRainBowPowerUp();
                }
                break;
            case PowerupTypes.FIRE: {
                    SetFireBallPowerup();
                }
                break;
            case PowerupTypes.BOMB: {
                    SetBombBallPowerUp();
                }
                break;
        }
    }

    /// <summary>
    /// All three cases make the same call, so the type only decides whether anything is deactivated
    /// at all.
    /// </summary>
    public void DeActivatePowerUp(PowerupTypes powerup) {
        switch (powerup) {
            case PowerupTypes.COLOR: {
                    InGameScriptRefrences.playingObjectManager.DeactivatePowerUp();
                }
                break;
            case PowerupTypes.FIRE: {
                    InGameScriptRefrences.playingObjectManager.DeactivatePowerUp();
                }
                break;
            case PowerupTypes.BOMB: {
                    InGameScriptRefrences.playingObjectManager.DeactivatePowerUp();
                }
                break;
        }
    }

    public void OnButtonClick() {

    }

    public void SetRainBowPowerUp() {
        // The 4 is passed on unchanged, and the same value is used by all three setters.
        InGameScriptRefrences.strikerManager.GenerateNextStrikerAsPowerUp(PowerupTypes.COLOR, 4);
    }

    public void SetFireBallPowerup() {
        InGameScriptRefrences.strikerManager.GenerateNextStrikerAsPowerUp(PowerupTypes.FIRE, 4);
    }

    public void SetBombBallPowerUp() {
        InGameScriptRefrences.strikerManager.GenerateNextStrikerAsPowerUp(PowerupTypes.BOMB, 4);
    }


 
}
