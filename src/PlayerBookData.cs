using System;

namespace CC
{
	/// <summary>
	/// A book the player owns and how far it has been read.
	/// </summary>
	[Serializable]
	public class PlayerBookData
	{
		public BookKey eKey;
		public int nTotalReadCnt;
		public int nReadClearCnt;

		public bool isAllRead
		{
			get { return nTotalReadCnt >= BData.GetMaxBookReadCnt(eKey, nReadClearCnt); }
		}
	}
}
