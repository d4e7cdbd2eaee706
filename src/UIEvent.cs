/// <summary>
/// Screen event ids, passed to UIManager.SendUIEvent/OnEvent; each equals the SceneMsgID case its
/// payload fits. UIEVENT (used by UIOption) lives here too, since a file of its own would differ
/// from this one only by case.
/// </summary>
public static class UIEvent
{
	// Back to the lobby: renewal data is requested and its reply opens the lobby.
	public const uint BACK = (uint)SceneMsgID.SCENE_MSG_RENEWAL_DATA;
	public const uint MOVE_WEAPON_INVENTORY = (uint)SceneMsgID.SCENE_MSG_MOVE_TO_INVEN;
}

public static class UIEVENT
{
	public const uint UIEVENT_CLOSE = (uint)SceneMsgID.SCENE_MSG_RENEWAL_DATA;
}
