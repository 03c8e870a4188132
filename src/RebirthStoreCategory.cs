/*
 * Category of a RebirthStorePackData; its sole member, eMaseog, is 0.
 */
namespace CC
{
	public enum RebirthStoreCategory
	{
		eMaseog,
	}
}
