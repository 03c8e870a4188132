/*
 * Torture tool keys; eNone marks a card that has no tool.
 */
namespace CC
{
	public enum TortureToolKey
	{
		eNone,
		eWhip,
	}
}
