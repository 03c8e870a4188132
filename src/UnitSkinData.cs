namespace CC
{
	/// <summary>
	/// A unit skin.
	/// </summary>
	public class UnitSkinData
	{
		public string strController;
	}
}
