namespace CC
{
	/// <summary>
	/// A task card kind of the action tree, with its weight in the random fill.
	/// </summary>
	public class ActionData
	{
		public TaskKey eKey;
		public TaskType eType;
		public int nRate;
		public string strName;
	}
}
