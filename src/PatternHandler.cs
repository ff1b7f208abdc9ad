/*
 * Coordinates patterns: power-up requests are forwarded with their position to the
 * CollectibleHandler component on _CollectibleHandler, and CheckAllCompleted calls LevelCompleted
 * once the _Pattern transform has at most one child left.
 */
using UnityEngine;

public class PatternHandler : MonoBehaviour
{
    public GameObject _Paddle;
    public GameObject _CollectibleHandler;
    public Transform _Pattern, _StaticPattern;

    public float _InitMoveSpeed;

    float mfInitMoveTime;
    bool mbInitMoveFlag;

    private int miCurrentPatternID = 1;

    public void SetPowerUp(eCollectiblesState state, Vector3 pPosition)
    {

        _CollectibleHandler.GetComponent<CollectibleHandler>().SetCollectible(state, pPosition);

    }

    public void CheckAllCompleted()
    {

        bool tempComplete = false;

        // One remaining child counts as none: with a single child, tempComplete stays false and
        // LevelCompleted runs.
        if (_Pattern.childCount > 1)
        {

            tempComplete = true;
        }

        if (tempComplete == false)
        {
            LevelCompleted();
        }

    }

    void LevelCompleted()
    {


    }

    public void ResetPatternHandler()
    {
        miCurrentPatternID = 1;
    }

    public void SetPauseAllObstacle(bool state)
    {
    }
}
