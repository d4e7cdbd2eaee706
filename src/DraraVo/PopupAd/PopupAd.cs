/*
 * Exposes a popup ad tied to one spot key. showPopupAd hands that key to the plugin, and Java
 * results return through the plugin's proxy to the explicit interface methods. Those methods log
 * and raise the success, failure or closed event with this object as sender.
 */
using System;
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.PopupAd
{
	public class PopupAd: IEventCallbackListener
	{
		private PopupAdPlugin popupAdPlugin;
		/// <summary>
		/// The events are initialized to empty delegates, so they can be raised with no handler
		/// attached.
		/// </summary>
		public event EventHandler<EventArgs> OnPopupAdReceiveSuccess = delegate {};
		public event EventHandler<ErrorResult> OnPopupAdReceiveFailed = delegate {};
		public event EventHandler<EventArgs> OnPopupAdClosed = delegate {};

		private string spotKey;

		/// <summary>
		/// Create a popup ad instance.
		/// </summary>
		/// <returns>The popup ad instance.</returns>
		/// <param name="spotKey">Popup ad spot key.</param>
		public PopupAd(string spotKey)
		{
			this.spotKey = spotKey;
			this.popupAdPlugin = new PopupAdPlugin(this);
		}

		/// <summary>
		/// Show a popup ad.
		/// </summary>
		public void showPopupAd()
		{
			popupAdPlugin.showPopupAd (this.spotKey);
		}
			
		/* PopupAdEventCallbackListener */
		void IEventCallbackListener.AdLoadSuccess() {
			Debug.Log ("PopupAd.AdLoadSuccess()");
			if (OnPopupAdReceiveSuccess != null) {
				OnPopupAdReceiveSuccess (this, EventArgs.Empty);
			} 
		}

		void IEventCallbackListener.AdLoadFailed(int errorCode, string errorMessage) {
			Debug.Log ("PopupAd.AdLoadFailed() : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
			if(OnPopupAdReceiveFailed != null){
				// The failure code and message are copied into one ErrorResult, so handlers
				// receive them as a single argument.
				ErrorResult errorResult = new ErrorResult();
				errorResult.errorCode = errorCode;
				errorResult.errorMessage = errorMessage;
				OnPopupAdReceiveFailed(this, errorResult);
			}
		}

		void IEventCallbackListener.AdClose() {
			Debug.Log ("PopupAd.AdClose()");
			if (OnPopupAdClosed != null) {
				OnPopupAdClosed (this, EventArgs.Empty);
			}
		}
	}
}
