/*
 * Counts down a bonus wait of _WaitForSeconds and keeps the remaining seconds in "TimeRemaining"
 * and a tick stamp in "TimeBefore", so time spent outside the app also counts. Init, run at Start
 * and on resume, subtracts the seconds elapsed since the stamp, and a first run without a stamp
 * delivers at once. Update lowers the time each frame, reports every whole-second drop through
 * _TimerUpdateCallBack, and calls DeliverGift at zero, which stops the timer and fires
 * _WaitCompleteCallBack. ReStartTimer begins a new full wait, and pause, quit and destroy save the
 * time and stamp.
 */
using UnityEngine;

public class WaitForBonus : MonoBehaviour
{
    public delegate void TimerUpdate(int pSeconds);
    public delegate void WaitComplete();
    public delegate void BonusDelivered();

    public TimerUpdate _TimerUpdateCallBack;
    public WaitComplete _WaitCompleteCallBack;
    public BonusDelivered _BonusDelivered;

    public int _WaitForSeconds = 3600;
    private bool _TimerActive;
    /// <summary>
    /// These starting values are replaced by Init. The 10000 in _PreviousRemainingTime guarantees
    /// that the first Update tick after a restored time below 10000 is reported.
    /// </summary>
    private float _RemainingTime = 10000f;
    private int _PreviousRemainingTime = 10000;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    /// <summary>
    /// Truncates toward zero, so 59.9 seconds reads as 59.
    /// </summary>
    public int TimeRemaining()
    {
        return (int)_RemainingTime;
    }
    private void Init()
    {

        //To Start with New Version
        if (PlayerPrefs.HasKey("TimeBefore"))
        {
            //Calculate Time in Seconds since last active
            string lTimeToLoad = PlayerPrefs.GetString("TimeBefore");
            // long.Parse throws FormatException if the stored stamp is not a whole number.
            long lTimeBeforeInTicks = long.Parse(lTimeToLoad);
            long lCurrentTimeInTicks = System.DateTime.Now.Ticks;
            long lTimeDifference = (lCurrentTimeInTicks - lTimeBeforeInTicks);
            // DateTime ticks are 100 ns each (10,000,000 per second). For example, 90 minutes away
            // gives 5400. A clock moved backwards gives a negative value, which raises the
            // remaining time until it is clamped below.
            long lInSeconds = (int)(lTimeDifference / System.TimeSpan.TicksPerSecond);

            //SaveBeforeInTicks
            PlayerPrefs.SetString("TimeBefore", "" + lCurrentTimeInTicks);
            SetTimeDifferenceSinceLastVisit(lInSeconds);
        }
        else//First Time after 1.7
        {
            long lCurrentTimeInTicks = System.DateTime.Now.Ticks;
            PlayerPrefs.SetString("TimeBefore", "" + lCurrentTimeInTicks);
            PlayerPrefs.SetInt("TimeRemaining", 0);

            DeliverGift();
        }


    }

    private void SetTimeDifferenceSinceLastVisit(long tDiff)
    {
        //3 days==259200
        long lMaxSeconds = 3 * 24 * 60 * 60;
        // A long absence starts a full new wait rather than delivering the bonus.
        if (tDiff >= lMaxSeconds)
        {
            ResetTimer();
        }
        else
        {
            // For example, a saved 1800 with 600 s away gives 1200, while 2000 s away gives -200,
            // clamped to 0.
            _RemainingTime = PlayerPrefs.GetInt("TimeRemaining");
            _RemainingTime -= tDiff;
            if (_RemainingTime < 0)
            {
                _RemainingTime = 0;
            }
            else if (_RemainingTime >= _WaitForSeconds)
            {
                _RemainingTime = _WaitForSeconds;
            }
            PlayerPrefs.SetInt("TimeRemaining", (int)_RemainingTime);
            // The timer is switched on even at 0, so the next Update sees no time left and calls
            // DeliverGift.
            _TimerActive = true;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (_TimerActive)
        {
            if (_RemainingTime > 0.0f)
            {
                _RemainingTime -= Time.deltaTime;
                int lTime = (int)_RemainingTime;
                // Fires once per whole second: going from 1200.0 to 1199.98 truncates to 1199,
                // which is 1 below the last reported value.
                if ((_PreviousRemainingTime - lTime) >= 1)
                {
                    _PreviousRemainingTime = lTime;
                    PlayerPrefs.SetInt("TimeRemaining", lTime);
                    if (_TimerUpdateCallBack != null) _TimerUpdateCallBack(lTime);
                }
            }
            else
            {
                DeliverGift();
            }


        }
    }





    private void ResetTimer()
    {
        // Sets _PreviousRemainingTime to the same value, so the first report comes only when the
        // integer actually drops.
        _RemainingTime = _WaitForSeconds;
        _PreviousRemainingTime = (int)_RemainingTime;
        _TimerActive = true;
        PlayerPrefs.SetInt("TimeRemaining", (int)_RemainingTime);
    }

    public void ReStartTimer()
    {

        //SaveBeforeInTicks
        long lCurrentTimeInTicks = System.DateTime.Now.Ticks;
        // The fresh stamp means the next Init measures elapsed time from this restart.
        PlayerPrefs.SetString("TimeBefore", "" + lCurrentTimeInTicks);
        ResetTimer();
    }
    public void DeliverGift()
    {
        _RemainingTime = 0;
        _PreviousRemainingTime = (int)_RemainingTime;
        _TimerActive = false;
        // Persists 0 with a new stamp, so a later Init subtracts from 0, keeps 0 and delivers
        // again on the next frame.
        PlayerPrefs.SetInt("TimeRemaining", _PreviousRemainingTime);
        long lCurrentTimeInTicks = System.DateTime.Now.Ticks;
        PlayerPrefs.SetString("TimeBefore", "" + lCurrentTimeInTicks);
        if (_WaitCompleteCallBack != null) _WaitCompleteCallBack();

    }
    /// <summary>
    /// True while the countdown is active, including the frame at zero before Update delivers. It
    /// is false after delivery.
    /// </summary>
    public bool isReadytoGiveGift()
    {
        return _TimerActive;
    }

    void OnDestroy()
    {
        //SaveTime
        int lTime = (int)_RemainingTime;
        PlayerPrefs.SetInt("TimeRemaining", lTime);
        long lCurrentTimeInTicks = System.DateTime.Now.Ticks;
        PlayerPrefs.SetString("TimeBefore", "" + lCurrentTimeInTicks);
    }

    void OnApplicationQuit()
    {
        //SaveTime
        int lTime = (int)_RemainingTime;
        PlayerPrefs.SetInt("TimeRemaining", lTime);
        long lCurrentTimeInTicks = System.DateTime.Now.Ticks;
        PlayerPrefs.SetString("TimeBefore", "" + lCurrentTimeInTicks);
    }

    void OnApplicationPause(bool pPaused)
    {
        if (pPaused)
        {
            //SaveTime
            int lTime = (int)_RemainingTime;
            PlayerPrefs.SetInt("TimeRemaining", lTime);
            long lCurrentTimeInTicks = System.DateTime.Now.Ticks;
            PlayerPrefs.SetString("TimeBefore", "" + lCurrentTimeInTicks);
        }
        else
        {
            // Resuming re-runs Init, which subtracts the time spent paused using the stamp saved
            // above.
            Init();
        }
    }
}
