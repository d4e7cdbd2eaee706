/*
 * Turns Java popup callbacks into C# calls. The proxy implements the Java interface named by the
 * constant, and Java reaches the three private methods by name. Each method logs and forwards to
 * the listener, and with a null listener the call is only logged.
 */
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.PopupAd
{
	internal class PopupAdEventCallbackListener : AndroidJavaProxy
	{
		private IEventCallbackListener listener;

		/// <summary>
		/// The proxy implements the Java interface with exactly this name.
		/// </summary>
		public const string ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME = "com.igaworks.displayad.common.unity.DraraVoUnityCallbackListener";

		internal PopupAdEventCallbackListener (IEventCallbackListener listener) : base (PopupAdEventCallbackListener.ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME)
		{
			this.listener = listener;
		}

		private void AdLoadSuccess()
		{
			Debug.Log ("PopupAdEventCallbackListener : AdLoadSuccess");
			if (listener != null) {
				listener.AdLoadSuccess ();
			}
		}

		private void AdLoadFailed(int errorCode, string errorMessage)
		{
			Debug.Log ("PopupAdEventCallbackListener : AdLoadFailed : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
			if (listener != null) {
				listener.AdLoadFailed (errorCode, errorMessage);
			}
		}

		private void AdClose()
		{
			Debug.Log ("PopupAdEventCallbackListener : AdClose");
			if (listener != null) {
				listener.AdClose ();
			}
		}
	}
}
