// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour). Not Unity: it keeps the hierarchy and the life cycle the game's scripts rely on,
// driven by the player loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string strName;
		internal bool bDestroyed;

		// A component's name is its object's, as in Unity.
		public string name
		{
			get { return this is Component c && c.gameObject != null ? c.gameObject.strName : strName; }
			set { if (this is Component c && c.gameObject != null) c.gameObject.strName = value; else strName = value; }
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool bNullA = a is null || a.bDestroyed;
			bool bNullB = b is null || b.bDestroyed;
			if (bNullA || bNullB) return bNullA && bNullB;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object obj ? this == obj : o == null && bDestroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		/// <summary>Clones the object tree of a GameObject or a component's GameObject, then wakes the copy.</summary>
		public static Object Instantiate(Object original)
		{
			// Any other object is handed back as the same instance, where Unity would copy it.
			if (!(original is GameObject) && !(original is Component))
				return original;
			var goSrc = original as GameObject ?? ((Component)original).gameObject;
			var dictMap = new Dictionary<Object, Object>();
			var goNew = CloneTree(goSrc, dictMap);
			foreach (var kv in dictMap)
				if (kv.Value is MonoBehaviour mb)
					Serialization.Remap(mb, dictMap);
			goNew.name = goSrc.name + "(Clone)";
			// A copy of an object in a scene joins the original's parent, where Unity's
			// one-argument Instantiate puts the copy at the root.
			goNew.transform.SetParent(goSrc.bAsset ? null : goSrc.transform.parent);
			Engine.Wake(dictMap.Values.OfType<MonoBehaviour>().ToList());
			return dictMap[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> dictMap)
		{
			var go = new GameObject(src.name, false);
			go.activeSelf = src.activeSelf;
			go.bBlank = src.bBlank;
			dictMap[src] = go;
			dictMap[src.transform] = go.transform;
			go.transform.CopyFrom(src.transform);
			foreach (var c in src.listComponent)
			{
				if (c is Transform) continue;
				var copy = (Component)c.Clone();
				copy.gameObject = go;
				go.listComponent.Add(copy);
				dictMap[c] = copy;
			}
			foreach (var child in src.transform.listChild)
			{
				CloneTree(child.gameObject, dictMap).transform.SetParent(go.transform);
			}
			return go;
		}

		/// <summary>Marks the object destroyed at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (obj != null) Engine.listDestroy.Add(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Given a child object, this keeps its whole root hierarchy, where Unity accepts only
			// root objects and warns about the rest.
			if (go != null) go.transform.root.gameObject.bKeep = true;
		}

		internal virtual void DestroyNow() { bDestroyed = true; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> listComponent = new List<Component>();
		internal bool bAsset;
		internal bool bKeep;
		// A blank prefab from Resources, and its copies: a component asked for and missing is added.
		internal bool bBlank;
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string strName, bool bRegister)
		{
			name = strName;
			transform = new RectTransform();
			transform.gameObject = this;
			listComponent.Add(transform);
			if (bRegister) Engine.listRoot.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return !bAsset && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool bActive)
		{
			if (activeSelf == bActive) return;
			var listBefore = Engine.Behaviours(this).Where(mb => mb.bAwoken && mb.isActiveAndEnabled).ToList();
			activeSelf = bActive;
			if (bActive)
				Engine.Wake(Engine.Behaviours(this).ToList());
			else
				foreach (var mb in listBefore)
				{
					mb.StopAllCoroutines();
					Engine.Call(mb, "OnDisable");
				}
		}

		public T GetComponent<T>()
		{
			var c = listComponent.FirstOrDefault(c => c is T && !c.bDestroyed);
			if (c == null && bBlank && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
			{
				// A component of a base class that it carries becomes the one asked for, its fields kept.
				var cBase = listComponent.OfType<MonoBehaviour>().FirstOrDefault(b => typeof(T).IsSubclassOf(b.GetType()) && !b.bDestroyed);
				var list = Serialization.Create(this, typeof(T));
				c = listComponent[listComponent.Count - 1];
				if (cBase != null)
				{
					Serialization.CopyFields(cBase, (MonoBehaviour)c);
					listComponent.Remove(cBase);
					cBase.DestroyNow();
				}
				Engine.Wake(list);
			}
			return (T)(object)c;
		}
		public T[] GetComponents<T>() { return listComponent.Where(c => c is T && !c.bDestroyed).Cast<T>().ToArray(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			if (!includeInactive && !activeInHierarchy && !bAsset) return list.ToArray();
			list.AddRange(GetComponents<T>());
			foreach (var child in transform.listChild)
				if (includeInactive || child.gameObject.activeSelf)
					list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = AddComponentAsleep(type);
			if (c is MonoBehaviour mb) Engine.Wake(new List<MonoBehaviour> { mb });
			return c;
		}

		internal Component AddComponentAsleep(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			listComponent.Add(c);
			return c;
		}

		internal override void DestroyNow()
		{
			base.DestroyNow();
			foreach (var c in listComponent) c.DestroyNow();
			foreach (var child in transform.listChild.ToList()) child.gameObject.DestroyNow();
			transform.parent?.listChild.Remove(transform);
			Engine.listRoot.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		internal virtual object Clone() { return MemberwiseClone(); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentNode;
		internal readonly List<Transform> listChild = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>The position in the world: the parents' positions added, their scales applied.</summary>
		public Vector3 position
		{
			// Here and in the setter, parent rotations are ignored, where Unity also rotates the
			// local position by them.
			get
			{
				if (parentNode == null) return localPosition;
				Vector3 vParent = parentNode.position, vScale = parentNode.lossyScale;
				return new Vector3(vParent.x + localPosition.x * vScale.x, vParent.y + localPosition.y * vScale.y, vParent.z + localPosition.z * vScale.z);
			}
			set
			{
				if (parentNode == null) { localPosition = value; return; }
				Vector3 vParent = parentNode.position, vScale = parentNode.lossyScale;
				localPosition = new Vector3((value.x - vParent.x) / vScale.x, (value.y - vParent.y) / vScale.y, (value.z - vParent.z) / vScale.z);
			}
		}

		Vector3 lossyScale
		{
			get
			{
				if (parentNode == null) return localScale;
				Vector3 v = parentNode.lossyScale;
				return new Vector3(v.x * localScale.x, v.y * localScale.y, v.z * localScale.z);
			}
		}

		public Transform parent
		{
			get { return parentNode; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return parentNode == null ? this : parentNode.root; } }
		public IEnumerator GetEnumerator() { return listChild.ToList().GetEnumerator(); }

		public void SetParent(Transform tParent, bool worldPositionStays = true)
		{
			Vector3 vWorld = position;
			if (parentNode != null) parentNode.listChild.Remove(this);
			else Engine.listRoot.Remove(gameObject);
			parentNode = tParent;
			if (tParent != null) tParent.listChild.Add(this);
			else if (!gameObject.bAsset) Engine.listRoot.Add(gameObject);
			// Only the world position is kept, where Unity also adjusts local rotation and scale
			// so they stay the same in the world.
			if (worldPositionStays) position = vWorld;
		}

		internal virtual void CopyFrom(Transform t)
		{
			localPosition = t.localPosition;
			localScale = t.localScale;
			localRotation = t.localRotation;
		}
	}

	/// <summary>Every object of the stand-in carries a RectTransform, as a UI object does in Unity.</summary>
	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		public Vector2 sizeDelta;
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }

		// With no parent rect to measure against, the anchored position is the local position.
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
			set { Vector2 d = value - offsetMin; sizeDelta = sizeDelta - d; anchoredPosition = anchoredPosition + new Vector2(d.x * (1f - pivot.x), d.y * (1f - pivot.y)); }
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + new Vector2(sizeDelta.x * (1f - pivot.x), sizeDelta.y * (1f - pivot.y)); }
			set { Vector2 d = value - offsetMax; sizeDelta = sizeDelta + d; anchoredPosition = anchoredPosition + new Vector2(d.x * pivot.x, d.y * pivot.y); }
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			// Sets sizeDelta outright, which matches Unity only when anchorMin equals anchorMax;
			// Unity measures stretched anchors against the parent's rect.
			if (axis == Axis.Horizontal) sizeDelta.x = size;
			else sizeDelta.y = size;
		}

		internal override void CopyFrom(Transform t)
		{
			base.CopyFrom(t);
			var rt = (RectTransform)t;
			sizeDelta = rt.sizeDelta;
			anchorMin = rt.anchorMin;
			anchorMax = rt.anchorMax;
			pivot = rt.pivot;
		}
	}

	public class Behaviour : Component
	{
		bool bEnabled = true;
		public bool enabled
		{
			get { return bEnabled; }
			set
			{
				if (bEnabled == value) return;
				bEnabled = value;
				if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy && mb.bAwoken)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return bEnabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool bAwoken;
		internal bool bStarted;

		internal override object Clone() { return Serialization.Copy(this); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Nothing checks that the object is active, where Unity refuses, with an error, to
			// start a coroutine on an inactive object.
			var co = new Coroutine(this, routine);
			Engine.listCoroutine.Add(co);
			co.Resume();
			return co;
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.bDone = true; }

		public void StopAllCoroutines()
		{
			foreach (var co in Engine.listCoroutine)
				if (co.owner == this) co.bDone = true;
		}
	}
}
