/// <summary>
/// Single-stage screen event ids; each equals a SceneMsgID case.
/// </summary>
public static class EVENT_TYPE
{
	// Back to the single-stage select, optionally at a stage index (int).
	public const uint EVENT_24_SINGLEGAME_INFOCLOSED = (uint)SceneMsgID.SCENE_MSG_MOVE_TO_CHALLENGE;
	// Inventory at a weapon tab (int).
	public const uint EVENT_27_CALLWEAPONINVENTORY = (uint)SceneMsgID.SCENE_MSG_MOVE_TO_INVEN;
}
