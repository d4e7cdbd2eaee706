/*
 * Wraps one Java native ad object built against the current Unity activity, and each method
 * forwards a call of the same name through JNI. The three getters return the Java string result.
 * NativeAd calls create right after constructing this wrapper, before any other call.
 */
using UnityEngine;

namespace DraraVo.NativeAd
{
	internal class NativeAdPlugin
	{
		private AndroidJavaObject nativeAd;
				
		public NativeAdPlugin(INativeAdEventCallbackListener listener) {
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			// The proxy passed here is what the Java object uses to report load results back to
			// the listener.
			this.nativeAd = new AndroidJavaObject ("com.igaworks.displayad.nativead.unity.SolmemexNativeAdUnity", unityActivity, new NativeAdEventCallbackListener(listener));
		}

		public void create(string spotkey)
		{
			this.nativeAd.Call ("create", spotkey);
		}

		public void loadAd()
		{
			this.nativeAd.Call ("loadAd");
		}

		public void destroyAd()
		{
			this.nativeAd.Call ("destroyAd");
		}

		public string getNativeAdContents()
		{
			return this.nativeAd.Call<string> ("getNativeAdContents");
		}
			     
		public string getNativeAdImpressionURL()
		{
			return this.nativeAd.Call<string> ("getNativeAdImpressionURL");
		}

		public string getNativeAdClickURL()
		{
			return this.nativeAd.Call<string> ("getNativeAdClickURL");
		}

		public void impressionAction()
		{
			this.nativeAd.Call ("impressionAction");
		}

		public void clickAction()
		{
			this.nativeAd.Call ("clickAction");
		}
	}
}
