namespace CC
{
	/// <summary>
	/// A buff or debuff; strReplace is the token that descriptions carry for it.
	/// </summary>
	public class BuffData
	{
		public string strName;
		public string strDesc;
		public string strReplace;
		public bool bDebuff;
	}
}
