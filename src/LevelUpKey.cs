/*
 * Keys of the level-up choices, one each for attack, defence, HP and skill.
 */
namespace CC
{
	public enum LevelUpKey
	{
		eLVATK1,
		eLVDEF1,
		eLVHP1,
		eLVSKILL1,
	}
}
