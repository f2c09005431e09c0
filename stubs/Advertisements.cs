// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad service is here. Once initialized an ad is ready,
// and showing one prints it and hands the callback Finished; before, Failed.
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
        internal static bool initialized;

        public static bool isSupported => true;
        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine(initialized ? $"(ad shown: {placementId})" : $"(ad {placementId} failed: not initialized)");
            options.resultCallback?.Invoke(initialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
