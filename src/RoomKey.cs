/*
 * None is 0 and eNone is 1; empty-tile checks here compare with eNone.
 */
namespace CC
{
	public enum RoomKey
	{
		None,
		eNone,
		eAltar,
		eBattle,
		eCorridor,
		eDarkRoad,
		eDarkVeil,
		eElectricLeakage,
		eGate,
		eGunpowder,
		eIronWall,
		ePrison,
		eProtect,
		eSpiderLairRoom,
		eSteelShield,
		eTreeofLife,
		eWorldSeedling,
		eWorldTree,
	}
}
