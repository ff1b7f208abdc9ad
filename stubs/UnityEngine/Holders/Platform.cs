// Engine stand-in: platform services as plain holders: Social (no one signs in), Handheld (vibrations counted),
// AndroidJavaObject/AndroidJavaClass (calls recorded, default values returned), Profiler, Playables, SystemInfo.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online = 0, OnlineAndAway = 1, OnlineAndBusy = 2, Offline = 3, Playing = 4 }
    public enum UserScope { Global = 0, FriendsOnly = 1 }
    public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }

    public struct Range
    {
        public int from, count;
        public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
        Texture2D image { get; }
    }
    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        void LoadFriends(Action<bool> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
        bool underage { get; }
    }
    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
        void ReportScore(Action<bool> callback);
        string userID { get; }
        int rank { get; }
        string formattedValue { get; }
        DateTime date { get; }
    }
    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
        bool hidden { get; }
        DateTime lastReportedDate { get; }
        void ReportProgress(Action<bool> callback);
    }
    public interface IAchievementDescription
    {
        string id { get; set; }
        string title { get; }
        Texture2D image { get; }
        string achievedDescription { get; }
        string unachievedDescription { get; }
        bool hidden { get; }
        int points { get; }
    }
    public interface ILeaderboard
    {
        void SetUserFilter(string[] userIDs);
        void LoadScores(Action<bool> callback);
        bool loading { get; }
        string id { get; set; }
        UserScope userScope { get; set; }
        Range range { get; set; }
        TimeScope timeScope { get; set; }
        IScore localUserScore { get; }
        uint maxRange { get; }
        IScore[] scores { get; }
        string title { get; }
    }
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        IAchievement CreateAchievement();
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
        ILeaderboard CreateLeaderboard();
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
        void Authenticate(ILocalUser user, Action<bool> callback);
        void Authenticate(ILocalUser user, Action<bool, string> callback);
        void LoadFriends(ILocalUser user, Action<bool> callback);
        void LoadScores(ILeaderboard board, Action<bool> callback);
        bool GetLoading(ILeaderboard board);
    }

    // A platform with no service behind it: sign-in fails, reports fail, lists come back empty; each call is recorded.
    public class Local : ISocialPlatform
    {
        internal readonly List<string> calls = new List<string>();
        readonly LocalUser user = new LocalUser();
        public ILocalUser localUser => user;
        void Record(string call) => calls.Add(call);

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { Record("LoadUsers"); callback?.Invoke(new IUserProfile[0]); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { Record("ReportProgress " + achievementID + " " + progress); callback?.Invoke(false); }
        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { Record("LoadAchievementDescriptions"); callback?.Invoke(new IAchievementDescription[0]); }
        public void LoadAchievements(Action<IAchievement[]> callback) { Record("LoadAchievements"); callback?.Invoke(new IAchievement[0]); }
        public IAchievement CreateAchievement() => new Achievement();
        public void ReportScore(long score, string board, Action<bool> callback) { Record("ReportScore " + board + " " + score); callback?.Invoke(false); }
        public void LoadScores(string leaderboardID, Action<IScore[]> callback) { Record("LoadScores " + leaderboardID); callback?.Invoke(new IScore[0]); }
        public ILeaderboard CreateLeaderboard() => new Leaderboard();
        public void ShowAchievementsUI() => Record("ShowAchievementsUI");
        public void ShowLeaderboardUI() => Record("ShowLeaderboardUI");
        public void Authenticate(ILocalUser user, Action<bool> callback) { Record("Authenticate"); callback?.Invoke(false); }
        public void Authenticate(ILocalUser user, Action<bool, string> callback) { Record("Authenticate"); callback?.Invoke(false, "Not signed in: no platform service."); }
        public void LoadFriends(ILocalUser user, Action<bool> callback) { Record("LoadFriends"); callback?.Invoke(false); }
        public void LoadScores(ILeaderboard board, Action<bool> callback) { Record("LoadScores " + board?.id); callback?.Invoke(false); }
        public bool GetLoading(ILeaderboard board) => false;
    }

    public class UserProfile : IUserProfile
    {
        public string userName { get; internal set; } = "Lerpz";
        public string id { get; internal set; } = "0";
        public bool isFriend => false;
        public UserState state => UserState.Offline;
        public Texture2D image => null;
    }
    public class LocalUser : UserProfile, ILocalUser
    {
        public void Authenticate(Action<bool> callback) => Social.Active.Authenticate(this, callback);
        public void Authenticate(Action<bool, string> callback) => Social.Active.Authenticate(this, callback);
        public void LoadFriends(Action<bool> callback) => Social.Active.LoadFriends(this, callback);
        public IUserProfile[] friends => new IUserProfile[0];
        public bool authenticated => false;
        public bool underage => false;
    }
    public class Achievement : IAchievement
    {
        public string id { get; set; } = "";
        public double percentCompleted { get; set; }
        public bool completed => percentCompleted >= 100.0;
        public bool hidden => false;
        public DateTime lastReportedDate => DateTime.MinValue;
        public void ReportProgress(Action<bool> callback) => Social.ReportProgress(id, percentCompleted, callback);
    }
    public class Leaderboard : ILeaderboard
    {
        public void SetUserFilter(string[] userIDs) { }
        public void LoadScores(Action<bool> callback) => Social.Active.LoadScores(this, callback);
        public bool loading => false;
        public string id { get; set; } = "";
        public UserScope userScope { get; set; }
        public Range range { get; set; } = new Range(1, 10);
        public TimeScope timeScope { get; set; } = TimeScope.AllTime;
        public IScore localUserScore => null;
        public uint maxRange => 0;
        public IScore[] scores => new IScore[0];
        public string title => "";
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform : Local
    {
        public static void ShowDefaultAchievementCompletionBanner(bool value) { }
        public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) => (Social.Active as Local)?.calls.Add("ShowLeaderboardUI " + leaderboardID);
        public static void ResetAllAchievements(Action<bool> callback) => callback?.Invoke(false);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;
        public static ISocialPlatform Active { get => active ??= new Local(); set => active = value; }
        public static ILocalUser localUser => Active.localUser;
        // What was asked of the platform, in order (for tests).
        public static IReadOnlyList<string> Calls => (Active as Local)?.calls ?? (IReadOnlyList<string>)new string[0];
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) => Active.LoadUsers(userIDs, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) => Active.LoadAchievementDescriptions(callback);
        public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void LoadScores(string leaderboardID, Action<IScore[]> callback) => Active.LoadScores(leaderboardID, callback);
        public static ILeaderboard CreateLeaderboard() => Active.CreateLeaderboard();
        public static IAchievement CreateAchievement() => Active.CreateAchievement();
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
        internal static void Reset() => active = null;
    }

    public static class Handheld
    {
        internal static int vibrations;
        // How many times Vibrate was called (for tests).
        public static int Vibrations => vibrations;
        public static void Vibrate() => vibrations++;
        public static bool use32BitDisplayBuffer { get; set; } = true;
        public static void SetActivityIndicatorStyle(int style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }

    // Java objects on a machine with no Java: each call is recorded and gives the default value of its type.
    public class AndroidJavaObject : IDisposable
    {
        internal static readonly List<string> calls = new List<string>();
        // Every call made on a Java object or class, as "Class.method" (for tests).
        public static IReadOnlyList<string> Calls => calls;
        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; calls.Add("new " + className); }
        void Record(string member) => calls.Add(className + "." + member);

        public void Call(string methodName, params object[] args) => Record(methodName);
        public T Call<T>(string methodName, params object[] args) { Record(methodName); return default; }
        public void CallStatic(string methodName, params object[] args) => Record(methodName);
        public T CallStatic<T>(string methodName, params object[] args) { Record(methodName); return default; }
        public T Get<T>(string fieldName) { Record(fieldName); return default; }
        public void Set<T>(string fieldName, T val) => Record(fieldName);
        public T GetStatic<T>(string fieldName) { Record(fieldName); return default; }
        public void SetStatic<T>(string fieldName, T val) => Record(fieldName);
        public IntPtr GetRawObject() => IntPtr.Zero;
        public IntPtr GetRawClass() => IntPtr.Zero;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "00000000000000000000000000000000";
        public static string deviceModel => "Stand-in Device";
        public static string deviceName => "stand-in";
        public static DeviceType deviceType => DeviceType.Handheld;
        public static string operatingSystem => "Android OS (stand-in)";
        public static int systemMemorySize => 4096;
        public static int graphicsMemorySize => 1024;
        public static int processorCount => 4;
        public static bool supportsVibration => true;
        public static bool supportsAccelerometer => true;
        public static bool supportsGyroscope => false;
        public static string unsupportedIdentifier => "n/a";
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static bool enabled { get; set; }
        public static void BeginSample(string name) { }
        public static void BeginSample(string name, Object targetObject) { }
        public static void EndSample() { }
        public static long GetTotalAllocatedMemoryLong() => GC.GetTotalMemory(false);
        public static long GetTotalReservedMemoryLong() => GC.GetTotalMemory(false);
        public static long GetMonoUsedSizeLong() => GC.GetTotalMemory(false);
        public static long GetMonoHeapSizeLong() => GC.GetTotalMemory(false);
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused = 0, Playing = 1 }
    public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }

    public class PlayableAsset : ScriptableObject { public virtual double duration => 1.0; }

    // A timeline director, plain: it plays for its asset's duration in scaled time.
    public class PlayableDirector : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;
        public PlayableAsset playableAsset { get; set; }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public bool playOnAwake { get; set; } = true;
        public double duration => playableAsset != null ? playableAsset.duration : 0.0;
        public double initialTime { get; set; }
        public double time { get => playing ? initialTime + Time.time - startedAt : initialTime; set { initialTime = value; startedAt = Time.time; } }
        public PlayState state => playing && (extrapolationMode != DirectorWrapMode.None || time < duration) ? PlayState.Playing : PlayState.Paused;
        public event Action<PlayableDirector> played, paused, stopped;
        public void Play() { playing = true; startedAt = Time.time; played?.Invoke(this); }
        public void Play(PlayableAsset asset) { playableAsset = asset; Play(); }
        public void Pause() { initialTime = time; playing = false; paused?.Invoke(this); }
        public void Resume() { if (!playing) Play(); }
        public void Stop() { playing = false; initialTime = 0; stopped?.Invoke(this); }
        public void Evaluate() { }
        void OnEnable() { if (playOnAwake && playableAsset != null) Play(); }
    }
}
