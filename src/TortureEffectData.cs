using System.Collections.Generic;

namespace CC
{
	/// <summary>
	/// How a prisoner takes each torture tool.
	/// </summary>
	public class TortureEffectData
	{
		public List<TortureToolKey> listImmune;
		public List<TortureToolKey> listFail;
		public List<TortureToolKey> listBad;
		public List<TortureToolKey> listNormal;
		public List<TortureToolKey> listNice;
		public List<TortureToolKey> listBest;
	}
}
