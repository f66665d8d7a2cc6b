// Stand-in for the Firebase SDK: the dependency check answers Available; analytics calls print what they would send.
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public static class FirebaseApp
    {
        // Already complete; a ContinueWith on it still runs on the thread pool.
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        public static void SetAnalyticsCollectionEnabled(bool enabled) => Log("collection enabled " + enabled);
        public static void SetUserProperty(string name, string property) => Log(name + " = " + property);
        public static void SetUserId(string userId) => Log("user id " + userId);
        public static void LogEvent(string name) => Log(name);

        static void Log(string text) => Debug.Log("ANALYTICS: " + text);
    }
}
