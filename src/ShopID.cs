/*
 * Names the shop's entries; the enum holds two values.
 */
namespace CC
{
	public enum ShopID
	{
		eOriBoostPack,
		eTortureFullPack,
	}
}
