using UnityEngine;

/// <summary>
/// Loads the spec tables for the intro, then opens the login screen. There are no asset bundles
/// here: each table is a TextAsset under Resources/Database named after the table.
/// </summary>
public class PatchManager : SCSingleton<PatchManager>
{
	// Every table SpecLoader.Spec_Assetbundle_Load knows.
	private static readonly string[] m_arrSpecName = new string[] {
		"SCDEFAULTUSER", "SCUSERLEVEL", "SCWORLD", "SCWEAPONITEM", "SCMONEYITEM", "SCTITLEIMAGE",
		"SCLOTTERY", "SCPACKAGE", "SCFREECOIN", "SCRANKSEASON", "SCRANKREWARD", "SCSTRING",
		"SCBATTLENPC", "SCERRORSTRING", "SCTARGETPOSITION", "SCSINGLESTAGE", "SCSINGLEFLOW", "SCSINGLETARGET" };

	/// <summary>
	/// A table that is missing or fails to load shows the error overlay and stops here, so login
	/// never opens without every table.
	/// </summary>
	public void StartPatch(UIIntro xIntro)
	{
		xIntro.LoadingStart();

		for (int i = 0; i < m_arrSpecName.Length; ++i)
		{
			TextAsset xText = Resources.Load<TextAsset>(SCDEFINE.DEFAULT_SPEC_PATH + m_arrSpecName[i]);
			if (xText == null || SCSingleton<SpecLoader>.instance.Spec_Assetbundle_Load(m_arrSpecName[i], xText) != 0)
			{
				SCSingleton<UIManager>.instance.OpenErrorPopup(SCSingleton<UIManager>.instance.GetForntString(910000002), SCSingleton<UIManager>.instance.GetForntString(910000003) + m_arrSpecName[i], null, SCDEFINE.ERRORTYPE.QUIT);
				return;
			}
		}

		SCSingleton<UIManager>.instance.CreateUI("UILogin");
	}
}
