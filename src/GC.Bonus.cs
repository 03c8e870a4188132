/*
 * Holds GC's static bonus values for battle, rooms and economy. Other code reads them, and only
 * code inside GC can write them. RefreshGlobalBonus resets the multiplier rates to 1. It also sets
 * the room upgrade step and the three trap values from the value store, and recounts the soul cap
 * from the altar rooms in the current blueprint. Any property it does not assign keeps its last
 * value, which starts as 0 or false.
 */
using System.Linq;
using CC;

public partial class GC
{
	// The hero wave's base stats and the battle's hardest hit, written by the battle.
	public static float fHeroHealth;
	public static float fHeroAttack;
	public static float fHeroSpeed;
	public static float fHighestDmg;

	// The bonuses of relics, traits, the rebirth store and the value store, worked out by
	// RefreshGlobalBonus; 0 or false is none.
	public static float fBonusNotoriety { get; private set; }
	public static float fGoldBonus { get; private set; }
	/// <summary>
	/// RefreshGlobalBonus does not assign this, nor fBattleUnitExpBonus below it.
	/// </summary>
	public static float fSoulBonus { get; private set; }
	public static float fBattleUnitExpBonus { get; private set; }
	public static float fMonsterExpBonus { get; private set; }
	public static float fFacilityExpBonus { get; private set; }
	public static float fManaRegenBonus { get; private set; }
	public static float fRechargeManaSpd { get; private set; }
	/// <summary>
	/// Declared as a float, like nDungeonVisitGold, so callers read these as float values.
	/// </summary>
	public static float nStartManaInc { get; private set; }
	public static float nDungeonVisitGold { get; private set; }
	public static int nBossBattleVictoryGold { get; private set; }
	public static float fUnitComposeExp { get; private set; }
	public static float fMWComposeExp { get; private set; }
	public static int nMWComposeBonusCount { get; private set; }
	public static int nPowerCostInc { get; private set; }
	public static int nPowerCostRed { get; private set; }
	public static float fTrapBonusDmgRate { get; private set; }
	public static float fTrapBonusDmg { get; private set; }
	public static float fTrapBonusBuffRate { get; private set; }
	public static float fSlowTrapBonusDmg { get; private set; }
	public static float fPoisonTrapPowerUp { get; private set; }
	public static float fRoomPowerUpPerUpgrade { get; private set; }
	/// <summary>
	/// The flags from here down to bThornsTargetArea are not assigned in RefreshGlobalBonus, so
	/// they stay false unless other GC code sets them.
	/// </summary>
	public static bool bMonsterAttackFixToSingleTarget { get; private set; }
	public static bool bShieldReflectShock { get; private set; }
	public static bool bMWGiveShockOnAttack { get; private set; }
	public static bool bMWGivePoisonOnAttack { get; private set; }
	public static bool bMWPreventReduceVampOnFullHP { get; private set; }
	public static bool bMWGainHatePerManaConsume { get; private set; }
	public static bool bThornsDoubleDmg { get; private set; }
	public static bool bThornsTargetArea { get; private set; }
	/// <summary>
	/// These chances and rates start at 0 and are not reset by RefreshGlobalBonus.
	/// </summary>
	public static float fIgnoreEnemyEvadeChance { get; private set; }
	public static float fMonsterAttackMiss { get; private set; }
	public static float fMWEvadeRate { get; private set; }
	public static float fDazeMakeMissOnAttack { get; private set; }
	public static float fMonsterAddHasteChanceOnAttackBurn { get; private set; }
	public static float fShockStunChance { get; private set; }
	public static float fCorpsebombActivatedChanceOnDamaged { get; private set; }
	public static float fRageAddPoison { get; private set; }
	public static float fAddRechargeOnDamaged { get; private set; }
	public static float fPreventReduceBetrayChance { get; private set; }
	public static float fAddCharmChanceOnHeroAttackHero { get; private set; }
	public static float fRegenRemoveDebuff { get; private set; }
	public static float fVampHealToArmor { get; private set; }
	public static float fVampOverHealToRegen { get; private set; }
	public static float fPreventReduceVampChance { get; private set; }
	public static float fPoisonHeroDamage { get; private set; }
	public static float fPoisonMonDamage { get; private set; }
	public static float fPreventPoisonReduce { get; private set; }
	public static float fCorpsebombEfficiency { get; private set; }
	public static float fCorpsebombExpandChanceToNearArea { get; private set; }
	public static float fConfuseReverseChance { get; private set; }
	public static float fBetrayReverseChance { get; private set; }
	public static float fGainSoulChanceOnTrapKill { get; private set; }
	public static float fSoulCollectChance { get; private set; }
	public static float fSoulCollectChanceOutAlter { get; private set; }
	public static float fReduceManaOnHeroDead { get; private set; }
	public static float fMWTakeDmgOnPower { get; private set; }
	public static float fWhipCharmObeyDmgIncPerBetray { get; private set; }
	public static float fThnboltIncDmgPerRecharge { get; private set; }
	/// <summary>
	/// These counts are ints, start at 0, and RefreshGlobalBonus leaves them as they are.
	/// </summary>
	public static int nMWAttackTargetPlus { get; private set; }
	public static int nMonsterAddHasteOnAttackBurn { get; private set; }
	public static int nMonsterUnforgivingOnDealStun { get; private set; }
	public static int nHeroRechargeOnDamagedBlind { get; private set; }
	public static int nMWVampAddHate { get; private set; }
	public static int nMWHateOnMonDead { get; private set; }
	public static int nGainGoldOnTrapKill { get; private set; }
	public static int nGainSoulOnTrapKill { get; private set; }
	public static int nHateOnSoulCollect { get; private set; }
	public static int nHateTrapOnSoulCollect { get; private set; }
	public static int nMonGainWeakOnHeroDead { get; private set; }
	public static int nMonGainVulnerableOnHeroDead { get; private set; }
	public static int nMonGainStunOnHeroDead { get; private set; }
	public static int nMonGainStiffOnHeroDead { get; private set; }
	public static int nHeroGainSwiftOnHeroDead { get; private set; }
	public static int nHeroGainUndeadOnHeroDead { get; private set; }
	public static int nHeroFearOnEnter { get; private set; }
	public static int nHeroWeakOnEnter { get; private set; }
	public static int nHeroDazeOnEnter { get; private set; }
	public static int nHeroPoisonOnEnter { get; private set; }
	public static int nHeroCorruptOnEnter { get; private set; }
	public static int nHeroVunerableOnEnter { get; private set; }
	public static int nStiffAllOnMWRoomEnter { get; private set; }

	/// <summary>
	/// Works the bonuses out anew: the rates from 1 and the additions from 0, with the global trap
	/// bonuses of the value store; the soul store holds 100, and 100 more for each altar.
	/// </summary>
	public static void RefreshGlobalBonus()
	{
		// Multipliers start from 1, so with no bonus a base value multiplied by them stays
		// unchanged.
		fGoldBonus = 1f;
		fBonusNotoriety = 1f;
		fMonsterExpBonus = 1f;
		fFacilityExpBonus = 1f;
		fManaRegenBonus = 1f;
		fRechargeManaSpd = 1f;
		fUnitComposeExp = 1f;
		fMWComposeExp = 1f;
		fSlowTrapBonusDmg = 1f;
		// A flat step of 0.1, unlike the rates around it that start from 1.
		fRoomPowerUpPerUpgrade = 0.1f;
		// One plus the stored rate: a stored 0.25 gives 1.25, and a stored 0 leaves the rate at 1.
		fTrapBonusDmgRate = 1f + GetFloat(ValueKey.eTrapDamageRate);
		// Used as stored with no base of 1, so 0 adds nothing; the same holds for the buff rate
		// below.
		fTrapBonusDmg = GetFloat(ValueKey.eTrapDamage);
		fTrapBonusBuffRate = GetFloat(ValueKey.eTrapBuffRate);
		// Counts the blueprint areas whose room is an altar, so 2 altars give 100 + 100 × 2 = 300
		// and an empty blueprint gives 100. This needs current set and each area's room present in
		// BData.
		nDungeonMaxSoul = 100 + 100 * current.dictAreaBlueprint.Values.Count(data => BData.GetRoom(data.eRoomID).bAlter);
	}
}
