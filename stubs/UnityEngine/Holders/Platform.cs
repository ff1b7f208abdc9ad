// Engine stand-in: platform services as plain holders: Social (no one signs in; its UI calls recorded), Handheld,
// AndroidJavaObject/AndroidJavaClass (default values returned), SystemInfo; and the namespaces src imports but calls nothing in.
using System.Collections.Generic;

// src imports these namespaces and calls nothing in them: each holds one empty type, so that it exists.
namespace UnityEngine.SocialPlatforms { internal class Placeholder { } }
namespace UnityEngine.SocialPlatforms.GameCenter { internal class Placeholder { } }
namespace UnityEngine.Profiling { internal class Placeholder { } }
namespace UnityEngine.Playables { internal class Placeholder { } }

namespace UnityEngine
{
    // No platform service: the two UI calls src makes are recorded, in order.
    public static class Social
    {
        internal static readonly List<string> calls = new List<string>();
        public static void ShowAchievementsUI() => calls.Add("ShowAchievementsUI");
        public static void ShowLeaderboardUI() => calls.Add("ShowLeaderboardUI");
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    // Java objects on a machine with no Java: each call gives the default value of its type.
    public class AndroidJavaObject
    {
        public T Call<T>(string methodName, params object[] args) => default;
        public T GetStatic<T>(string fieldName) => default;
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }

    public static class SystemInfo
    {
        public static int processorCount => 4;
    }
}
