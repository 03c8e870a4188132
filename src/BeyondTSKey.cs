/*
 * BData.GetBeyondData looks up a beyond stat by this key.
 */
namespace CC
{
	public enum BeyondTSKey
	{
	}
}
