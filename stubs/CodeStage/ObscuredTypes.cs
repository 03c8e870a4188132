// Stand-in for CodeStage Anti-Cheat Toolkit's obscured types and ObscuredPrefs. Not the toolkit: the
// values are kept plain (no in-memory encryption) and ObscuredPrefs stores through PlayerPrefs as is.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		private int hiddenValue;

		private ObscuredInt(int value) { hiddenValue = value; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.hiddenValue; }
		public static ObscuredInt operator ++(ObscuredInt value) { return new ObscuredInt(value.hiddenValue + 1); }
		public static ObscuredInt operator --(ObscuredInt value) { return new ObscuredInt(value.hiddenValue - 1); }
		// The value is kept plain, so there is no key to change.
		public void RandomizeCryptoKey() { }
		public string ToString(string format) { return hiddenValue.ToString(format); }
		public bool Equals(ObscuredInt o) { return hiddenValue == o.hiddenValue; }
		public override bool Equals(object o) { return o is ObscuredInt other && Equals(other); }
		public override int GetHashCode() { return hiddenValue.GetHashCode(); }
		public override string ToString() { return hiddenValue.ToString(); }
	}

	[Serializable]
	public struct ObscuredLong : IEquatable<ObscuredLong>
	{
		private long hiddenValue;

		private ObscuredLong(long value) { hiddenValue = value; }

		public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
		public static implicit operator long(ObscuredLong value) { return value.hiddenValue; }
		public static ObscuredLong operator ++(ObscuredLong value) { return new ObscuredLong(value.hiddenValue + 1); }
		public static ObscuredLong operator --(ObscuredLong value) { return new ObscuredLong(value.hiddenValue - 1); }
		/// <summary>
		/// Does nothing here, as in ObscuredInt; the toolkit re-encrypts the value under a new
		/// random key.
		/// </summary>
		public void RandomizeCryptoKey() { }
		public string ToString(string format) { return hiddenValue.ToString(format); }
		public bool Equals(ObscuredLong o) { return hiddenValue == o.hiddenValue; }
		public override bool Equals(object o) { return o is ObscuredLong other && Equals(other); }
		public override int GetHashCode() { return hiddenValue.GetHashCode(); }
		public override string ToString() { return hiddenValue.ToString(); }
	}

	[Serializable]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>
	{
		private float hiddenValue;

		private ObscuredFloat(float value) { hiddenValue = value; }

		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat value) { return value.hiddenValue; }
		public bool Equals(ObscuredFloat o) { return hiddenValue == o.hiddenValue; }
		public override bool Equals(object o) { return o is ObscuredFloat other && Equals(other); }
		public override int GetHashCode() { return hiddenValue.GetHashCode(); }
		public override string ToString() { return hiddenValue.ToString(); }
	}

	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		private bool hiddenValue;

		private ObscuredBool(bool value) { hiddenValue = value; }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.hiddenValue; }
		public bool Equals(ObscuredBool o) { return hiddenValue == o.hiddenValue; }
		public override bool Equals(object o) { return o is ObscuredBool other && Equals(other); }
		public override int GetHashCode() { return hiddenValue.GetHashCode(); }
		public override string ToString() { return hiddenValue.ToString(); }
	}

	[Serializable]
	public struct ObscuredByte : IEquatable<ObscuredByte>
	{
		private byte hiddenValue;

		private ObscuredByte(byte value) { hiddenValue = value; }

		public static implicit operator ObscuredByte(byte value) { return new ObscuredByte(value); }
		public static implicit operator byte(ObscuredByte value) { return value.hiddenValue; }
		public bool Equals(ObscuredByte o) { return hiddenValue == o.hiddenValue; }
		public override bool Equals(object o) { return o is ObscuredByte other && Equals(other); }
		public override int GetHashCode() { return hiddenValue.GetHashCode(); }
		public override string ToString() { return hiddenValue.ToString(); }
	}

	[Serializable]
	public struct ObscuredString : IEquatable<ObscuredString>
	{
		private string hiddenValue;

		private ObscuredString(string value) { hiddenValue = value; }

		public static implicit operator ObscuredString(string value) { return new ObscuredString(value); }
		public static implicit operator string(ObscuredString value) { return value.hiddenValue; }
		public bool Equals(ObscuredString o) { return string.Equals(hiddenValue, o.hiddenValue); }
		public override bool Equals(object o) { return o is ObscuredString other && Equals(other); }
		public override int GetHashCode() { return (hiddenValue ?? "").GetHashCode(); }
		public override string ToString() { return hiddenValue; }
	}

	public static class ObscuredPrefs
	{
		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
		public static string GetString(string key) { return PlayerPrefs.GetString(key, ""); }
	}
}
