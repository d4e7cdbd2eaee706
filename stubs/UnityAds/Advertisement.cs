// Stand-in for UnityEngine.Advertisements (the video ads service): a plain stand-in with no ad
// network. After Initialize an ad is always ready; Show "plays" it at once and calls the result
// callback with ShowResult.Finished, synchronously.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            Debug.Log("Advertisement.Initialize " + gameId);
            isInitialized = true;
        }

        public static bool IsReady() { return isInitialized; }

        public static void Show(ShowOptions showOptions) { Show(null, showOptions); }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("Advertisement.Show " + (placementId ?? "default") + " -> " + result);
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
        }
    }
}
