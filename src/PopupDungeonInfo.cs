using System.Linq;
using CC;

/// <summary>
/// The dungeon's rooms, with their levels.
/// </summary>
public class PopupDungeonInfo : PopupTextPage
{
	protected override string strDesc
	{
		get
		{
			return string.Join("\n", GC.current.dictAreaBlueprint.Values.Where(data => data.eRoomID != RoomKey.eNone)
				.Select(data => BData.GetStrings(BData.GetRoom(data.eRoomID).strName) + " Lv" + data.nLevel));
		}
	}
}
