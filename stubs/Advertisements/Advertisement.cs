// Stand-in for Unity Ads (UnityEngine.Advertisements): once initialized, an ad is always ready,
// and showing one reports at once that it was watched to the end (ShowResult.Finished).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        // Before Initialize nothing can be shown: the result is Failed.
        public static void Show(ShowOptions options)
        {
            var result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
