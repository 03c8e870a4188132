namespace CC
{
	/// <summary>
	/// A beyond stat.
	/// </summary>
	public class BeyondData
	{
		public string strDesc;
		// The bonus of one point.
		public float fValue;
	}
}
