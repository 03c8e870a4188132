using System.Collections.Generic;

namespace CC
{
	/// <summary>
	/// A quest: its steps' targets and rewards.
	/// </summary>
	public class QuestData
	{
		public QuestType eType;
		public List<int> listMax;
		public List<int> listReward;
	}
}
