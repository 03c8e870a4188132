using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using CC;
using UnityEngine;

/// <summary>
/// The game's tables, read once from the JSON text assets under Resources/Data.
/// </summary>
public static class BData
{
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

	static readonly Dictionary<string, string> dictString = Load<Dictionary<string, string>>("String");

	public static Dictionary<short, UnitData> dictUnit = Load<List<UnitData>>("Unit").ToDictionary(data => data.sID);

	static T Load<T>(string strTable)
	{
		return JsonSerializer.Deserialize<T>(Resources.Load<TextAsset>("Data/" + strTable).text, options);
	}

	/// <summary>
	/// The text of a key; the key itself where the table has none, since some names are shown both raw and through the table.
	/// </summary>
	public static string GetStrings(string strKey)
	{
		string str;
		return dictString.TryGetValue(strKey, out str) ? str : strKey;
	}
}
