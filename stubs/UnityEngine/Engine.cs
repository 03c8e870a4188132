// Stand-in for the Unity engine's player loop, time, input, coroutines and scene loading. Not Unity:
// the host (example/) or a test steps the frames and sets the input; scenes come from the host's
// scene table (scene name -> the components of its root objects) instead of scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Scene name to the components of its root objects, one root object each.</summary>
		public static readonly Dictionary<string, Type[]> dictScene = new Dictionary<string, Type[]>();
		/// <summary>How many items the scene gives a list field ("Type.field") that the code reads at fixed places or
		/// initialises empty; the scene's items replace the empty list, as Unity's data does. Other null lists get one.</summary>
		public static readonly Dictionary<string, int> dictListSize = new Dictionary<string, int>();
		/// <summary>A value the scene sets in each item of a list field ("Type.field"): the field's path inside an item
		/// ("slot.name") and one value an item; the list gets that many items.</summary>
		public static readonly Dictionary<string, (string strPath, object[] arrValue)> dictListValue = new Dictionary<string, (string, object[])>();
		public static float fStep = 1f / 60f;

		internal static readonly List<GameObject> listRoot = new List<GameObject>();
		internal static readonly List<Object> listDestroy = new List<Object>();
		internal static readonly List<Coroutine> listCoroutine = new List<Coroutine>();
		internal static string strPendingScene;

		/// <summary>Runs one frame: pending scene, Start, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
		public static void Step()
		{
			if (strPendingScene != null) LoadPendingScene();
			Time.frameCount++;
			Time.unscaledDeltaTime = fStep;
			Time.deltaTime = fStep * Time.timeScale;
			Time.unscaledTime += Time.unscaledDeltaTime;
			Time.time += Time.deltaTime;

			foreach (var mb in Live())
				if (!mb.bStarted && mb.isActiveAndEnabled)
				{
					mb.bStarted = true;
					Call(mb, "Start");
				}
			foreach (var mb in Live()) if (mb.bStarted) Call(mb, "Update");
			RunCoroutines(false);
			foreach (var mb in Live()) if (mb.bStarted) Call(mb, "LateUpdate");
			RunCoroutines(true);

			foreach (var obj in listDestroy.ToList()) DestroyNow(obj);
			listDestroy.Clear();
			listCoroutine.RemoveAll(co => co.bDone);
			Input.Clear();
		}

		/// <summary>Runs the frames of fSeconds of unscaled time.</summary>
		public static void Run(float fSeconds)
		{
			for (int n = Mathf.RoundToInt(fSeconds / fStep); n > 0; n--) Step();
		}

		public static void Tap() { Input.bMouseDown = Input.bMouseUp = true; }
		public static void Key(KeyCode key) { Input.setKeyDown.Add(key); }

		/// <summary>Destroys every object, kept ones too, and resets time and input.</summary>
		public static void Reset()
		{
			foreach (var go in listRoot.ToList()) go.DestroyNow();
			listDestroy.Clear();
			listCoroutine.Clear();
			dictScene.Clear();
			dictListSize.Clear();
			dictListValue.Clear();
			strPendingScene = null;
			Time.time = Time.unscaledTime = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			Input.Clear();
		}

		/// <summary>The live objects' roots, for the host's screen dump.</summary>
		public static List<GameObject> Roots() { return listRoot.Where(go => !go.bDestroyed).ToList(); }

		internal static List<MonoBehaviour> Live()
		{
			return listRoot.ToList().SelectMany(go => go.GetComponentsInChildren<MonoBehaviour>()).Where(mb => mb.isActiveAndEnabled).ToList();
		}

		internal static IEnumerable<MonoBehaviour> Behaviours(GameObject go)
		{
			return go.GetComponentsInChildren<MonoBehaviour>(true);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.bDestroyed) return;
			var go = obj as GameObject;
			foreach (var mb in go != null ? Behaviours(go).ToList() : new List<MonoBehaviour> { obj as MonoBehaviour })
			{
				if (mb == null || !mb.bAwoken) continue;
				if (mb.isActiveAndEnabled) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
				mb.StopAllCoroutines();
			}
			if (obj is Component c && !(obj is Transform)) c.gameObject.listComponent.Remove(c);
			obj.DestroyNow();
		}

		/// <summary>Awake then OnEnable for each component whose object is active, in the order given.</summary>
		internal static void Wake(List<MonoBehaviour> list)
		{
			foreach (var mb in list)
			{
				if (!mb.gameObject.activeInHierarchy || mb.bDestroyed) continue;
				if (!mb.bAwoken)
				{
					mb.bAwoken = true;
					Call(mb, "Awake");
				}
				if (mb.enabled) Call(mb, "OnEnable");
			}
		}

		static void LoadPendingScene()
		{
			string strScene = strPendingScene;
			strPendingScene = null;
			foreach (var go in listRoot.ToList())
				if (!go.bKeep) DestroyNow(go);
			var listNew = new List<MonoBehaviour>();
			foreach (var type in dictScene[strScene])
			{
				var go = new GameObject(type.Name);
				listNew.AddRange(Serialization.Create(go, type));
			}
			Wake(listNew);
		}

		static readonly Dictionary<(Type, string), MethodInfo> dictMethod = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Calls a message method (Awake, Update, ...) of any access, as Unity does; an exception is logged.</summary>
		internal static void Call(MonoBehaviour mb, string strMethod)
		{
			var key = (mb.GetType(), strMethod);
			if (!dictMethod.TryGetValue(key, out var method))
			{
				for (var t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(strMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				dictMethod[key] = method;
			}
			if (method == null) return;
			try
			{
				if (method.Invoke(mb, null) is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		static void RunCoroutines(bool bEndOfFrame)
		{
			foreach (var co in listCoroutine.ToList())
			{
				if (co.bDone || !co.Ready(bEndOfFrame)) continue;
				if (co.owner.bDestroyed || !co.owner.gameObject.activeInHierarchy) { co.bDone = true; continue; }
				try { co.Resume(); }
				catch (Exception e) { co.bDone = true; Debug.LogException(e); }
			}
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal bool bDone;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		int nFrame;
		float fResume;

		internal Coroutine(MonoBehaviour mb, IEnumerator routine)
		{
			owner = mb;
			stack.Push(routine);
		}

		internal bool Ready(bool bEndOfFrame)
		{
			switch (wait)
			{
				case WaitForEndOfFrame _: return bEndOfFrame;
				case WaitForSeconds _: return !bEndOfFrame && Time.time >= fResume;
				case WaitForSecondsRealtime _: return !bEndOfFrame && Time.unscaledTime >= fResume;
				case Coroutine co: return !bEndOfFrame && co.bDone;
				default: return !bEndOfFrame && Time.frameCount > nFrame;
			}
		}

		/// <summary>Runs the routine to its next yield; a yielded IEnumerator runs nested.</summary>
		internal void Resume()
		{
			while (stack.Count > 0 && !bDone)
			{
				var routine = stack.Peek();
				if (!routine.MoveNext()) { stack.Pop(); continue; }
				if (routine.Current is IEnumerator inner) { stack.Push(inner); continue; }
				wait = routine.Current;
				nFrame = Time.frameCount;
				if (wait is WaitForSeconds w) fResume = Time.time + w.fSeconds;
				if (wait is WaitForSecondsRealtime wr) fResume = Time.unscaledTime + wr.fSeconds;
				return;
			}
			bDone = true;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float fSeconds;
		public WaitForSeconds(float seconds) { fSeconds = seconds; }
	}

	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal readonly float fSeconds;
		public WaitForSecondsRealtime(float time) { fSeconds = time; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum KeyCode { Escape }

	/// <summary>Input for one frame, set by the host before the frame runs.</summary>
	public static class Input
	{
		internal static bool bMouseDown, bMouseUp;
		internal static readonly HashSet<KeyCode> setKeyDown = new HashSet<KeyCode>();

		public static bool GetMouseButtonDown(int button) { return button == 0 && bMouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && bMouseUp; }
		public static bool GetKeyDown(KeyCode key) { return setKeyDown.Contains(key); }

		internal static void Clear()
		{
			bMouseDown = bMouseUp = false;
			setKeyDown.Clear();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads the scene at the start of the next frame; one the host's table lacks is an error, as in Unity.</summary>
		public static void LoadScene(string sceneName)
		{
			if (!Engine.dictScene.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' is not in the host's scene table");
				return;
			}
			Engine.strPendingScene = sceneName;
		}
	}
}
