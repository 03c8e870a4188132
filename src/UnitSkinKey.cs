/*
 * The keys of unit skins; eNone is this enum's only member.
 */
namespace CC
{
	public enum UnitSkinKey
	{
		eNone,
	}
}
