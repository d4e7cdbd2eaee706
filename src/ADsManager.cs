/*
 * Shows rewarded video ads from Unity Ads or AdColony and asks the server for the reward when a
 * view completes. InitializeAds must run first: it starts Unity Ads with a result callback, wires
 * the AdColony event handlers, configures the zone and requests the first interstitial. The field
 * ad holds the cached AdColony ad; it is set when a request is filled, cleared on close or expiry,
 * and then requested again. ViewADs records the reward index and type, then picks whichever
 * network is ready. A finished view of either kind ends in AddADsReward, which picks the server
 * call from the stored type.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class ADsManager : SCSingleton<ADsManager>
{
	/// <summary>
	/// Built once in InitializeAds and reused by every Unity show, so its result callback always
	/// routes to OnUnityAdsShowResultCallBack; it is null before InitializeAds.
	/// </summary>
	private ShowOptions m_xShowOption;
	/// <summary>
	/// Set by ViewADs and read only when the ad ends, so a second ViewADs before the first ad's
	/// callback replaces the index the reward is paid for.
	/// </summary>
	private int m_nRewardIndex;
	/// <summary>
	/// 1 for WIN and 0 for LOSE, DRAW or NONE; it is only sent with ADD_GAME_REWARD requests.
	/// </summary>
	private int m_nWinflag;
	
	public void SetWinflag(SCGAMEDEFINE.GameResult eWinflag)
	{
		if (eWinflag == SCGAMEDEFINE.GameResult.WIN)
		{
			m_nWinflag = 1;
		}
		else
		{
			m_nWinflag = 0;
		}
	}

	public void InitializeAds()
	{
		Advertisement.Initialize(SCDEFINE.AD_UNITYADS_KEY);
		
		m_xShowOption = new ShowOptions();
		m_xShowOption.resultCallback = OnUnityAdsShowResultCallBack;

		// Must come before Configure and RequestAd below, which both read zoneId.
		appId = android_appId;
		zoneId = android_zoneId;

		// Configure AdColony at startup. It is recommended in most cases to configure only
		// at initialization time.
		AdColony.Ads.OnConfigurationCompleted += (System.Collections.Generic.List<AdColony.Zone> zones_) =>
		{
			Debug.Log("AdColony.Ads.OnConfigurationCompleted called.");
			if (null == zones_ || zones_.Count <= 0)
			{
				Debug.Log("Configure Failed.");
			}
			else 
			{
				Debug.Log("Configure Succeeded.");
			}
		};
		
		// Set up interstitial ad-specific handlers.
		AdColony.Ads.OnRequestInterstitial += (AdColony.InterstitialAd ad_) =>
		{
			Debug.Log("AdColony.Ads.OnRequestInterstitial called.");
			// Caching the filled ad is what makes IsViewADsPossible and ShowAd see an AdColony ad
			// as ready.
			ad = ad_;
		};
		AdColony.Ads.OnOpened += (AdColony.InterstitialAd ad_) =>
		{
			Debug.Log("AdColony.Ads.OnOpened called.");
		};
		AdColony.Ads.OnClosed += (AdColony.InterstitialAd ad_) =>
		{
			Debug.Log("AdColony.Ads.OnClosed called, expired: " + ad_.Expired);
			// An ad closed after expiring is neither rewarded nor re-requested here; only the
			// OnExpiring handler clears and re-requests.
			if (ad_.Expired == false)
			{
				AddADsReward();
				// Ad not expired when user closed, need to request a new one.
				ad = null;
				RequestAd();
			}
		};
		// If onExpiring handler set, call RequestInterstitialAd() again in the handler
		// to cache the next ad.
		AdColony.Ads.OnExpiring += (AdColony.InterstitialAd ad_) =>
		{
			Debug.Log("AdColony.Ads.OnExpiring called.");
			ad = null;
			RequestAd();
		};
		// Only logs; the AdColony reward is paid from OnClosed through AddADsReward, not from this
		// event.
		AdColony.Ads.OnRewardGranted += (string zoedId, bool success, string name, int amount) =>
		{
			Debug.Log(string.Format("AdColony.Ads.OnRewardGranted called, zoneId:{0}, success:{1}, name:{2}, amount:{3}",
				zoneId, success, name, amount));
			if (success)
			{
				Debug.Log("AdColony.Ads.OnRewardGranted Sueecss.");
			}
		};
		
		// This is required to show Ad.
		AdColony.AppOptions appOptions = new AdColony.AppOptions();
		appOptions.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;
		AdColony.Ads.Configure(appId, appOptions, new string[] { zoneId });
		
		// The first ad is requested right after Configure so one can be cached before the first
		// ViewADs.
		RequestAd();
	}
	
	// Request a new ad.
	public void RequestAd()
	{
		AdColony.AdOptions ao = new AdColony.AdOptions();
		// Both popups are turned off so the ad plays straight away when shown.
		ao.ShowPrePopup = false;
		ao.ShowPostPopup = false;
		AdColony.Ads.RequestInterstitialAd(zoneId, ao);
	}

	/// <summary>
	/// True when either network has an ad ready, matching the cases in which ViewADs shows
	/// something.
	/// </summary>
	public bool IsViewADsPossible()
	{
		if (null != ad)
		{
			return true;
		}

		if (Advertisement.IsReady())
		{
			return true;
		}

		return false;
	}

	public bool ViewUnityAD()
	{
		if (Advertisement.IsReady())
		{
			// Returning true means only that the show started; the reward comes later through the
			// result callback.
			Advertisement.Show(m_xShowOption);
			return true;
		}
		return false;
	}
	
	public void ShowAd()
	{
		// Show will fire the OnOpened event, and OnClosed when the user has exited.
		if (ad != null)
		{
			AdColony.Ads.ShowAd(ad);
		}
	}

	public void ViewADs(int nRewardIndex, ADViewType eAdType)
	{
		// Stored before showing because both networks' end callbacks read these fields through
		// AddADsReward.
		m_eAdType = eAdType;
		m_nRewardIndex = nRewardIndex;

		if (null != ad && Advertisement.IsReady())
		{
			// Random.Range with ints excludes 100, so 50 of the 100 values are even and each
			// network is chosen half the time.
			if (Random.Range(0, 100) % 2 == 0)
				ShowAd();
			else
				ViewUnityAD();
		}
		else if (null != ad)
		{
			ShowAd();
		}
		else if (Advertisement.IsReady())
		{
			// When neither network is ready nothing is shown and no reward follows.
			ViewUnityAD();
		}
	}

	public void AddADsReward()
	{
		Debug.Log(string.Format("AddADsReward"));

		// Any other ADViewType sends no request.
		if (m_eAdType == ADViewType.FREE_COIN)
		{
			SCSingleton<WebNetworkSendManager>.instance.SCGetFreecoin(m_nRewardIndex);
		}
		else if (m_eAdType == ADViewType.ADD_GAME_REWARD)
		{
            SCSingleton<WebNetworkSendManager>.instance.SCADReward(m_nRewardIndex, m_nWinflag);
        }
	}
	
	private void OnUnityAdsShowResultCallBack(ShowResult result)
	{
		Debug.Log(string.Format("----- OnUnityAdsShowResultCallBack {0}", result));
		// Skipped and Failed results pay nothing.
		if (result == ShowResult.Finished)
		{
			AddADsReward();
		}
	}
	
	#region AdColony Ads for Freecoin

	const string android_appId = "YOUR_ADCOLONY_APP_ID";
	const string android_zoneId = "YOUR_ADCOLONY_ZONE_ID";

	string appId = string.Empty;
	string zoneId = string.Empty;
	
	/// <summary>
	/// Null means no AdColony ad is cached.
	/// </summary>
	AdColony.InterstitialAd ad;

	private ADViewType m_eAdType;
	#endregion
	
	#region GUI
	void OnGUI()
	{
	}
	#endregion
}
