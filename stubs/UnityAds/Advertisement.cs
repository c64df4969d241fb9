// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad server is reached. Ready
// once initialised (unless the host switches Ready off); a shown ad reports Finished.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>The host's switch, and the placements shown, for the host to read.</summary>
        public static bool Ready = true;
        public static readonly List<string> Shown = new List<string>();
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }
        public static void Initialize(string gameId) => isInitialized = true;
        public static bool IsReady(string placementId) => isInitialized && Ready;
        public static void Show(string placementId) => Show(placementId, null);
        public static void Show(string placementId, ShowOptions options)
        {
            Shown.Add(placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
        /// <summary>Host's part: back to the uninitialised service.</summary>
        public static void ResetService() { isInitialized = false; Ready = true; Shown.Clear(); }
    }
}
