using System.Linq;

namespace CC
{
	public partial class PlayerMonsterData
	{
		// The monster is busy torturing a prisoner.
		public bool isTorture
		{
			get { return GC.current.dictTorture.Values.Any(data => data.uTortureMonsterID == uID); }
		}
	}
}
