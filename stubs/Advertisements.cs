// Stand-in for Unity Ads (UnityEngine.Advertisements): every placement is ready and an ad ends with
// `result`, Finished unless a test sets another.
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
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId = null) => true;

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            Console.WriteLine("ad " + (placementId ?? "default"));
            options?.resultCallback?.Invoke(result);
        }
    }
}
