using UnityEngine;

namespace CC
{
	/// <summary>
	/// A book; it is read nMaxRead times to clear.
	/// </summary>
	public class BookData
	{
		public BookKey eKey;
		public int nMaxRead;
		public string strName;
		public string strDesc;
		// What it gives when read through.
		public float fValue01;
		// The buff a read book gives.
		public BuffKey eBuff;

		public Sprite icon
		{
			get { return Resources.Load<Sprite>("Book/" + eKey); }
		}
	}
}
