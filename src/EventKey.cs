namespace CC
{
	public enum EventKey
	{
		eNone,
		eBattle,
		eStartOptionEnd,
	}
}
