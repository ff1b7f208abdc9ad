/*
 * Serializable pair of the score stored in the SDK and the previous game's score.
 */
using UnityEngine;

[System.Serializable]
public class ScoreTamperData
{
    public int ScoreStoredInSDK;
    public int PreviousGameScore;

    public ScoreTamperData(int scoreStoredInSdk, int prevGameScore)
    {
        ScoreStoredInSDK = scoreStoredInSdk;
        PreviousGameScore = prevGameScore;
    }
}
