/*
 * One relic's table row; its sprite is loaded from Resources by key name.
 */
using UnityEngine;

namespace CC
{
	/// <summary>
	/// A relic.
	/// </summary>
	public class RelicData
	{
		public RelicKey eKey;
		public byte byGrade;
		public bool bLoop;
		public bool bShowDic;
		public string strName;
		public string strDesc;
		public float fValue01;

		public Sprite sprite
		{
			// Calls Resources.Load on every read, with the path Relic/ plus the enum member's
			// name.
			get { return Resources.Load<Sprite>("Relic/" + eKey); }
		}
	}
}
