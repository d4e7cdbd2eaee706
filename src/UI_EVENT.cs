/// <summary>
/// Inventory screen event ids; each equals a SceneMsgID case.
/// </summary>
public static class UI_EVENT
{
	public const uint BACK_TO_LOBBY = (uint)SceneMsgID.SCENE_MSG_RENEWAL_DATA;
}
