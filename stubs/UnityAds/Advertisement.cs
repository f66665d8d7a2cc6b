// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialized; a show prints and reports it finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId) => initialized = true;

        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("AD: unity " + placementId + " shown");
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
