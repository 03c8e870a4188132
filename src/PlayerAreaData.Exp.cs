namespace CC
{
	public partial class PlayerAreaData
	{
		// How far the room is toward its next level.
		public float fNewExpRate
		{
			get { return (float)nNewExp / GC.CalcNeedExpRoom(eRoomID, nLevel); }
		}
	}
}
