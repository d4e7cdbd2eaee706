/*
 * Receives one-spot callbacks from Java through a proxy of the interface named by the constant.
 * Java reaches the four private methods by name, so their names and parameters must match that
 * interface. Each method logs and then forwards to the listener, which OneSpotAd supplies as
 * itself.
 */
using UnityEngine;

namespace DraraVo.OneSpot
{
	internal class OneSpotAdEventCallbackListener : AndroidJavaProxy
	{
		private IOneSpotEventCallbackListener listener;

		public const string ANDROID_UNITY_COMMON_ONESPOT_CALLBACK_CLASS_NAME = "com.igaworks.displayad.common.unity.DraraVoUnityOneSpotCallbackListener";

		internal OneSpotAdEventCallbackListener (IOneSpotEventCallbackListener listener) : base (OneSpotAdEventCallbackListener.ANDROID_UNITY_COMMON_ONESPOT_CALLBACK_CLASS_NAME)
		{
			this.listener = listener;
		}

		private void AdLoadSuccess()
		{
			Debug.Log ("OneSpotAdEventCallbackListener : AdLoadSuccess");
			// With no listener, the callback is logged and then dropped.
			if (listener != null) {
				listener.AdLoadSuccess ();
			}
		}

		private void AdLoadFailed(int errorCode, string errorMessage)
		{
			Debug.Log ("OneSpotAdEventCallbackListener : AdLoadFailed : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
			if (listener != null) {
				listener.AdLoadFailed (errorCode, errorMessage);
			}
		}

		private void AdClose()
		{
			Debug.Log ("OneSpotAdEventCallbackListener : AdClose");
			if (listener != null) {
				listener.AdClose ();
			}
		}

		private void VideoComplete() {
			Debug.Log ("OneSpotAdEventCallbackListener : VideoComplete");
			if (listener != null) {
				listener.VideoComplete ();
			}
		}
	}
}
