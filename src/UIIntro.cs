/*
 * Intro screen: on init it shows the client version, asks the server for the auth version and
 * starts the intro music. StartPatch then either passes itself to the patch manager or, without
 * asset bundles, loads specs directly and opens the login UI; back quits.
 */
using UnityEngine;

public class UIIntro : UIBase {

    private GameObject m_xLoading;

	public override void InputBackButtonClicked()
	{
		SCDEFINE.ApplicationQuit();
	}

	public override void InitUI(GameObject xObject)
	{
		base.InitUI(xObject);

		
		RegisterControl();


		// Web Version 
        // 인트로가 켜질 때 마다 게임 실서버에 접속해서 버전 체크를 한다.
		SCSingleton<WebNetworkSendManager>.instance.SCGetAuthVersionCommand();

		// 인트로 BGM
		SCSingleton<AudioManager>.instance.PlayBgm("bgm_easy_funk_guitar_Loop");
	}

	public void StartPatch()
	{
      if (SCSingleton<GameController>.instance._UseAssetBundle == SCDEFINE.UseAssetBundle.YES) {
            SCSingleton<PatchManager>.instance.StartPatch(this); }
        else
        {
                  SCSingleton<SpecLoader>.instance.Spec_Debug_LoadAll();
        SCSingleton<UIManager>.instance.CreateUI("UILogin");
        }
	}

	public void LoadingStart()
	{
		// UI
		FindObject("progressbar_state").SetActive(false);
		// Swaps the progress bars; both objects must exist, since FindObject results are used
		// directly.
		FindObject("progressbar_total_state").SetActive(true);

	}

    public override void RegisterControl()
	{

		SetLabelText("label_version", SCDEFINE.GetClientVersionCode());
	}
}
