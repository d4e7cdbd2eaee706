/*
 * Builds the Java popup object from the current Unity activity and a callback proxy wrapping the
 * given listener, then forwards each show request together with its spot key.
 */
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.PopupAd
{
	internal class PopupAdPlugin
	{
		private AndroidJavaObject popupAd;

		public PopupAdPlugin (IEventCallbackListener listener)
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			this.popupAd = new AndroidJavaObject ("com.igaworks.displayad.common.unity.DraraVoUnityPopupAd", unityActivity, new PopupAdEventCallbackListener(listener));
		}
		public void showPopupAd(string spotkey) 
		{
			this.popupAd.Call ("showPopupAd", spotkey);
		}
	}
}
