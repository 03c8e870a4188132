// The start: a console host doing the engine's part. It holds the scene table, loads the first scene,
// steps frames and reads one command a line: wait S, tap, key K, call OBJECT METHOD [ARG], show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>The scene table: each scene's root components, and the item counts of the lists its data holds.</summary>
	public static void SceneTable()
	{
		Engine.dictScene["0_Start"] = new[] { typeof(GPGSMgr), typeof(SaveManager), typeof(pageStart) };
		Engine.dictScene["1_Title"] = new[] { typeof(pageTitle) };
		Engine.dictScene["2_Defence"] = new[] { typeof(pageDefence), typeof(Shutter), typeof(GetRelic) };
		// The defence scene holds four message boxes at the top, and a first item in the pools the code starts empty.
		Engine.dictListSize["pageDefence.listMessageBox"] = 4;
		foreach (string strPool in new[] { "listBattleText", "listBuffText", "listGameMsgBox", "listSelectedRoomExchangeItem" })
			Engine.dictListSize["pageDefence." + strPool] = 1;
		// The difficulty page has a row for each level of a tier.
		Engine.dictListSize["PopupDifficult.textDiffDescRight"] = Engine.dictListSize["PopupDifficult.textDiffDescLeft"] = 10;
		// The encyclopedia has seven tabs; the battle information a slot for each of the demon lord's four powers.
		Engine.dictListSize["PopupDic.btList"] = Engine.dictListSize["PopupDic.goTabs"] = 7;
		Engine.dictListSize["PopupBattleInfo.listMWPowerItem"] = Engine.dictListSize["PopupBattleInfo.listMWPowerDesc"] = 4;
		// The special modification lists hold an entry for each room and each monster that a recipe makes, named in its main slot.
		Engine.dictListValue["pageDefence.listSpecialModiList"] = ("itemMain.strRoomKey",
			BData.dictRoomKind.Values.Where(room => room.listRecipe.Count > 0).Select(room => (object)room.eRoomKey.ToString()).ToArray());
		Engine.dictListValue["pageDefence.listSpecialMonsterModiList"] = ("itemMain.sUnitID",
			BData.dictUnit.Values.Where(unit => unit.listRecipe.Count > 0).Select(unit => (object)unit.sID).ToArray());
	}

	static void Main()
	{
		SceneTable();
		SceneManager.LoadScene("0_Start");
		Engine.Step();

		string strLine;
		while ((strLine = Console.ReadLine()) != null)
		{
			string[] arr = strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (arr.Length == 0) continue;
			try
			{
				switch (arr[0])
				{
					case "wait": Engine.Run(float.Parse(arr[1], CultureInfo.InvariantCulture)); break;
					case "tap": Engine.Tap(); Engine.Step(); break;
					case "key": Engine.Key(Enum.Parse<KeyCode>(arr[1])); Engine.Step(); break;
					case "call": Call(arr); Engine.Step(); break;
					case "show": Show(); break;
					case "quit": return;
					default: Console.WriteLine("unknown command: " + arr[0]); break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	/// <summary>What a Button wired in the inspector does: a public method of a component found by class or object name, OBJECT[i] for the i-th.</summary>
	static void Call(string[] arr)
	{
		string strObject = arr[1];
		int nIndex = 0;
		int nBracket = strObject.IndexOf('[');
		if (nBracket > 0)
		{
			nIndex = int.Parse(strObject.Substring(nBracket + 1).TrimEnd(']'));
			strObject = strObject.Substring(0, nBracket);
		}
		int nArgs = arr.Length > 3 ? 1 : 0;
		var listFound = new List<(MonoBehaviour, MethodInfo)>();
		foreach (var mb in Engine.Roots().SelectMany(go => go.GetComponentsInChildren<MonoBehaviour>()))
		{
			if (mb.GetType().Name != strObject && mb.gameObject.name != strObject) continue;
			// The optional parameters take their defaults, as a Button's call does.
			var method = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(m => m.Name == arr[2]
				&& m.GetParameters().Count(p => !p.IsOptional) <= nArgs && m.GetParameters().Length >= nArgs);
			if (method != null) listFound.Add((mb, method));
		}
		if (nIndex >= listFound.Count)
		{
			Console.WriteLine("no " + arr[1] + " with a method " + arr[2]);
			return;
		}
		var (target, found) = listFound[nIndex];
		object[] args = found.GetParameters().Select((p, i) => i < nArgs ? Arg(arr[3], p.ParameterType) : p.DefaultValue).ToArray();
		found.Invoke(target, args);
	}

	static object Arg(string str, Type type)
	{
		if (type.IsEnum) return Enum.Parse(type, str);
		return Convert.ChangeType(str, type, CultureInfo.InvariantCulture);
	}

	/// <summary>The screen as text: active Texts (with their alpha where it isn't 1) and whether their object or its parent is a Button,
	/// the rooms and units of the dungeon, and Images in the middle of a fade.</summary>
	static void Show()
	{
		foreach (var go in Engine.Roots())
			Show(go, go.name);
	}

	static void Show(GameObject go, string strPath)
	{
		if (!go.activeInHierarchy) return;
		// GetComponents, as GetComponent would add what a blank stand-in object lacks.
		var text = go.GetComponents<Text>().FirstOrDefault();
		if (text != null && text.enabled && text.text != "")
		{
			var button = go.GetComponents<Button>().FirstOrDefault() ?? go.transform.parent?.gameObject.GetComponents<Button>().FirstOrDefault();
			string strButton = button == null ? "" : button.enabled && button.interactable ? " [button]" : " [button, off]";
			Console.WriteLine(strPath + ": \"" + text.text + "\"" + Alpha(text.color.a) + strButton);
		}
		// A page's own button without a text, such as a list's select button.
		else if (text == null && go.transform.parent?.parent == null && go.GetComponents<Button>().FirstOrDefault() is Button btnBare)
			Console.WriteLine(strPath + (btnBare.enabled && btnBare.interactable ? " [button]" : " [button, off]"));
		foreach (var room in go.GetComponents<Room>())
			Console.WriteLine(strPath + " [room " + room.eRoom + "]");
		foreach (var unit in go.GetComponents<Unit>())
			Console.WriteLine(strPath + " [unit " + unit.sUnitID + " " + BData.GetStrings(BData.GetUnit(unit.sUnitID).strName) + " HP " + Mathf.CeilToInt(unit.fCurrentHP) + "/" + Mathf.CeilToInt(unit.fFixMaxHP) + "]");
		var img = go.GetComponents<Image>().FirstOrDefault();
		if (img != null && img.enabled && img.color.a > 0f && img.color.a < 1f)
			Console.WriteLine(strPath + " [image]" + Alpha(img.color.a));
		foreach (Transform child in go.transform)
			Show(child.gameObject, strPath + "/" + child.gameObject.name);
	}

	static string Alpha(float fAlpha)
	{
		return fAlpha == 1f ? "" : " (alpha " + fAlpha.ToString("0.00", CultureInfo.InvariantCulture) + ")";
	}
}
