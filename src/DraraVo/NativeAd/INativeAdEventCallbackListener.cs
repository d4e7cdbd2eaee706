/*
 * Callbacks reporting whether a native ad loaded, with its content or an error code.
 */
namespace DraraVo.NativeAd
{
    internal interface INativeAdEventCallbackListener
    {
        /// <summary>
        /// Each height and width pair sizes the image URL just before it.
        /// </summary>
        void AdLoadSuccess(string title, string iconImgURL, int iconHeight, int iconWidth, string summary_description, string detail_description, string screenshotsImgURL, int screenShotsHeight, int screenShotsWidth, string rating, string action);
        void AdLoadFailed(int errorCode, string errorMessage);
    }
}
