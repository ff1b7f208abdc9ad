/*
 * Holds one session's configuration handed to the game: game and tournament identity, timing,
 * player and device checks, sponsorship and entry fee. It is a plain [Serializable] class of
 * public fields. ToString joins the fields into one "Name: value" line for logging.
 */
using UnityEngine;

/// <summary>
/// Provides game configuration information from React app.
/// </summary>
[System.Serializable]
public class DALVORIXGameConfig
{
    /// <summary>
    /// DALVORIXCanvasController uses GameId to find the Assets/Resources/{GameId}/ preview assets
    /// and GameName for the tutorial title.
    /// </summary>
    public int GameId;
    public string GameName;
    // Unix time
    public long TournamentEndTime;
    // Unix time
    public long StartTime;
    public string SessionId;
    public int TournamentId;
    public string TournamentName;
    // Game Configuration Name
    public string GameConfigName;
    // Maximum acceptable pause in seconds
    public int MaxPauseDuration;
    // Player's mobile number
    public string MobileNumber;
    // React Native version
    public string ReactVersion;
    // sequence at every interval in ms
    public long SequenceInterval;
    // to disable log
    public bool IsLogEnabled;
    // isRooted
    public bool IsRooted;
    // IsModAppFound
    public bool IsModAppFound;
    // IsSponsored
    public bool IsSponsored;
    // SponsorId
    public int SponsorId;
    // EntryFee
    public int EntryFee;
    // EntryCurrency
    public string EntryCurrency;

    /// <summary>
    /// Prints the fields in declaration order, without MaxPauseDuration. Placeholders {0} to {17}
    /// must stay aligned with the 18 arguments when a field is added.
    /// </summary>
    public override string ToString()
    {
        return string.Format("GameId: {0}, " +
                            "GameName: {1}, " +
                            "TournamentEndTime: {2}, " +
                            "StartTime: {3}, " +
                            "SessionId: {4}, " +
                            "TournamentId: {5}, " +
                            "TournamentName: {6}, " +
                            "GameConfigName: {7}, " +
                            "MobileNumber: {8}, " +
                            "ReactVersion: {9}, " +
                            "SequenceInterval: {10}, " +
                            "IsLogEnabled: {11}, " +
                            "IsRooted: {12}, " +
                            "IsModAppFound: {13}, " +
                            "IsSponsored: {14}, " +
                            "SponsorId: {15}, " +
                            "EntryFee: {16}, " +
                            "EntryCurrency: {17}",
                            GameId,
                            GameName,
                            TournamentEndTime,
                            StartTime,
                            SessionId,
                            TournamentId,
                            TournamentName,
                            GameConfigName,
                            MobileNumber,
                            ReactVersion,
                            SequenceInterval,
                            IsLogEnabled,
                            IsRooted,
                            IsModAppFound,
                            IsSponsored,
                            SponsorId,
                            EntryFee,
                            EntryCurrency);
    }
}
