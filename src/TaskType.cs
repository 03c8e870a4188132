/*
 * Two task kinds: eNone, the default zero value, and eSub.
 */
namespace CC
{
	public enum TaskType
	{
		eNone,
		eSub,
	}
}
