/*
 * Creates the Java one-spot object from the current Unity activity and a callback proxy, then
 * forwards show requests to it. The spot key is given on each show call, not at creation.
 */
using UnityEngine;

namespace DraraVo.OneSpot
{
	internal class OneSpotAdPlugin
	{
		private AndroidJavaObject oneSpotAd;
		
		public OneSpotAdPlugin(IOneSpotEventCallbackListener listener) {
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			this.oneSpotAd = new AndroidJavaObject ("com.igaworks.displayad.common.unity.DraraVoUnityOneSpot", unityActivity, new OneSpotAdEventCallbackListener(listener));
		}

		public void showOneSpotAd(string spotKey)
		{
			this.oneSpotAd.Call ("showOneSpotAd", spotKey);
		}
	}
}
