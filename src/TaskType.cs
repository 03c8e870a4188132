namespace CC
{
	public enum TaskType
	{
		eSub,
	}
}
