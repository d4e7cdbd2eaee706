/*
 * Gives game code a one-spot ad tied to the spot key stored at construction. Showing the ad passes
 * that key to the plugin. Java callbacks come back through the plugin's proxy to the explicit
 * interface methods below, which log and raise the matching public event with this object as
 * sender. Failures are packed into an ErrorResult holding the code and message, and the other
 * three events carry EventArgs.Empty.
 */
using System;
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.OneSpot
{
	public class OneSpotAd: IOneSpotEventCallbackListener 
	{
		private OneSpotAdPlugin oneSpotPlugin;

		/// <summary>
		/// Each event starts with an empty delegate, so raising it with no subscribers does
		/// nothing.
		/// </summary>
		public event EventHandler<EventArgs> OnOneSpotAdReceiveSuccess = delegate {};
		public event EventHandler<ErrorResult> OnOneSpotAdReceiveFailed = delegate {};
		public event EventHandler<EventArgs> OnOneSpotAdClosed = delegate {};
		public event EventHandler<EventArgs> OnVideoComplete = delegate{};

		private string spotKey;

		/// <summary>
		/// Create a onespot ad instance.
		/// </summary>
		/// <returns>The onespot ad instance.</returns>
		/// <param name="spotKey">Onespot ad spot key.</param>
		public OneSpotAd(string spotKey)
		{
			this.spotKey = spotKey; 
			// Passing this makes this object the receiver of every callback from the plugin's Java
			// object.
			oneSpotPlugin = new OneSpotAdPlugin(this);

		}
	
		/// <summary>
		/// Show a full video contents in onespot ad at the center of full screen mode.
		/// </summary>
		public void showOneSpotAd()
		{
			oneSpotPlugin.showOneSpotAd (this.spotKey);
		}


		/* OneSpotAdEventCallbackListener */

		void IOneSpotEventCallbackListener.AdLoadSuccess() {
			Debug.Log ("OnespotAd.AdLoadSuccess()");
			if (OnOneSpotAdReceiveSuccess != null) {
				OnOneSpotAdReceiveSuccess (this, EventArgs.Empty);
			} 
		}

		void IOneSpotEventCallbackListener.AdLoadFailed(int errorCode, string errorMessage) {
			Debug.Log ("OnespotAd.AdLoadFailed() : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
			if(OnOneSpotAdReceiveFailed != null){
				ErrorResult errorResult = new ErrorResult();
				errorResult.errorCode = errorCode;
				errorResult.errorMessage = errorMessage;
				OnOneSpotAdReceiveFailed(this, errorResult);
			}
		}

		void IOneSpotEventCallbackListener.AdClose() {
			Debug.Log ("OnespotAd.AdClose()");
			if (OnOneSpotAdClosed != null) {
				OnOneSpotAdClosed (this, EventArgs.Empty);
			}
		}

		void IOneSpotEventCallbackListener.VideoComplete() {
			Debug.Log ("OnespotAd.VideoComplete()");
			if (OnVideoComplete != null) {
				OnVideoComplete (this, EventArgs.Empty);
			}
		}
	}
}
