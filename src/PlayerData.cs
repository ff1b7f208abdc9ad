/*
 * Stores the runner's player data in PlayerPrefs, each value under "PlayerData." plus its own
 * name. Every static property reads or writes PlayerPrefs directly on each access, with no cached
 * copy. Integer values read as 0 until first set. The music volume reads as 1 until set, and
 * raises OnSoundVolumeChanged each time it is written.
 */
using System;
using UnityEngine;

/// <summary>
/// The runner's saved player data: wallet, owned power-up levels and consumables, run records,
/// settings and tutorial progress, each kept in PlayerPrefs under its own name.
/// </summary>
public static class PlayerData
{
    /// <summary>
    /// Receives the volume just stored by the settingsMusicVolume setter.
    /// </summary>
    public static event Action<float> OnSoundVolumeChanged;

    /// <summary>
    /// The prefix keeps these keys apart from other PlayerPrefs entries, so currency is kept as
    /// "PlayerData.currency". def is returned only when the key was never set.
    /// </summary>
    static int GetInt(string key, int def = 0) { return PlayerPrefs.GetInt("PlayerData." + key, def); }
    static void SetInt(string key, int value) { PlayerPrefs.SetInt("PlayerData." + key, value); }

    /// <summary>
    /// Setters store the value as given, with no range check, so a negative count would be saved as
    /// it is.
    /// </summary>
    public static int currency { get { return GetInt("currency"); } set { SetInt("currency", value); } }
    public static int gems { get { return GetInt("gems"); } set { SetInt("gems", value); } }
    public static int utilsResurrect { get { return GetInt("utilsResurrect"); } set { SetInt("utilsResurrect", value); } }
    public static int powerupMagnet { get { return GetInt("powerupMagnet"); } set { SetInt("powerupMagnet", value); } }
    public static int powerupMegaCoin { get { return GetInt("powerupMegaCoin"); } set { SetInt("powerupMegaCoin", value); } }
    public static int powerupBoost { get { return GetInt("powerupBoost"); } set { SetInt("powerupBoost", value); } }
    public static int powerupCoinValues { get { return GetInt("powerupCoinValues"); } set { SetInt("powerupCoinValues", value); } }
    public static int powerupInvisibility { get { return GetInt("powerupInvisibility"); } set { SetInt("powerupInvisibility", value); } }
    public static int totalGames { get { return GetInt("totalGames"); } set { SetInt("totalGames", value); } }
    public static int totalCoins { get { return GetInt("totalCoins"); } set { SetInt("totalCoins", value); } }
    public static int mostCoins { get { return GetInt("mostCoins"); } set { SetInt("mostCoins", value); } }
    public static int highestScore { get { return GetInt("highestScore"); } set { SetInt("highestScore", value); } }
    public static int longestRun { get { return GetInt("longestRun"); } set { SetInt("longestRun", value); } }
    public static int totalDistance { get { return GetInt("totalDistance"); } set { SetInt("totalDistance", value); } }
    public static int lastRun { get { return GetInt("lastRun"); } set { SetInt("lastRun", value); } }
    public static int currentRoadTutorialProgress { get { return GetInt("currentRoadTutorialProgress"); } set { SetInt("currentRoadTutorialProgress", value); } }

    public static float settingsMusicVolume
    {
        // An unsaved volume reads as 1, unlike the integer values, which default to 0.
        get { return PlayerPrefs.GetFloat("PlayerData.settingsMusicVolume", 1f); }
        set
        {
            PlayerPrefs.SetFloat("PlayerData.settingsMusicVolume", value);
            // The value is stored before the event is raised, so a handler that reads
            // settingsMusicVolume sees the new value. The null check skips raising when there are
            // no subscribers.
            if (OnSoundVolumeChanged != null)
                OnSoundVolumeChanged(value);
        }
    }

    /// <summary>
    /// How many runs were made with the named character.
    /// </summary>
    public static int GetNumCharacterUsed(string playerCharacter)
    {
        // The key is built from the character name, so "hero" reads
        // "PlayerData.characterUsed.hero". A name that was never recorded returns 0.
        return GetInt("characterUsed." + playerCharacter);
    }
}
