using System.Collections.Generic;
using CC;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class GC
{
	// The run's save; a new one until SaveManager loads the device's.
	public static SaveData current = new SaveData();
	public static SaveOption option = new SaveOption();

	#region Value store
	// Int, Long and Float are separate stores under the same keys; a key that was never set reads 0,
	// and a set key is in the save data.
	public static int GetInt(ValueKey eKey)
	{
		int nValue;
		return current.dictIntValues.TryGetValue(eKey, out nValue) ? nValue : 0;
	}

	public static void SetInt(ValueKey eKey, int nValue) { current.dictIntValues[eKey] = nValue; }
	public static void AddInt(ValueKey eKey, int nValue) { SetInt(eKey, GetInt(eKey) + nValue); }

	public static long GetLong(ValueKey eKey)
	{
		long nValue;
		return current.dictLongValues.TryGetValue(eKey, out nValue) ? nValue : 0;
	}

	public static void SetLong(ValueKey eKey, long nValue) { current.dictLongValues[eKey] = nValue; }

	/// <summary>
	/// Adds to the value and returns the new total, so it also hands out the next uID.
	/// </summary>
	public static long AddLong(ValueKey eKey, long nValue = 1)
	{
		SetLong(eKey, GetLong(eKey) + nValue);
		return GetLong(eKey);
	}

	public static float GetFloat(ValueKey eKey)
	{
		float fValue;
		return current.dictFloatValues.TryGetValue(eKey, out fValue) ? fValue : 0f;
	}

	public static void SetFloat(ValueKey eKey, float fValue) { current.dictFloatValues[eKey] = fValue; }
	public static void AddFloat(ValueKey eKey, float fValue) { SetFloat(eKey, GetFloat(eKey) + fValue); }

	// A flag is kept in the int store as 0 or 1.
	public static bool GetBool(ValueKey eKey) { return GetInt(eKey) != 0; }
	public static void SetBool(ValueKey eKey, bool bValue) { SetInt(eKey, bValue ? 1 : 0); }
	#endregion

	#region Currencies and their reference copies
	// The reference copies are written only by the setters below; a save whose values and copies
	// disagree is taken as tampered with.
	public static ObscuredLong nRefGold;
	public static ObscuredLong uRefSoul;
	public static ObscuredInt nRefDay;

	// The defence page redraws its top bar when gold or soul change.
	static void RefreshTopBar()
	{
		if (pageDefence.obj != null)
			pageDefence.obj.bRefreshTopbar = true;
	}

	public static long nGold
	{
		get { return GetLong(ValueKey.eGold); }
		set { SetLong(ValueKey.eGold, value); nRefGold = value; RefreshTopBar(); }
	}

	public static long uSoul
	{
		get { return GetLong(ValueKey.eSoul); }
		set { SetLong(ValueKey.eSoul, value); uRefSoul = value; RefreshTopBar(); }
	}

	public static int nDay
	{
		get { return current.nDay; }
		set { current.nDay = value; nRefDay = value; RefreshTorture(); }
	}

	public static int nDungeonMaxSoul
	{
		get { return GetInt(ValueKey.eMaxSoul); }
		set { SetInt(ValueKey.eMaxSoul, value); }
	}

	public static long uMaseog
	{
		get { return current.uMaseog; }
		set { current.uMaseog = value; }
	}

	// The maseog each user rebirth level gives.
	public static int nLvMaseog = 10;

	public static long nRebirthPt
	{
		get { return current.nRebirthPt; }
		set { current.nRebirthPt = value; }
	}

	// The tamper flag: while it is set, nothing is saved.
	public static bool isVIP { get; private set; }
	public static void SetVIP(bool bVIP) { isVIP = bVIP; }
	#endregion
}
