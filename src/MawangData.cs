using System.Collections.Generic;

namespace CC
{
	/// <summary>
	/// A demon lord and its powers.
	/// </summary>
	public class MawangData
	{
		public MawangKey eID;
		public List<PowerKey> listPower;
	}
}
