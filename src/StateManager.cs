/*
 * Holds an ordered list of states with a cursor and a one-step return point, for stepping forward
 * and backward. The nPoint setter clamps every write into the list. Because nIdx starts at -1 and
 * an empty list clamps it back to -1, the getters read -1 as uninitialized and return null.
 */
using System.Collections.Generic;
using UnityEngine;

public class StateManager : MonoBehaviour 
{
	List<object> listStates;

	public bool isInit;

	private int nIdx = -1;
	private int nPoint{
		get{ return nIdx; }
		set{ 
			if( value >= listStates.Count )
				nIdx = listStates.Count-1;
			else if( value < 0 )
				nIdx = 0;
			else
				nIdx = value;
		}
	}

	private int nBackupPoint = -1;

	public object nextState
	{
		get
		{
			if( nPoint == -1 )
				return null;

			// After backState or SetState, moving forward returns to the saved index instead of
			// stepping by one.
			if( nBackupPoint == -1 )
			{
				nPoint ++;
			}
			else 
			{
				nPoint = nBackupPoint;
			}

			nBackupPoint = -1;

			return listStates[nPoint];
		}
	}

	public object backState
	{
		get
		{
			if( nPoint == -1 )
				return null;
			nBackupPoint = nPoint;
			nPoint --;

			return listStates[nPoint];
		}
	}

	public object nowState
	{
		get
		{
			if( nPoint == -1 )
				return null;

			return listStates[nPoint];
		}
	}

	public void Init<T>( List<T> list )
	{
		listStates = new List<object>();
		for( int n =0; n < list.Count; n ++)
		{
			listStates.Add( list[n] );
		}

		nPoint = 0;
		nBackupPoint = -1;

		isInit	= true;
	}

	public bool IsLast( object obj )
	{
		if( this.nowState == null )
			return false;
		if( listStates.Count == 0 )
			return false;

		if( listStates[ listStates.Count-1 ] == obj )
		{
			return true;
		}

		return false;
	}

	public void SetState( object obj )
	{
		if( listStates == null || listStates.Count <= 0 )
			return;
		nBackupPoint = nPoint;
		// An object not in the list gives -1, which the setter clamps to 0.
		nPoint	= listStates.IndexOf( obj );
	}

	public void RemoveState( object obj )
	{
		if( listStates.Contains( obj ) == false )
			return;

		listStates.Remove( obj );
		// The setter clamps the cursor back onto the shorter list.
		nPoint	= nIdx;
	}

	public void AddState( object obj )
	{
		if( listStates.Contains( obj ) == true )
			return;

		listStates.Add( obj );
	}

	public void AddState( object obj, object objStan )
	{
		int nStanIdx = listStates.IndexOf( objStan );
		// A missing objStan means insertion at index 0, and unlike the one-argument overload,
		// duplicates are not rejected.
		listStates.Insert( nStanIdx + 1, obj );
	}

	public bool isContains( object obj )
	{
		return listStates.Contains( obj );
	}
}
