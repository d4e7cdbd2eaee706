/*
 * Wraps one native banner ad for a spot key. The constructor builds a BannerPlugin, which creates
 * the native view, and later start, pause, stop and visibility calls are forwarded to it. Native
 * load results return through the explicit IEventCallbackListener methods, which raise them as C#
 * events.
 */
using System;
using DraraVo.Common;
using UnityEngine;

namespace DraraVo.Banner
{
    public class Banner : IEventCallbackListener
    {
        /// <summary>
        /// Pass one of these as gravity; GRAVITY_TOP has no initializer, so it holds 0.
        /// </summary>
        public static int GRAVITY_BOTTOM = 1;
        public static int GRAVITY_TOP;

        private BannerPlugin bannerPlugin = null;
        private String spotKey;
        private int gravity;
        public event EventHandler<EventArgs> OnBannerAdReceiveSuccess = delegate { };
        public event EventHandler<ErrorResult> OnBannerAdReceiveFailed = delegate { };

        public Banner(String spotKey, int gravity)
        {
            this.spotKey = spotKey;
            this.gravity = gravity;
            // Passing this instance makes the plugin's callback proxy report to the interface
            // methods below, and the native view is created in the constructor, before any start
            // call can be made.
            this.bannerPlugin = new BannerPlugin(this);
            this.bannerPlugin.createBannerView(spotKey, gravity);
        }

        public void startBannerAd() {
            this.bannerPlugin.startBannerAd(spotKey);
        }

        public void pauseBannerAd() {
            this.bannerPlugin.pauseBannerAd(spotKey);
        }

        public void stopBannerAd() {
            this.bannerPlugin.stopBannerAd(spotKey);
        }

        public void setVisibility(bool visible) {
            Debug.Log("BannerView visible : " + visible);
            this.bannerPlugin.setVisibility(visible);
        }

        void IEventCallbackListener.AdLoadSuccess()
        {
            Debug.Log("BannerView.AdLoadSuccess()");

            if (OnBannerAdReceiveSuccess != null)
            {
                this.OnBannerAdReceiveSuccess(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// The native code and message are copied into an ErrorResult, because the failure event
        /// needs both delivered as one EventArgs.
        /// </summary>
        void IEventCallbackListener.AdLoadFailed(int errorCode, String errorMessage)
        {
            Debug.Log("BannerView.AdLoadFailed() : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
            if (OnBannerAdReceiveFailed != null)
            {
                ErrorResult errorResult = new ErrorResult();
                errorResult.errorCode = errorCode;
                errorResult.errorMessage = errorMessage;
                this.OnBannerAdReceiveFailed(this, errorResult);
            }
        }
        
        void IEventCallbackListener.AdClose()
        {

        }
    }
}
