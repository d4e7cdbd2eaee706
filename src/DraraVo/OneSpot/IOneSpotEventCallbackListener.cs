/*
 * Callbacks for an ad's load result, its closing and its video finishing.
 */
namespace DraraVo.OneSpot
{
    internal interface IOneSpotEventCallbackListener
    {
        void AdLoadSuccess();
        void AdLoadFailed(int errorCode, string errorMessage);
        void AdClose();
        void VideoComplete();
    }
}
