using System;

namespace CC
{
	/// <summary>
	/// A tile of the dungeon grid and the room built on it.
	/// </summary>
	[Serializable]
	public partial class PlayerAreaData
	{
		public long uID;
		public RoomKey eRoomID;
		public int nGridX;
		public int nGridY;
		public int nLevel;
		public long nNewExp;
		public bool bRoomUpgrade;
		public int nDisuseTimes;

		// A room that was sealed for some days is not used until they pass.
		public bool isUsable
		{
			get { return nDisuseTimes <= 0; }
		}

		// A room is upgraded once.
		public bool isUpgradable
		{
			get { return !bRoomUpgrade; }
		}

		public PlayerAreaData copy
		{
			get { return (PlayerAreaData)MemberwiseClone(); }
		}
	}
}
