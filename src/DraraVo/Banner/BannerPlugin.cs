/*
 * Holds the native banner object and forwards each banner command to it by method name through JNI
 * calls. The constructor passes the current Unity activity and a callback proxy wrapping the
 * listener, so the native side can report load results back.
 */
using DraraVo.Common;
using UnityEngine;

namespace DraraVo.Banner
{
    internal class BannerPlugin
    {
        private AndroidJavaObject bannerAndroidObject;

        public BannerPlugin(IEventCallbackListener listener)
        {
            // The native object is built against the activity Unity is running in, read from the
            // currentActivity static field of UnityPlayer.
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            bannerAndroidObject = new AndroidJavaObject("com.prirelin.displayad.common.unity.DraraVoUnityBanner", unityActivity, new BannerEventCallbackListener(listener));
        }

        public void createBannerView(string spotkey, int gravity) {
            bannerAndroidObject.Call("create", spotkey, gravity);
        }

        public void startBannerAd(string spotkey) {
            bannerAndroidObject.Call("startBannerAd", spotkey);
        }

        public void pauseBannerAd(string spotkey) {
            bannerAndroidObject.Call("pauseBannerAd", spotkey);
        }

        public void stopBannerAd(string spotkey) {
            bannerAndroidObject.Call("stopBannerAd", spotkey);
        }

        public void setVisibility(bool visible) {
            bannerAndroidObject.Call("setVisibility", visible);
        }
    }
}
