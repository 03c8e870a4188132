using UnityEngine;

namespace CC
{
	/// <summary>
	/// A world the run can move to.
	/// </summary>
	public class WorldData
	{
		public WorldKey eKey;
		public bool bLock;
		public int nChance;
		public string strName;
		public string strDesc;
		public float fValue;

		public Sprite sprite
		{
			get { return Resources.Load<Sprite>("World/" + eKey); }
		}
	}
}
