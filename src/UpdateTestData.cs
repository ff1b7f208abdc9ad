/*
 * Copies the MPScoreManagement values into the inspector-assigned Text labels each time the object
 * is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UpdateTestData : MonoBehaviour
{

    public Text _GameStartTime;

    public Text _ActualGameStartTime;

    public Text _StartingLevel;

    public Text _EndLevel;

    public Text _TimeDurationGame;

    public Text _NoOfLives;

    public Text _UID;

    public Text _TurnamentID;

    public Text _TotalCoins;

    public Text _TotalBrickbusted;

    public Text _TotalNoOfPowerUpProduced;

    public Text _TotalNoOfpowerUpUsed;

    public Text _GameEndTime;

    public Text _TotalTimeDurationOfGame;



    void Start()
    {

    }

    /// <summary>
    /// OnEnable runs on every activation, not only the first, so re-showing the panel refreshes the
    /// labels with current values.
    /// </summary>
    void OnEnable()
    {
        _GameStartTime.text = MPScoreManagement._GameStartTime.ToString();

        _ActualGameStartTime.text = MPScoreManagement._ActualGameStartTime.ToString();

        _StartingLevel.text = MPScoreManagement._StartingLevel.ToString();

        _EndLevel.text = MPScoreManagement._EndLevel.ToString();

        _TimeDurationGame.text = MPScoreManagement._TimeDurationForGame.ToString();

        _NoOfLives.text = MPScoreManagement._NoOfLives.ToString();

        // The UID and tournament labels are set to empty instead of being read from
        // MPScoreManagement.
        _UID.text = String.Empty;

        _TurnamentID.text = String.Empty;

        _TotalCoins.text = MPScoreManagement._TotalCoins.ToString();

        _TotalBrickbusted.text = MPScoreManagement._TotalBrickBusted.ToString();

        _TotalNoOfPowerUpProduced.text = MPScoreManagement._TotalNoOfPowerUpProduced.ToString();

        _TotalNoOfpowerUpUsed.text = MPScoreManagement._TotalNoOfPowerUpUsed.ToString();

        _GameEndTime.text = MPScoreManagement._GameEndTime.ToString();

        _TotalTimeDurationOfGame.text = MPScoreManagement._ToTalTimeDurationOfGame.ToString();
        
    }





}
