using System.Linq;

namespace CC
{
	public partial class PlayerPrisonerData
	{
		// The prisoner is being tortured.
		public bool isTorture
		{
			get { return GC.current.dictTorture.Values.Any(data => data.uPrisonerID == uID); }
		}
	}
}
