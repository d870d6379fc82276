// Stand-in for Unity Ads (UnityEngine.Advertisements): no ads are shown; calls are logged and recorded for tests.
using System;
using System.Collections.Generic;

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
        public Action<ShowResult> resultCallback;
    }

    /// <summary>
    /// No placement is ever ready by itself: a test calls MakeReady(placement, result), then the next
    /// Show of that placement reports that result to its ShowOptions.resultCallback (once).
    /// </summary>
    public static class Advertisement
    {
        /// <summary>The placement used by IsReady() and Show() without a placement id.</summary>
        public const string DefaultPlacement = "video";

        static readonly Dictionary<string, ShowResult> ready = new Dictionary<string, ShowResult>();

        public static bool isSupported { get; set; } = true;
        public static bool isInitialized { get; private set; }
        /// <summary>The placement of every Show call, ready or not.</summary>
        public static readonly List<string> ShowCalls = new List<string>();
        /// <summary>The results reported by Show, in order.</summary>
        public static readonly List<ShowResult> Reported = new List<ShowResult>();

        static Advertisement()
        {
            EngineHost.Resetting += Reset;
        }

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
            Debug.Log("[Unity Ads] Initialize " + gameId + " testMode " + testMode);
        }

        public static bool IsReady()
        {
            return IsReady(null);
        }

        public static bool IsReady(string placementId)
        {
            return ready.ContainsKey(placementId ?? DefaultPlacement);
        }

        public static void Show()
        {
            Show(null, null);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            string placement = placementId ?? DefaultPlacement;
            ShowCalls.Add(placement);
            ShowResult result;
            if (!ready.TryGetValue(placement, out result))
            {
                Debug.Log("[Unity Ads] Show " + placement + ": not ready, nothing shown");
                return;
            }
            ready.Remove(placement);
            Reported.Add(result);
            Debug.Log("[Unity Ads] Show " + placement + ": " + result);
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }

        /// <summary>Test hook: the placement becomes ready and its next Show reports result.</summary>
        public static void MakeReady(string placementId, ShowResult result)
        {
            ready[placementId ?? DefaultPlacement] = result;
        }

        /// <summary>Clears readiness and records (also run by EngineHost.Reset).</summary>
        public static void Reset()
        {
            ready.Clear();
            ShowCalls.Clear();
            Reported.Clear();
            isSupported = true;
            isInitialized = false;
        }
    }
}
