namespace CC
{
	/// <summary>
	/// An item of the rebirth store and how often it can be bought.
	/// </summary>
	public class RebirthStoreData
	{
		public int nMax;
		// What one purchase adds.
		public float fValue;
		public string strName;
	}
}
