/*
 * Keys of events; EventData loads each event's sprite from Event/ by the key's name.
 */
namespace CC
{
	public enum EventKey
	{
		eNone,
		eBattle,
		eStartOptionEnd,
		eStartOptionGold,
		eStartOptionSoul,
		eStartOptionMonster,
		eStartOptionRelic,
		eDarkSpring,
		eMerchant,
		eCollapse,
		eOldRecipes,
	}
}
