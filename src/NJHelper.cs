/*
 * Holds shared static state: player stats persisted in PlayerPrefs, per-run spawn and collect
 * counters, and game-state flags read by many scripts. InitValues, called from
 * NJGameManager.Start, sizes the camera and UI, loads the stored values and zeroes the per-run
 * counters and flags. For the music and sfx keys, a stored 0 means on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public static class NJHelper
{
    #region Variables
    /// <summary>
    /// These stats are loaded from PlayerPrefs in InitValues and written back when they change.
    /// </summary>
    public static int hiscore;
    public static int cumulativeScore;
    public static int gamesPlayed;
    public static int previousScore;

    /// <summary>
    /// These per-run counters are zeroed in InitValues and reported in the session result.
    /// </summary>
    public static int shieldSpawned;
    public static int boostSpawned;
    public static int shieldCollected;
    public static int boostCollected;
    public static int endFloor;

    //Shield time
    public const float shieldTime = 10f;

    //Bools
    public static bool isPaused;
    public static bool isGameOver;
    public static bool isBoosting;
    public static bool musicOn;
    public static bool sfxOn;
    public static bool isShieldActive;
    public static bool shieldPaused;

    // Const
    public static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    #endregion

    #region Shared Methods

    #region Init
    public static void InitValues()
    {
        // The orthographic size is the screen height divided by 200, clamped to 9.6–100; a height
        // of 2400 gives 12, and 1920 or less gives 9.6.
        Camera.main.orthographicSize = Mathf.Clamp(Screen.height / 200f, 9.6f, 100);
        CanvasScaler scaler = UnityEngine.Object.FindObjectOfType<CanvasScaler>();
        // The UI is scaled against a 1080-wide reference, so a 720-pixel-wide screen gives about
        // 0.67.
        scaler.scaleFactor = Screen.width / 1080f;

        hiscore = PlayerPrefs.GetInt("Hiscore", 0);
        // A missing key defaults to 0, so music and sfx start on.
        musicOn = PlayerPrefs.GetInt("musicOn", 0) == 0;
        sfxOn = PlayerPrefs.GetInt("sfxOn", 0) == 0;
        gamesPlayed = PlayerPrefs.GetInt("gamesPlayed", 0);
        cumulativeScore = PlayerPrefs.GetInt("cumulativeScore", 0);
        previousScore = PlayerPrefs.GetInt("PreviousScore", 0);

        shieldSpawned = 0;
        shieldCollected = 0;
        boostSpawned = 0;
        boostCollected = 0;
        endFloor = 0;

        isPaused = false;
        isGameOver = false;
        isBoosting = false;
        isShieldActive = false;

        Debug.Log("Best : " + hiscore);
        Debug.Log("Average : " + GetAverageScore());
        Debug.Log("Previous : " + previousScore);

    }

    /// <summary>
    /// This writes every stored value as 0, which also means music and sfx on. It does not call
    /// Save and does not update the static fields.
    /// </summary>
    private static void ResetData()
    {
        PlayerPrefs.SetInt("Hiscore", 0);
        PlayerPrefs.SetInt("musicOn", 0);
        PlayerPrefs.SetInt("sfxOn", 0);
        PlayerPrefs.SetInt("gamesPlayed", 0);
        PlayerPrefs.SetInt("cumulativeScore", 0);
        PlayerPrefs.SetInt("PreviousScore", 0);
    }
    #endregion

    public static void ChangeScene(Scenes scene)
    {
        // All tweens are cancelled first so that none keep running on objects the scene load
        // removes.
        LeanTween.cancelAll();
        SceneManager.LoadScene((int)scene);
    }

    public static void SetPreviousScore(int score)
    {
        PlayerPrefs.SetInt("PreviousScore", score);
        PlayerPrefs.Save();
    }

    #region Gameplay Data

    /// <summary>
    /// A score only beats the high score when it is strictly greater; a tie returns false.
    /// </summary>
    public static bool CheckHiScore(int score)
    {
        if (score > hiscore)
        {
            hiscore = score;
            PlayerPrefs.SetInt("Hiscore", score);
            PlayerPrefs.Save();
            return true;
        }
        return false;
    }

    public static void SetAverageScore(int score)
    {
        gamesPlayed++;
        cumulativeScore += score;
        PlayerPrefs.SetInt("cumulativeScore", cumulativeScore);
        PlayerPrefs.SetInt("gamesPlayed", gamesPlayed);
        PlayerPrefs.Save();
    }

    //Calculate Average
    public static int GetAverageScore()
    {
        // Zero games return 0 to avoid dividing by zero; otherwise integer division truncates, so
        // 25 over 2 games gives 12.
        if (gamesPlayed == 0)
            return 0;
        else
            return cumulativeScore / gamesPlayed;
    }

    #endregion

    #region Sound & Music

    public static void ToggleSFX()
    {
        sfxOn = !sfxOn;
        // The stored value is inverted: 0 is saved when sfx is on.
        PlayerPrefs.SetInt("sfxOn", sfxOn ? 0 : 1);
        PlayerPrefs.Save();
    }

    public static void ToggleMusic()
    {
        musicOn = !musicOn;
        PlayerPrefs.SetInt("musicOn", musicOn ? 0 : 1);
        PlayerPrefs.Save();
    }

    #endregion

    public static long GetEpoch()
    {
        // This is milliseconds elapsed since the Unix epoch in UTC.
        return (long)(System.DateTime.UtcNow - EPOCH).TotalMilliseconds;
    }

    #endregion
}
