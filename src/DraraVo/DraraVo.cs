/*
 * Exposes the native ending-ad plugin through static methods and relays native messages back to
 * static C# delegates. init creates one persistent GameObject carrying this component and loads
 * the native class. Every other static call uses that class, so init must run first or they throw
 * a NullReferenceException. Awake keeps only the first instance and destroys later ones, and the
 * instance methods turn incoming string messages into calls for shown, failed and button-click
 * handlers.
 */
using UnityEngine;

namespace DraraVo
{
    /// <summary>
    /// Static entry point to the native plugin class; an instance also exists so the native side
    /// can send messages to the GameObject named "DraraVoPlugin".
    /// </summary>
    public class DraraVoPlugin : MonoBehaviour
    {
        public delegate void onEndingAdShowed();
        public delegate void onEndingAdFailedToShow();
        public delegate void onBtnClickListener(bool finish);

        /// <summary>
        /// These handlers are static, so every instance shares them. The caller must assign them
        /// before the matching native message arrives, and a null handler means the message is
        /// ignored.
        /// </summary>
        public static DraraVoPlugin.onEndingAdShowed OnEndingAdShowed;
        public static DraraVoPlugin.onEndingAdFailedToShow OnEndingAdFailedToShow;
        public static DraraVoPlugin.onBtnClickListener OnBtnClickListener = null;

        /// <summary>
        /// Static, so repeated init calls reuse the same GameObject and native class reference
        /// instead of building new ones.
        /// </summary>
        private static DraraVoPlugin draraVoPluginInstance;
        private static AndroidJavaClass draraVoPluginClass;

        // Keep track of the number of created DraraVoPlugin objects
        private static int numOfObject = 0;

        // Keep track of the index of this particular DraraVoPlugin object
        private int currentObjectIndex;

        private void Awake()
        {
            // Assign the index of this DraraVoPlugin object and increment
            currentObjectIndex = numOfObject;
            // The counter only grows, so index 0 is given out once and a later object can never
            // take it over.
            DraraVoPlugin.numOfObject++;

            // If this is the first object, do not destroy it
            if (currentObjectIndex == 0)
            {
                // Keeping the first object across scene loads keeps the message target alive for
                // native callbacks.
                DontDestroyOnLoad(gameObject);
            }
            // If this is not the first object, destroy it
            else
            {
                Destroy(gameObject);
            }
        }

        public static void init()
        {
            // AddComponent runs Awake at once, so this object gets index 0 unless another
            // DraraVoPlugin already woke first.
            if (draraVoPluginInstance == null)
            {
                // The GameObject name must stay "DraraVoPlugin", because native messages address
                // it by that name.
                draraVoPluginInstance = new GameObject("DraraVoPlugin").AddComponent<DraraVoPlugin>();
            }

            if (null == draraVoPluginClass)
            {
                Debug.Log("draraVoPluginClass Create!!!");
                draraVoPluginClass = new AndroidJavaClass("com.prirelin.displayad.common.unity.DraraVoUnity");
            }
            else
            {
                Debug.Log("draraVoPluginClass Already Created!!!");
            }

            Debug.Log("draraVoPluginClass Call init()!!!");
            // The native init runs on every call to init, even when both objects already exist.
            draraVoPluginClass.CallStatic("init");
        }

        public static void destroy()
        {
            Debug.Log("draraVoPluginClass Call destroy!!!");
            draraVoPluginClass.CallStatic("destroy");
        }

        public static void showEndingAd(string spotKey)
        {
            Debug.Log("draraVoPluginClass Call showEndingAd!!!");
            draraVoPluginClass.CallStatic("showEndingAd", spotKey);
        }

        /// <summary>
        /// This overload forwards a second flag to the native showEndingAd, while the one-argument
        /// form leaves that choice to the native side.
        /// </summary>
        public static void showEndingAd(string spotKey, bool hideEndingAdNormalPopup)
        {
            Debug.Log("draraVoPluginClass Call showEndingAd!!!");
            draraVoPluginClass.CallStatic("showEndingAd", spotKey, hideEndingAdNormalPopup);
        }

        public static void setRefreshTime(int seconds)
        {
            Debug.Log("draraVoPluginClass Call setRefreshTime!!!");
            draraVoPluginClass.CallStatic("setRefreshTime", seconds);
        }
        
        public static void setLocation(double latitude, double longitude)
        {
            Debug.Log("draraVoPluginClass Call setLocation!!!");
            draraVoPluginClass.CallStatic("setLocation", latitude, longitude);
        }

        public static void setSensorLandscapeEnable(bool isSensorLandscapeEnable)
        {
            Debug.Log("draraVoPluginClass Call setSensorLandscapeEnable!!!");
            draraVoPluginClass.CallStatic("setSensorLandscapeEnable", isSensorLandscapeEnable);
        }

        public static void setEndingAdEventCallbackListener(string spotKey)
        {
            Debug.Log("draraVoPluginClass Call setEndingAdEventCallbackListener !!!");
            draraVoPluginClass.CallStatic("setEndingAdEventCallbackListener", spotKey);
        }

        public static void setEndingAdResultCallbackListener(string spotKey)

        {
            Debug.Log("draraVoPluginClass Call setEndingAdResultCallbackListener !!!");
            draraVoPluginClass.CallStatic("setEndingAdResultCallbackListener", spotKey);
        }

        /// <summary>
        /// Only the exact, case-sensitive string "true" maps to true, and any other value, such as
        /// "True" or "1", reaches the handler as false.
        /// </summary>
        public void OnBtnClickListenerForUnity(string finish)
        {
            Debug.Log("draraVoPluginClass Call OnBtnClickListenerForUnity !!!");
            if(OnBtnClickListener != null)
            {
                if(finish.Equals("true"))
                {
                    OnBtnClickListener(true);
                } else
                {
                    OnBtnClickListener(false);
                }
            }
        }

        /// <summary>
        /// The result string is not read; only whether a handler is set decides if anything is
        /// called.
        /// </summary>
        public void OnEndingAdShowedForUnity(string result)
        {
            Debug.Log("draraVoPluginClass Call OnEndingAdShowedForUnity !!!");
            if (OnEndingAdShowed != null)
            {
                OnEndingAdShowed();
            }
        }

        public void OnEndingAdFailedToShowForUnity(string result)
        {
            Debug.Log("draraVoPluginClass Call OnEndingAdFailedToShowForUnity !!!");
            if (OnEndingAdFailedToShow != null)
            {
                OnEndingAdFailedToShow();
            }
        }
    }
}
