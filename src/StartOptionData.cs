namespace CC
{
	/// <summary>
	/// A start option of a new run.
	/// </summary>
	public class StartOptionData
	{
		public EventKey eKey;
		public string[] arrCmd;
		public EventKey[] arrSubDist;
	}
}
