/*
 * Cycles a sort button through a caller-supplied list of sort types, shows the localized label of
 * the current one, and sorts monster or prisoner lists by it. Init must come before Next. Every
 * label change also stores the choice through AddSorting, so the same key restores it at the next
 * Init. Both Sort overloads sort ascending and then reverse, which gives a descending order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SortMgr : MonoBehaviour 
{
	public enum SortType
	{
		eNone = -1,
		eHP = 0,
		eAtk,
		eDef,
		eLv,
		eGet,
		eGrade,
		eMental,
		eNonTraining,	// 수련 안된 유닛
		eNonBatch,	// 배치 안된 유닛
		eSID,
	}

	public Text textSort;
	public Button btn;

	[HideInInspector]
	public bool isInit = false;

	private SortType eNowSort;
	
	private List<SortType> list;

	private	int nIdx = 0;
	private string strCmd;


	/// <summary>
	/// A new list is built on each access, so a caller that changes it doesn't affect later
	/// callers.
	/// </summary>
	public List<SortType> listMonsterSortStan
	{
		get
		{
			return new List<SortType>
			{
				SortType.eHP,
				SortType.eAtk,
				SortType.eDef,
				SortType.eLv,
				SortType.eGet,
				SortType.eGrade,
				SortType.eSID,
			};
		}
	}

	public List<SortType> listPrisonerSrotStan
	{
		get
		{
			return new List<SortType>
			{
				SortType.eGet,
				SortType.eGrade,
				SortType.eMental,
				SortType.eSID,
			};
		}
	}

	public void Init( List<SortType> _list, SortType eStart = SortType.eNone, string _strCmd = "" )
	{

		if( _list == null )
			return;

		
		list 		= _list;
		strCmd		= _strCmd;

		// The starting sort is, in order: an explicit eStart found in the list, then the choice
		// saved for strCmd if it is still in the list, then the first entry, which requires a
		// non-empty list.
		if( eStart != SortType.eNone && list.Contains( eStart ) ) 
		{
			eNowSort	= eStart;
		}
		else if( GC.GetSorting( strCmd ) != SortType.eNone 
				&& list.Contains( GC.GetSorting( strCmd ) ) )
		{
			eNowSort	= GC.GetSorting( strCmd );
		}
		else
		{
			eNowSort	= list[0];
		}

		nIdx		= list.IndexOf( eNowSort );

		isInit 		= true;
		

		SetText ();
	}

	public void Next()
	{
		if( isInit == false )
			return;

		nIdx ++;
		// Wraps past the end: with four types, index 3 advances to 0.
		if( nIdx < 0 || nIdx >= list.Count )
			nIdx	= 0;

		eNowSort	= list[nIdx];

		SetText ();
	}

	public void AddSorting()
	{
		// An empty key means the choice is not saved.
		if( strCmd.Length == 0 )
		{
			return;
		}

		GC.AddSorting( strCmd, eNowSort );
	}

	public void Sort( List<CC.PlayerMonsterData> listData )
	{
		listData.Sort(
			delegate( CC.PlayerMonsterData x, CC.PlayerMonsterData y)
			{
				// Base stats are recomputed for both units on every comparison.
				var xStat 	= GC.GetBaseStat( x, x.bUpgrade, 0, false );
				var yStat	= GC.GetBaseStat( y, y.bUpgrade, 0, false );
				switch( eNowSort )
				{
					case SortType.eHP :
						return xStat.fCalcHP.CompareTo( yStat.fCalcHP );

					case SortType.eAtk :
						return xStat.fCalcAtk.CompareTo( yStat.fCalcAtk );
					
					case SortType.eDef :
						return xStat.fCalcDef.CompareTo( yStat.fCalcDef );

					case SortType.eLv :
						return x.nLevel.CompareTo( y.nLevel );

					case SortType.eGet :
						return x.uID.CompareTo( y.uID );

					case SortType.eGrade :
						return x.byGrade.CompareTo( y.byGrade );

					case SortType.eNonTraining :
						return x.bUpgrade.CompareTo( y.bUpgrade );

					case SortType.eNonBatch :
						// Negated so that, after the final Reverse, units sort by uBattleArea
						// ascending.
						return x.uBattleArea.CompareTo( y.uBattleArea) * -1;

					case SortType.eSID :
						return x.sID.CompareTo( y.sID );

				}

				return 1;
			}
		);

		// Reversal turns the ascending comparison into descending order: HP values 10, 30, 20 end
		// up as 30, 20, 10.
		listData.Reverse();
	}

	public void Sort( List<CC.PlayerPrisonerData> listData )
	{
		listData.Sort(
			delegate( CC.PlayerPrisonerData x, CC.PlayerPrisonerData y)
			{
				var xU 	= BData.GetUnit( x.sID );
				var yU = BData.GetUnit( y.sID );
				switch( eNowSort )
				{
					case SortType.eGet :
						return x.uID.CompareTo( y.uID );

					case SortType.eGrade :
						return xU.byGrade.CompareTo( yU.byGrade );

					case SortType.eMental :
						// Tortured prisoners count as 0. The operands are swapped, so after
						// Reverse the lowest mental value comes first.
						var xPer = x.isTorture ? 0f : x.fMentalPer;
						var yPer = y.isTorture ? 0f : y.fMentalPer;
						return yPer.CompareTo( xPer );

					case SortType.eSID :
						return x.sID.CompareTo( y.sID );

				}

				return 1;
			}
		);

		listData.Reverse();
	}

	private void SetText()
	{	
		switch( eNowSort )
		{
			case SortType.eAtk :
				textSort.text = BData.GetStrings("UI0150");
			break;

			case SortType.eDef :
				textSort.text = BData.GetStrings("UI0151");
			break;

			case SortType.eGet :
				textSort.text = BData.GetStrings("UI0174");
			break;

			case SortType.eGrade :
				textSort.text = BData.GetStrings("UI0175");
			break;

			case SortType.eHP :
				textSort.text = BData.GetStrings("UI0149");
			break;

			case SortType.eLv :
				textSort.text = BData.GetStrings("UI0173");
			break;

			case SortType.eMental :
				textSort.text = BData.GetStrings("ui_sort_mental");
			break;

			case SortType.eNonTraining :
				textSort.text = BData.GetStrings("ui_sort_nontraining");
			break;

			case SortType.eNonBatch :
				textSort.text = BData.GetStrings("ui_sort_nonbatch");
			break;

			case SortType.eSID :
				textSort.text = BData.GetStrings("ui_sort_unit_kind");
			break;
		}

		AddSorting();
	}
}
