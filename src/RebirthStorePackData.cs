using System.Collections.Generic;

namespace CC
{
	/// <summary>
	/// A pack of the rebirth store: the values it raises and its cost.
	/// </summary>
	public class RebirthStorePackData
	{
		public RebirthStoreCategory eCategory;
		public List<ValueKey> listDetail;
		public int nCost;
	}
}
