/*
 * Reads the current session's BrickBusterSessionInfo from Session.Instance in Start and logs its
 * id and each level config. SubmitScore first pushes the paddle's life count as the "Lives" field.
 * It then packs this component's counters, the given end reason and the session's level configs
 * and duration limit into a BrickBusterSessionResult and submits it.
 */
using UnityEngine;

public class SampleClass : MonoBehaviour
{
    BrickBusterSessionInfo _sessionInfo;
    
    int startTime;
    int endTime;
    int score;
    int bricksBusted;
    int coinsCollected;
    int numberOfPowerUpsProduced;
    int numberOfPowerUpsCollected;
    int levelsCompleted;
    int leftoverTime;
    int gameplayDuration;

    void Start()
    {
        _sessionInfo = Session.Instance.GetSessionInfo<BrickBusterSessionInfo>();

        Debug.Log("Session ID: " + _sessionInfo.SessionId);
        foreach (var item in _sessionInfo.LevelConfigs)
        {
            Debug.Log(item);
        }
    }

    void SubmitScore(Session.DALVORIXGameEndReason gameEndReason, BrickBusterSessionInfo si)
    {
        // Paddle.instance.miLife is passed as both value arguments of UpdateField.
        Session.Instance.UpdateField("Lives", Paddle.instance.miLife, Paddle.instance.miLife);
        //this contains all the info that is sent to the server
        BrickBusterSessionResult result = new BrickBusterSessionResult(
            si.SessionId,
            startTime,
            endTime,
            score,
            gameEndReason,

            bricksBusted,
            coinsCollected,
            numberOfPowerUpsProduced,
            numberOfPowerUpsCollected,
            levelsCompleted,
            leftoverTime,
            gameplayDuration,
            si.LevelConfigs,
            si.MaxGameplayDuration
        );

        try
        {
            // A throw from SubmitResult is caught and logged as two errors, so the method always
            // returns normally.
            Session.Instance.SubmitResult(result);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Failed to submit score");
            Debug.LogError(e);
        }
    }
}
