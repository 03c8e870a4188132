/*
 * Scene kinds with implicit values counting up from 0, with eNone first.
 */
namespace CC
{
	public enum SceneType
	{
		eNone,
		eDealers,
		eEvent,
		eMawangCompose,
		eMonsterCompose,
		eMonsterEquipmentChange,
		eMonsterEquipmentSetting,
		eMonsterLevelUp,
		eMonsterSkillChange,
		eRoomLevelUp,
		eStartOption,
	}
}
