namespace CC
{
	/// <summary>
	/// A goddess blessing on the heroes.
	/// </summary>
	public class GoddessData
	{
		public GoddessType eType;
		public float fBaseValue;
		public float fGrowValue;
		public string strDesc;
	}
}
