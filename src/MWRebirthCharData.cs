namespace CC
{
	/// <summary>
	/// A trait a demon lord gains at a rebirth level.
	/// </summary>
	public class MWRebirthCharData
	{
		public MWRebirthKey eID;
		public MawangKey eMawang;
		public int nLv;
		public float fValue01;
		public float fValue02;
	}
}
