using System;
using System.Collections.Generic;

namespace CC
{
	/// <summary>
	/// What was bought of one rebirth store item, by the value it raises.
	/// </summary>
	[Serializable]
	public class PlayerRebirthStoreData
	{
		public Dictionary<ValueKey, int> dictDetail = new Dictionary<ValueKey, int>();
	}
}
