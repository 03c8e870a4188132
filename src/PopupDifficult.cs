/*
 * Describes a difficulty level. Init looks up the given level and lists every level of the same
 * type in two aligned text columns: levels up to the current one appear in white and higher ones
 * in dark red. Init then sets the title, shown number, badge sprite and experience bonus from that
 * type. Escape or OnClick close the page through UIMgr, and OnClickHeroUpgrade opens the hero
 * upgrade page on top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CC;

public class PopupDifficult : UIPage {
	public Text textDiffTitle;
	public Text textDiffNum;
	public Text textDiffBonus;
	public Image imgDiffBat;
	public Text[] textDiffDescRight;
	public Text[] textDiffDescLeft;

	public GameObject goHeroUpgrade;
	public GameObject goHeroCard;
	
	// Use this for initialization
	protected override void Awake() {
		base.Awake();
	}

	protected override void Update()
	{
		base.Update();
		if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
		{
			UIMgr.RemoveTop();
		}
	}

	/// <summary>
	/// Each row pairs a level number on the left with its description on the right.
	/// </summary>
	public void Init(int nDiff, bool bHeroUpg) {
		goHeroUpgrade.SetActive(bHeroUpg);
		DifficultData dataCurrent = BData.GetDifficultData(nDiff);
		// Rows follow the enumeration order of dictDifficult, and the code below indexes this list
		// by level number, so index and level are expected to match.
		List<DifficultData> list = new List<DifficultData>(BData.dictDifficult.Values);

		// Both arrays are cleared using the left array's length, and nIdx fills them in step. Each
		// needs one element per level of the current type.
		for(int i=0;i<textDiffDescLeft.Length;i++) {
			textDiffDescRight[i].text = string.Empty;
			textDiffDescLeft[i].text = string.Empty;
		}

		int nIdx = 0;
		for(int i=0;i<list.Count;i++) {
			// 리스트에 NONE이 있음(인덱스오류 방지를 위해)
			if(i == 0) {
				continue;
			}

			// 현재상태와 다른 타입의 난이도는 무시
			if(list[i].eType != dataCurrent.eType) {
				continue;
			}
			
			// With current level 12 and same-type levels 11 to 14, levels 11 and 12 are white and
			// 13 and 14 dark red.
			if(list[i].nLevel <= dataCurrent.nLevel) {
				textDiffDescRight[nIdx].text = "<color='white'>";
				textDiffDescLeft[nIdx].text = "<color='white'>";
			} else {
				textDiffDescRight[nIdx].text = "<color='#7A0000'>";
				textDiffDescLeft[nIdx].text = "<color='#7A0000'>";
			}
			textDiffDescRight[nIdx].text += list[i].strDesc + "</color>\n";
			// The numbering rule comes from the type of the entry at the current level's index.
			if(list[dataCurrent.nLevel].eType == DifficultType.eNormal) {
				textDiffDescLeft[nIdx].text += list[i].nLevel.ToString("N0") + ".</color>\n";
			} else if(list[dataCurrent.nLevel].eType == DifficultType.eHard) {
				textDiffDescLeft[nIdx].text += list[i].nLevel.ToString("N0") + ".</color>\n";
			} else if(list[dataCurrent.nLevel].eType == DifficultType.eOrdeal) {
				// Ordeal levels are shown minus 10 and Legend levels minus 20, so Legend level 23
				// reads "3."; Normal and Hard are shown as stored.
				textDiffDescLeft[nIdx].text += (list[i].nLevel - 10).ToString("N0") + ".</color>\n";
			} else if(list[dataCurrent.nLevel].eType == DifficultType.eLegend) {
				textDiffDescLeft[nIdx].text += (list[i].nLevel - 20).ToString("N0") + ".</color>\n";
			}

			nIdx++;
		}

		if(dataCurrent.eType == DifficultType.eNormal)
			textDiffTitle.text = BData.GetStrings("UI0191");
		else if(dataCurrent.eType == DifficultType.eHard)
			textDiffTitle.text = BData.GetStrings("UI0192");
		else if(dataCurrent.eType == DifficultType.eOrdeal)
			textDiffTitle.text = BData.GetStrings("UI0305");
		else if(dataCurrent.eType == DifficultType.eLegend)
			textDiffTitle.text = BData.GetStrings("ui_legend");

		if(dataCurrent.eType == DifficultType.eNormal)
			textDiffNum.text = dataCurrent.nLevel.ToString("N0");
		else if(dataCurrent.eType == DifficultType.eHard)
			textDiffNum.text = dataCurrent.nLevel.ToString("N0");
		else if(dataCurrent.eType == DifficultType.eOrdeal)
			textDiffNum.text = (dataCurrent.nLevel - 10).ToString("N0");
		else if(dataCurrent.eType == DifficultType.eLegend)
			textDiffNum.text = (dataCurrent.nLevel - 20).ToString("N0");

		if(dataCurrent.eType == DifficultType.eNormal)
			imgDiffBat.sprite = ResourceMgr.GetEtcSprite("level_0");
		else if(dataCurrent.eType == DifficultType.eHard)
			imgDiffBat.sprite = ResourceMgr.GetEtcSprite("level_1");
		else if(dataCurrent.eType == DifficultType.eOrdeal)
			imgDiffBat.sprite = ResourceMgr.GetEtcSprite("level_2");
		else if(dataCurrent.eType == DifficultType.eLegend)
			imgDiffBat.sprite = ResourceMgr.GetEtcSprite("level_3");

		// "P0" formats fExp as a whole percentage, so 0.25 shows as 25 percent, with the symbol
		// placement following the current culture.
		textDiffBonus.text = "(" + BData.GetStrings("UI0019") + " " + BData.GetStrings("UI0059") + " " + dataCurrent.fExp.ToString("P0") + ")";
	}
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
	}

	/// <summary>
	/// The upgrade page is added above this one, which stays underneath.
	/// </summary>
	public void OnClickHeroUpgrade() {
		UIMgr.AddPage("PopupHeroUpgrade");
	}

	public void OnClick() {
		UIMgr.RemoveTop();
	}
}
