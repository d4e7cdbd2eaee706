namespace DraraVo.Common
{
    /// <summary>
    /// Events shared by the banner, interstitial and popup spots.
    /// </summary>
    internal interface IEventCallbackListener
    {
        void AdLoadSuccess();
        void AdLoadFailed(int errorCode, string errorMessage);
        void AdClose();
    }
}
