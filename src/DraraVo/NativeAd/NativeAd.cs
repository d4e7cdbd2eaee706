using System;
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.NativeAd
{
	/// <summary>
	/// Wraps one native ad spot. Calls go to NativeAdPlugin, and results come back through the
	/// explicit INativeAdEventCallbackListener methods below to be raised as C# events.
	/// </summary>
	public class NativeAd : INativeAdEventCallbackListener
	{
		private NativeAdPlugin nativeAdPlugin;
		private NativeAdEventCallbackListener listener;

		/// <summary>
		/// Each event starts with an empty delegate. Outside code can only add or remove handlers,
		/// so it never leaves these events null.
		/// </summary>
		public event EventHandler<NativeAdModel> OnNativeAdRequestSucceeded = delegate {};
		public event EventHandler<ErrorResult> OnNativeAdRequestFailed = delegate {};

		private string spotKey;

		/// <summary>
		/// Create a native ad instance.
		/// </summary>
		/// <returns>The native ad instance.</returns>
		/// <param name="spotKey">Native ad spot key.</param>
		public NativeAd (string spotKey)
		{
			this.spotKey = spotKey;
			// The plugin has to exist before create is called. Calling create here means it always
			// comes before loadAd and the other calls.
			this.nativeAdPlugin = new NativeAdPlugin(this);
			this.nativeAdPlugin.create(spotKey);
		}

		/// <summary>
		/// Load a native ad data.
		/// </summary>
		public void loadAd()
		{
			this.nativeAdPlugin.loadAd ();
		}

		/// <summary>
		/// Destroy a native ad data.
		/// </summary>
		public void destroyAd()
		{
			this.nativeAdPlugin.destroyAd ();
		}

		/* Get a native ad contents.
		 * 
		 * (Call the method after NativeAdContents loading is complete.)
		 * 
		 */
		public void getNativeAdContents()
		{
			this.nativeAdPlugin.getNativeAdContents (); 
		}

		/* Get a impression URL for reporting ad impression.
		 * 
		 * (Call the method after NativeAdContents loading is complete.)
		 * 
		 */
		public void getNativeAdImpressionURL()
		{
			this.nativeAdPlugin.getNativeAdImpressionURL ();
		}

		/* Get a conversion URL for reporting ad conversion.
		 * 
		 * (Call the method after NativeAdContents loading is complete.)
		 * 
		 */
		public void getNativeAdClickURL()
		{
			this.nativeAdPlugin.getNativeAdClickURL ();
		}

		/* Report an ad impression.
		 *  
		 * (Call the 'impressionAction' method to report the ad impression at the appropriate time according to the type of native ad.)
		 * 
		 */
		public void impressionAction()
		{
			this.nativeAdPlugin.impressionAction ();
		}

		/* Report an ad click.
		 *  
		 * (Call the 'clickAction' method to report the ad conversion at the appropriate time according to the type of native ad.)
		 * 
		 */
		public void clickAction()
		{
			this.nativeAdPlugin.clickAction ();
		}

		/* NativeAdEventCallbackListener */
		void INativeAdEventCallbackListener.AdLoadSuccess(string title, string iconImgURL, int iconHeight, int iconWidth,
			string summary_description, string detail_description, string screenshotsImgURL,
			int screenShotsHeight, int screenShotsWidth, string rating, string action)
		{
			Debug.Log ("NativeAd.AdLoadSuccess()");
			if (OnNativeAdRequestSucceeded != null) {
				// A new model is built for every successful load, so a handler can keep the one it
				// gets. All eleven values are copied across unchanged.
				NativeAdModel nativeAdModel = new NativeAdModel ();

				nativeAdModel.title = title;
				nativeAdModel.iconImgURL = iconImgURL;
				nativeAdModel.iconHeight = iconHeight;
				nativeAdModel.iconWidth = iconWidth;
				nativeAdModel.summary_description = summary_description;
				nativeAdModel.detail_description = detail_description;
				nativeAdModel.screenshotsImgURL = screenshotsImgURL;
				nativeAdModel.screenShotsHeight = screenShotsHeight;
				nativeAdModel.screenShotsWidth = screenShotsWidth;
				nativeAdModel.rating = rating;
				nativeAdModel.action = action;

				OnNativeAdRequestSucceeded (this, nativeAdModel);
			}
		}

		void INativeAdEventCallbackListener.AdLoadFailed(int errorCode, string errorMessage)
		{
			Debug.Log ("NativeAd.AdLoadFailed() : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
			if(OnNativeAdRequestFailed != null){
				ErrorResult errorResult = new ErrorResult();
				errorResult.errorCode = errorCode;
				errorResult.errorMessage = errorMessage;
				OnNativeAdRequestFailed(this, errorResult);
			}

		}
	}
}
