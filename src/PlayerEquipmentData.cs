/*
 * Serializable equipment record kept in a monster's listNewEquipment, identified by sID.
 */
using System;

namespace CC
{
	[Serializable]
	public class PlayerEquipmentData
	{
		public short sID;
	}
}
