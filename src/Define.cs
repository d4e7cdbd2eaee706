/// <summary>
/// Event ids of the top info bar, match screen and so on; each equals the SceneMsgID case its
/// payload fits.
/// </summary>
public class Define
{
	public static class EUIEVENT
	{
		// Shop at a tab (ShopType).
		public const uint EUIEVENT_MAINMENU_SHOW = (uint)SceneMsgID.SCENE_MSG_MOVE_TO_SHOP;
		public const uint EUIEVENT_GIFT_SHOW = (uint)SceneMsgID.SCENE_MSG_MOVE_TO_GIFT;
		// Requests a ranking page (int); the reply opens the ranking screen.
		public const uint EUIEVENT_RANKING_SHOW = (uint)SceneMsgID.RANKING_MSG_DATA_GET;
		public const uint EUIEVENT_FREEGOLD_SHOW = (uint)SceneMsgID.SCENE_MSG_MOVE_TO_FREECOIN;
		public const uint EUIEVENT_INVENTORY_SHOW = (uint)SceneMsgID.SCENE_MSG_MOVE_TO_INVEN;
		// Back from the match screen. No case opens the stage map, which is reached from the
		// lobby, so it goes back to the lobby.
		public const uint EUIEVENT_UIMAP_SHOW = (uint)SceneMsgID.SCENE_MSG_RENEWAL_DATA;
		// Enters the game in a world (int).
		public const uint EUIEVENT_GAMESTART = (uint)SceneMsgID.SEND_ENTER_GAME;
	}
}
