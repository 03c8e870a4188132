/*
 * Kinds of difficulty level, stored in DifficultData.eType.
 */
namespace CC
{
	public enum DifficultType
	{
		eAllGoddess,
		eGoddessHighWorld,
		eGoddessNormalGeneral,
		eGoddessNormalSpecial,
		eHard,
		eLegend,
		eNormal,
		eOrdeal,
	}
}
