namespace CC
{
	/// <summary>
	/// An egg.
	/// </summary>
	public class EggData
	{
		public string strName;
		public string strDesc;
	}
}
