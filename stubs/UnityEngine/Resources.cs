// Stand-in for Unity's assets, log, application data and PlayerPrefs. Not Unity: a TextAsset is read
// from the game's Resources folder copied beside the build; art and sound are blank placeholders named
// after their path; a prefab is a blank object carrying the game's component of the same name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(Type, string), Object> dictCache = new Dictionary<(Type, string), Object>();

		public static T Load<T>(string path) where T : Object
		{
			var key = (typeof(T), path);
			if (!dictCache.TryGetValue(key, out var obj))
				dictCache[key] = obj = LoadNew(typeof(T), path);
			return (T)obj;
		}

		static Object LoadNew(Type type, string path)
		{
			string strName = Path.GetFileName(path);
			if (type == typeof(TextAsset))
			{
				string strDir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
				string strFile = Directory.Exists(strDir) ? Directory.GetFiles(strDir, strName + ".*").FirstOrDefault() : null;
				return strFile == null ? null : new TextAsset(File.ReadAllText(strFile)) { name = strName };
			}
			if (type == typeof(GameObject))
			{
				var go = new GameObject(strName, false) { bAsset = true, bBlank = true };
				var typeComponent = typeof(Resources).Assembly.GetTypes().FirstOrDefault(t => t.Name == strName && typeof(MonoBehaviour).IsAssignableFrom(t));
				if (typeComponent != null) Serialization.Create(go, typeComponent);
				return go;
			}
			return Placeholder(type, strName);
		}

		internal static Object Placeholder(Type type, string strName)
		{
			var obj = (Object)Activator.CreateInstance(type, true);
			obj.name = strName;
			return obj;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;

		/// <summary>No sound device: the request is logged.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("[sound] " + clip.name); }
	}

	public enum LogType { Error, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogException(Exception exception) { Write(exception, LogType.Exception); }

		static void Write(object message, LogType type)
		{
			Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
			// The stack trace handed to logMessageReceived is always empty here, where Unity
			// passes the caller's stack.
			Application.logMessageReceived?.Invoke(message?.ToString(), "", type);
		}
	}

	public enum SystemLanguage { Chinese, English, Japanese, Korean, ChineseSimplified, ChineseTraditional }

	public static class Application
	{
		public static string version = "1.0.0";
		/// <summary>
		/// Fixed to English, where Unity reports the language of the operating system.
		/// </summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static LogCallback logMessageReceived;

		/// <summary>GAME_DATA_DIR when set, else a folder under the user's local data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string strDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(strDir))
					strDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DungeonDefence");
				Directory.CreateDirectory(strDir);
				return strDir;
			}
		}
	}

	/// <summary>A key-value store kept in a JSON file under persistentDataPath, written on each change.</summary>
	public static class PlayerPrefs
	{
		static string strPath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, string> Read()
		{
			return File.Exists(strPath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(strPath)) : new Dictionary<string, string>();
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Read().TryGetValue(key, out var value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			var dict = Read();
			dict[key] = value;
			File.WriteAllText(strPath, JsonSerializer.Serialize(dict));
		}

		/// <summary>
		/// Values of all types share one string per key, so GetInt on a key set with SetString
		/// parses that text and throws if it is not a number; Unity keeps the types apart and
		/// returns the default.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { return int.Parse(GetString(key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture); }
		public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key, float defaultValue = 0f) { return float.Parse(GetString(key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
	}
}
