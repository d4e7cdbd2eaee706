/*
 * Wraps one native interstitial ad for a spot key and turns its native callbacks into C# events.
 * Creating the InterstitialPlugin registers this instance as the listener, and showInterstitialAd
 * forwards the spot key. Load success, load failure and close arrive through the explicit
 * interface methods.
 */
using System;
using DraraVo.Common;
using UnityEngine;

namespace DraraVo.Interstitial
{
    public class Interstitial : IEventCallbackListener
    {
        private InterstitialPlugin interstitialPlugin = null;
        private String spotKey;

        /// <summary>
        /// Each event starts with an empty delegate, so raising it works with no subscribers.
        /// </summary>
        public event EventHandler<EventArgs> OnInterstitialReceiveSuccess = delegate{};
        public event EventHandler<ErrorResult> OnInterstitialReceiveFailed = delegate { };
        public event EventHandler<EventArgs> OnInterstitialClosed = delegate { };

        public Interstitial(String spotKey)
        {
            this.spotKey = spotKey;
            // Native setup happens here, and unlike Banner no separate create call is made before
            // showing.
            this.interstitialPlugin = new InterstitialPlugin(this);
        }

        public void showInterstitialAd() {
            this.interstitialPlugin.showInterstitialAd(spotKey);
        }

        void IEventCallbackListener.AdLoadSuccess()
        {
            Debug.Log("Interstitial.AdLoadSuccess()");
            
            if (OnInterstitialReceiveSuccess != null)
            {
                this.OnInterstitialReceiveSuccess(this, System.EventArgs.Empty);
            }
        }

        void IEventCallbackListener.AdLoadFailed(int errorCode, String errorMessage)
        {
            Debug.Log("Interstitial.AdLoadFailed() : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
            if (OnInterstitialReceiveFailed != null)
            {
                // The error code and message are wrapped in an ErrorResult, the EventArgs type the
                // failure event needs.
                ErrorResult errorResult = new ErrorResult();
                errorResult.errorCode = errorCode;
                errorResult.errorMessage = errorMessage;
                this.OnInterstitialReceiveFailed(this, errorResult);
            }
        }

        void IEventCallbackListener.AdClose()
        {
            Debug.Log("Interstitial.AdClose()");
            if (OnInterstitialClosed != null)
            {
                this.OnInterstitialClosed(this, System.EventArgs.Empty);
            }
        }
    }
}
