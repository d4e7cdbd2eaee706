/*
 * Creates the native interstitial object against the current Unity activity, with a callback proxy
 * for the listener, and forwards show requests to it by method name.
 */
using DraraVo.Common;
using UnityEngine;

namespace DraraVo.Interstitial
{
    internal class InterstitialPlugin
    {
        private AndroidJavaObject interstitialAd;

        public InterstitialPlugin(IEventCallbackListener listener)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            interstitialAd = new AndroidJavaObject("com.prirelin.displayad.common.unity.DraraVoUnityInterstitial", unityActivity, new InterstitialEventCallbackListener(listener));
        }

        public void showInterstitialAd(string spotkey)
        {
            // This call returns nothing, so load and close results come only through the listener
            // proxy.
            interstitialAd.Call("showInterstitialAd", spotkey);
        }

    }
}
