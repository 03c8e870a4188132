namespace CC
{
	/// <summary>
	/// A unit skin.
	/// </summary>
	public class UnitSkinData
	{
		public string strController;
		// The unit it is made for.
		public short sUnitID;
	}
}
