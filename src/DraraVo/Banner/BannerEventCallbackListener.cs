/*
 * Receives native banner callbacks through an AndroidJavaProxy for the native listener interface
 * named by the constant. It forwards load success and failure to the IEventCallbackListener it was
 * built with.
 */
using DraraVo.Common;
using UnityEngine;

namespace DraraVo.Banner
{
    internal class BannerEventCallbackListener : AndroidJavaProxy
    {
        private IEventCallbackListener listener;
        public const string ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME = "com.prirelin.displayad.common.unity.DraraVoUnityCallbackListener";
      
        internal BannerEventCallbackListener(IEventCallbackListener listener) : base(ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME)
        {
            this.listener = listener;
        }
       
        /// <summary>
        /// Native code calls this by method name, so names and parameter types must match the
        /// native interface.
        /// </summary>
        void AdLoadSuccess()
        {
            Debug.Log("BannerEventCallbackListener : AdLoadSuccess");
            if(listener != null) listener.AdLoadSuccess();
        }

        void AdLoadFailed(int errorCode, string errorMessage)
        {
            Debug.Log("BannerEventCallbackListener : AdLoadFailed : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
            if(listener != null) listener.AdLoadFailed(errorCode, errorMessage);
        }

        /// <summary>
        /// Close is only logged, so Banner's AdClose is never reached through this proxy.
        /// </summary>
        void AdClose()
        {
            Debug.Log("BannerEventCallbackListener : AdClose");
        }
    }
}
