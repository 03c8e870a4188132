/*
 * Room places monsters only for eFight and fires traps for eTrap.
 */
namespace CC
{
	public enum RoomType
	{
		eNone,
		eFight,
		eFunction,
		eShrine,
		eTrap,
	}
}
