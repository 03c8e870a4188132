namespace CC
{
	public enum SkillType
	{
		eDamaged,
		eDmgNDeal,
		eDungeonVisit,
	}
}
