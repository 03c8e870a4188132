using UnityEngine;

namespace CC
{
	/// <summary>
	/// A torture tool.
	/// </summary>
	public class TortureToolData
	{
		public TortureToolKey eKey;
		public string strName;
		public string strDesc;
		// How much more mental damage it does.
		public float fDmgBonus;

		public Sprite icon
		{
			get { return Resources.Load<Sprite>("TortureTool/" + eKey); }
		}
	}
}
