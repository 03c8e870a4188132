using System;

namespace CC
{
	/// <summary>
	/// A captured hero held in the prison.
	/// </summary>
	[Serializable]
	public partial class PlayerPrisonerData
	{
		public short sID;
		public long uID;
		public int nMental;
		public int nMaxMental;
		public int nDmgMental;
		public int nGetDay;

		public float fMentalPer
		{
			get { return (float)nMental / nMaxMental; }
		}

		public PlayerPrisonerData copy
		{
			get { return (PlayerPrisonerData)MemberwiseClone(); }
		}
	}
}
