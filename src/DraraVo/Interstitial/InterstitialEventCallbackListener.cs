/*
 * Bridges native interstitial callbacks into C# through an AndroidJavaProxy for the native
 * listener interface named by the constant. It forwards load success, load failure and close to
 * the IEventCallbackListener given at construction.
 */
using DraraVo.Common;
using UnityEngine;

namespace DraraVo.Interstitial
{
    internal class InterstitialEventCallbackListener : AndroidJavaProxy
    {
        private IEventCallbackListener listener;
        public const string ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME = "com.prirelin.displayad.common.unity.DraraVoUnityCallbackListener";

        internal InterstitialEventCallbackListener(IEventCallbackListener listener) : base(ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME)
        {
            this.listener = listener;
        }

        /// <summary>
        /// Native code calls this by name. Each method checks listener for null before forwarding,
        /// so a proxy built with null only logs.
        /// </summary>
        void AdLoadSuccess()
        {
            Debug.Log("InterstitialEventCallbackListener : AdLoadSuccess");
            if(listener != null) listener.AdLoadSuccess();
        }

        void AdLoadFailed(int errorCode, string errorMessage)
        {
            Debug.Log("InterstitialEventCallbackListener : AdLoadFailed : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
            if(listener != null) listener.AdLoadFailed(errorCode, errorMessage);
        }

        void AdClose()
        {
            Debug.Log("InterstitialEventCallbackListener : AdClose");
            if(listener != null) listener.AdClose();
        }
    }
}
