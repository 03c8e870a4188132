namespace CC
{
	/// <summary>
	/// A difficulty level.
	/// </summary>
	public class DifficultData
	{
		public int nLevel;
		public DifficultType eType;
		public float fExp;
		public string strDesc;
		// The size of the rule this level adds.
		public float fValue;
	}
}
