/*
 * Bridges Java-side native ad callbacks into C#. The proxy implements the Java callback interface
 * named by the constant, and Java calls reach the private methods below by name. Each method logs,
 * then forwards its arguments unchanged to the listener given at construction, which the NativeAd
 * class implements explicitly. Method names and parameter lists must therefore stay matched to the
 * Java interface.
 */
using UnityEngine;

namespace DraraVo.NativeAd
{
	internal class NativeAdEventCallbackListener : AndroidJavaProxy
	{
		private INativeAdEventCallbackListener listener;
		public const string ANDROID_NATIVEAD_CALLBACK_CLASS_NAME = "com.igaworks.displayad.nativead.unity.SolmemexNativeAdUnityCallbackListener";

		internal NativeAdEventCallbackListener (INativeAdEventCallbackListener listener) : base (NativeAdEventCallbackListener.ANDROID_NATIVEAD_CALLBACK_CLASS_NAME)
		{
			this.listener = listener;
		}

		private void AdLoadSuccess(string title, string iconImgURL, int iconHeight, int iconWidth, 
			string summary_description, string detail_description, string screenshotsImgURL,
			int screenShotsHeight, int screenShotsWidth, string rating, string action)
		{
			Debug.Log ("NativeAdEventCallbackListener : AdLoadSuccess");
			// With no listener, the load result is only logged and then dropped.
			if (listener != null) {
				listener.AdLoadSuccess (title, iconImgURL, iconHeight, iconWidth, 
					summary_description, detail_description, screenshotsImgURL, 
					screenShotsHeight, screenShotsWidth, rating, action);
			}
		}

		private void AdLoadFailed(int errorCode, string errorMessage)
		{
			Debug.Log ("NativeAdEventCallbackListener : AdLoadFailed : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
			if (listener != null) {
				listener.AdLoadFailed (errorCode, errorMessage);
			}
		}
	}
}
