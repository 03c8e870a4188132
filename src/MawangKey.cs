/*
 * The demon lords, by which MawangData and MWRebirthCharData are keyed.
 */
namespace CC
{
	public enum MawangKey
	{
		eMWTest,
		eMWTest2,
		eMWTest3,
		eMWTest4,
		eMWTest5,
		eMWTest6,
		eMWTest7,
	}
}
