/*
 * Shows score pop-ups and resets the shared MPScoreManagement totals when it wakes. ScoringObject
 * spawns a "+N" text at a hit point with a random colour and a size that grows with the score.
 * SessionScorePopUp stacks session bonus pop-ups vertically, reusing any slot whose earlier pop-up
 * is gone. Awake stores the latest instance in mInstance, which other scripts such as
 * ScorePopUpEventBox call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoringHandler : MonoBehaviour
{

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so it yields 1 to 6 and each value
    /// matches one case below.
    /// </summary>
    private int mMinColorValue = 1;
    private int mMaxColorValue = 7;

    public static ScoringHandler mInstance;

    public Transform _ScorePopUp;
    public Transform mScore;
    Vector3 mScale;
    float mFactor;
    public Transform _SessionScorePopUp;
    /// <summary>
    /// Serialized, so a value set in the inspector replaces the 0.06 default vertical gap.
    /// </summary>
    [SerializeField]
    float _PopUpDifference = 0.06f;
    int mPopUpCount = 10;

    public ScorePopUpEventBox _ScorePopUpEventBox;
    public int Jpopcount;

    Color mColor;

    public List<Transform> _ScorePopUP;

    private float mConstantForMultipler = 2000.0f;

    Vector3 pPopUpPosition;

    void Awake()
    {
        mInstance = this;
        ResetData();
    }

    void ResetData()
    {
        // Clears the run totals on each Awake so a new scene instance starts from zero.
        MPScoreManagement._TotalScore = 0;
        MPScoreManagement._TotalCoins = 0;
        MPScoreManagement._TotalBrickBusted = 0;
        MPScoreManagement._TotalNoOfPowerUpProduced = 0;
        MPScoreManagement._TotalNoOfPowerUpUsed = 0;

    }

    public void ScoringObject(Vector3 pPosition, int pScore)
    {
        // The spawn point is moved one unit along negative z from the hit position.
        mScore = Instantiate(_ScorePopUp, pPosition - Vector3.forward, Quaternion.identity);
        mScore.gameObject.GetComponent<TextMesh>().text = "+" + pScore.ToString();


        switch (Random.Range(mMinColorValue, mMaxColorValue))
        {

            case 1:
                mColor = Color.red;
                break;
            case 2:
                mColor = Color.cyan;
                break;
            case 3:
                mColor = Color.magenta;
                break;
            case 4:
                mColor = Color.yellow;
                break;
            case 5:
                mColor = Color.blue;
                break;
            case 6:
                mColor = Color.green;
                break;
        }

        mScore.gameObject.GetComponent<TextMesh>().color = mColor;

        mScale = mScore.localScale;
        // pScore - 1 is an int divided by a float, so the division is fractional. For example, a
        // score of 401 gives 400/2000 + 1 = 1.2 times the prefab scale, and a score of 1 keeps it
        // at 1.
        mFactor = ((pScore - 1) / mConstantForMultipler) + 1;
        mScore.localScale = mScale * mFactor;

    }

    public void SessionScorePopUp(int pValue)
    {
#region V2
        // The loop runs to Count inclusive, so if every slot is occupied the last pass appends a
        // new pop-up at index Count.
        for (int i = 0; i <= _ScorePopUP.Count; i++)
        {
            // Slot i sits _PopUpDifference*i above the origin; for example, slot 3 is at y 0.18
            // with the default gap.
            pPopUpPosition = new Vector3(0, _PopUpDifference * i, 0);
            Jpopcount = i;
            if (i >= _ScorePopUP.Count)
            {
                Jpopcount = i;
                Transform popUp = Instantiate(_SessionScorePopUp, pPopUpPosition, Quaternion.identity);
                popUp.gameObject.GetComponent<ScorePopUp>()._Score = pValue;
                _ScorePopUP.Add(popUp);
                break;
            }
            // A destroyed pop-up compares equal to null in Unity, so its slot and height are
            // reused before the list grows.
            if (_ScorePopUP[i] == null)
            {
                Jpopcount = i;
                _ScorePopUP[i] = Instantiate(_SessionScorePopUp, pPopUpPosition, Quaternion.identity);
                _ScorePopUP[i].gameObject.GetComponent<ScorePopUp>()._Score = pValue;
                break;
            }

        }
#endregion
    }



}
