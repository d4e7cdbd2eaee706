// Stand-in for the AdColony SDK: a plain stand-in with no ad network. Configure answers with one
// zone per zone id; an interstitial request succeeds at once (OnRequestInterstitial with a new ad);
// ShowAd raises OnOpened, OnRewardGranted and OnClosed in that order, and the shown ad is used up
// (OnExpiring is never raised: nothing here expires by time). Events are raised
// synchronously, inside the call that causes them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdColony
{
    public enum AdOrientationType
    {
        AdColonyOrientationPortrait = 0,
        AdColonyOrientationLandscape = 1,
        AdColonyOrientationAll = 2
    }

    public class AppOptions
    {
        public AdOrientationType AdOrientation = AdOrientationType.AdColonyOrientationAll;
    }

    public class AdOptions
    {
        public bool ShowPrePopup;
        public bool ShowPostPopup;
    }

    public class Zone
    {
        public string Identifier { get; internal set; }
        public bool Enabled { get; internal set; }
    }

    public class InterstitialAd
    {
        public string ZoneId { get; internal set; }
        /// <summary>Set after the ad has been shown and closed: it can't be shown again.</summary>
        public bool Expired { get; internal set; }
    }

    public static class Ads
    {
        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<string> OnRequestInterstitialFailed;
        public static event Action<InterstitialAd> OnOpened;
        public static event Action<InterstitialAd> OnClosed;
#pragma warning disable CS0067 // never raised: nothing here expires by time
        public static event Action<InterstitialAd> OnExpiring;
#pragma warning restore CS0067
        public static event Action<string, bool, string, int> OnRewardGranted;

        private static readonly List<string> s_listZones = new List<string>();

        /// <summary>A new app start (the host boots again in one process): handlers and zones of the last one go.</summary>
        public static void Reset()
        {
            OnConfigurationCompleted = null;
            OnRequestInterstitial = null;
            OnRequestInterstitialFailed = null;
            OnOpened = null;
            OnClosed = null;
            OnExpiring = null;
            OnRewardGranted = null;
            s_listZones.Clear();
        }

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            Debug.Log("AdColony.Ads.Configure " + appId);
            s_listZones.Clear();
            List<Zone> listZone = new List<Zone>();
            foreach (string strZone in zoneIds ?? new string[0])
            {
                s_listZones.Add(strZone);
                listZone.Add(new Zone { Identifier = strZone, Enabled = true });
            }
            if (OnConfigurationCompleted != null) OnConfigurationCompleted(listZone);
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            if (!s_listZones.Contains(zoneId))
            {
                Debug.Log("AdColony.Ads.RequestInterstitialAd failed: zone not configured " + zoneId);
                if (OnRequestInterstitialFailed != null) OnRequestInterstitialFailed(zoneId);
                return;
            }
            InterstitialAd ad = new InterstitialAd { ZoneId = zoneId };
            if (OnRequestInterstitial != null) OnRequestInterstitial(ad);
        }

        /// <summary>The "viewer" watches the whole ad: the reward is granted, then the ad closes.</summary>
        public static void ShowAd(InterstitialAd ad)
        {
            if (ad == null || ad.Expired)
            {
                Debug.Log("AdColony.Ads.ShowAd: no ad to show");
                return;
            }
            Debug.Log("AdColony.Ads.ShowAd " + ad.ZoneId);
            if (OnOpened != null) OnOpened(ad);
            if (OnRewardGranted != null) OnRewardGranted(ad.ZoneId, true, "reward", 1);
            if (OnClosed != null) OnClosed(ad);
            ad.Expired = true;
        }
    }
}
