using System;

namespace CC
{
	/// <summary>
	/// A tile of the dungeon grid and the room built on it.
	/// </summary>
	[Serializable]
	public class PlayerAreaData
	{
		public long uID;
		public RoomKey eRoomID;
		public int nGridX;
		public int nGridY;
		public int nLevel;
		public long nNewExp;
		public bool bRoomUpgrade;
		public int nDisuseTimes;

		public PlayerAreaData copy
		{
			get { return (PlayerAreaData)MemberwiseClone(); }
		}
	}
}
