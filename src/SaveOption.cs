/*
 * New objects start from the field initializers: both volumes at 1, the effect, damage, buff and
 * power displays on, and both recipe grades at 100.
 */
using System;
using System.Collections.Generic;

namespace CC
{
	/// <summary>
	/// The player's settings, saved apart from the run.
	/// </summary>
	[Serializable]
	public class SaveOption
	{
		public int nLanguage;
		public bool bMute;
		/// <summary>
		/// PopupMenu prints this with format P0, so 1 reads as 100 percent.
		/// </summary>
		public float fBgmVolume = 1f;
		public float fEffectVolume = 1f;
		public bool bShowEffect = true;
		public bool bShowDmageText = true;
		public bool bShowBuffText = true;
		public bool bShowPowerDesc = true;
		public bool bAutoGold;
		public bool bAutoSoul;
		public bool isAutoMWAtk;
		public PowerKey eLastPower;
		public int nViewRecipeGradeMon = 100;
		public int nViewRecipeGradeRoom = 100;
		public Dictionary<string, SortMgr.SortType> dictSorting = new Dictionary<string, SortMgr.SortType>();
	}
}
