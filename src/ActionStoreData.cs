namespace CC
{
	/// <summary>
	/// An item of the dealers' stores and the task card that offers it.
	/// </summary>
	public class ActionStoreData
	{
		public ActionStoreKey eKey;
		public TaskKey eType;
		public bool bActive;
		public string strName;
		public int nPrice;
	}
}
