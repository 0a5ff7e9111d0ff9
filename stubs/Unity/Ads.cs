// Stands in for Unity Ads (UnityEngine.Advertisements): an ad is always ready and ends with StandInResult.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback { get; set; } }

    public static class Advertisement
    {
        public static ShowResult StandInResult = ShowResult.Finished;
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        public static bool isShowing { get { return false; } }
        public static void Initialize(string appId, bool testMode) { isInitialized = true; }
        public static bool IsReady() { return isInitialized; }
        /// <summary>
        /// Reports StandInResult at once without showing anything, unlike Unity Ads, which plays
        /// the ad first.
        /// </summary>
        public static void Show(string zoneId, ShowOptions options) { if (options != null && options.resultCallback != null) options.resultCallback(StandInResult); }
        internal static void Reset() { isInitialized = false; }
    }
}
