namespace NorreNor.SolmemexLiveOpsPopupEventManager
{
    
    /// <summary>
    /// Only the popup's two click outcomes are reported here: the body and the cancel button.
    /// </summary>
    internal interface SolmemexLiveOpsPopupUnityEventListener
    {
        //팝업 영역 클릭 시 호출
        void onPopupClick();

        //취소 버튼 클릭 시 호출
        void onCancelPopupBtnClick();
    }
}
