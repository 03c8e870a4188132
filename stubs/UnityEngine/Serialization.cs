// Stand-in for the scene and prefab data that Unity deserializes into components. Not Unity: each
// serialized field that is null gets a new child object named after the field, and a clone's
// references inside its tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	internal static class Serialization
	{
		/// <summary>Adds a component as a scene or a prefab does and fills its fields; returns the behaviours made, in order, not yet awake.
	/// The objects it makes are blank, like the Resources prefabs: a component asked for and missing is added.</summary>
		internal static List<MonoBehaviour> Create(GameObject go, Type type)
		{
			var list = new List<MonoBehaviour>();
			var c = go.AddComponentAsleep(type);
			if (c is MonoBehaviour mb)
			{
				list.Add(mb);
				Fill(mb, new HashSet<Type> { type }, list);
			}
			return list;
		}

		/// <summary>The fields Unity serializes; bShown leaves out those hidden from the inspector, which no scene sets.</summary>
		internal static IEnumerable<FieldInfo> Fields(Type type, bool bShown = true)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !(bShown && f.IsDefined(typeof(HideInInspector))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
						yield return f;
		}

		/// <summary>A new component of the same type, its own initial state, with the serialized fields copied.</summary>
		internal static MonoBehaviour Copy(MonoBehaviour mb)
		{
			var copy = (MonoBehaviour)Activator.CreateInstance(mb.GetType(), true);
			CopyFields(mb, copy);
			return copy;
		}

		/// <summary>Copies the serialized fields of mb's type to a component of that type or a subclass.</summary>
		internal static void CopyFields(MonoBehaviour mb, MonoBehaviour copy)
		{
			foreach (var f in Fields(mb.GetType(), false))
				f.SetValue(copy, f.GetValue(mb));
			copy.enabled = mb.enabled;
		}

		static bool IsOwn(Type type) { return type.Namespace == null || !type.Namespace.StartsWith("UnityEngine"); }

		static Type ElementType(Type type)
		{
			if (type.IsArray) return type.GetElementType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return type.GetGenericArguments()[0];
			return null;
		}

		static void Fill(MonoBehaviour mb, HashSet<Type> setChain, List<MonoBehaviour> list)
		{
			foreach (var f in Fields(mb.GetType()))
			{
				var value = f.GetValue(mb);
				if (typeof(Object).IsAssignableFrom(f.FieldType))
				{
					if ((Object)value == null) f.SetValue(mb, Make(mb.transform, f.Name, f.FieldType, setChain, list));
					continue;
				}
				var typeElement = ElementType(f.FieldType);
				// A list the code creates itself is the component's own, unless the scene table names it; else only null ones are filled.
				string strList = f.DeclaringType.Name + "." + f.Name;
				bool bValued = Engine.dictListValue.TryGetValue(strList, out var itemValue);
				bool bNamed = Engine.dictListSize.TryGetValue(strList, out int nSize) || bValued;
				if (bValued) nSize = itemValue.arrValue.Length;
				if (typeElement == null || !typeof(Object).IsAssignableFrom(typeElement) || (value != null && !(bNamed && ((ICollection)value).Count == 0)))
					continue;
				if (!bNamed) nSize = 1;
				var collection = f.FieldType.IsArray ? Array.CreateInstance(typeElement, nSize) : Activator.CreateInstance(f.FieldType);
				for (int i = 0; i < nSize; i++)
				{
					// A null list's one item is a template and starts hidden, as a pool's do; the scene's own lists show theirs.
					var element = Make(mb.transform, f.Name, typeElement, setChain, list);
					if (!bNamed)
						(element as GameObject ?? (element as Component)?.gameObject)?.SetActive(false);
					if (bValued)
						SetPath(element, itemValue.strPath, itemValue.arrValue[i]);
					if (collection is Array arr) arr.SetValue(element, i);
					else ((IList)collection).Add(element);
				}
				f.SetValue(mb, collection);
			}
		}

		/// <summary>Sets the field at a dotted path below an object, as the scene's data of a list item does.</summary>
		static void SetPath(object obj, string strPath, object value)
		{
			string[] arrName = strPath.Split('.');
			for (int i = 0; i < arrName.Length - 1; i++)
				obj = obj.GetType().GetField(arrName[i]).GetValue(obj);
			obj.GetType().GetField(arrName[arrName.Length - 1]).SetValue(obj, value);
		}

		static Object Make(Transform parent, string strName, Type type, HashSet<Type> setChain, List<MonoBehaviour> list)
		{
			if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
				return type.IsAbstract ? null : Resources.Placeholder(type, strName);
			var go = new GameObject(strName, false) { bBlank = true };
			go.transform.SetParent(parent, false);
			if (type == typeof(GameObject)) return go;
			if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
			if (type.IsAbstract) return null;
			var c = go.AddComponentAsleep(type);
			if (c is MonoBehaviour mb)
			{
				list.Add(mb);
				if (IsOwn(type) && !setChain.Contains(type))
					Fill(mb, new HashSet<Type>(setChain) { type }, list);
			}
			return c;
		}

		/// <summary>Points a clone's references at the copies made with it; its lists are its own.</summary>
		internal static void Remap(MonoBehaviour mb, Dictionary<Object, Object> dictMap)
		{
			object MapOne(object o) { return o is Object obj && dictMap.TryGetValue(obj, out var copy) ? copy : o; }
			foreach (var f in Fields(mb.GetType(), false))
			{
				var value = f.GetValue(mb);
				if (value is Object)
					f.SetValue(mb, MapOne(value));
				else if (value is Array arr)
				{
					var arrNew = (Array)arr.Clone();
					for (int i = 0; i < arrNew.Length; i++) arrNew.SetValue(MapOne(arrNew.GetValue(i)), i);
					f.SetValue(mb, arrNew);
				}
				else if (value is IList list && f.FieldType.IsGenericType)
				{
					var listNew = (IList)Activator.CreateInstance(f.FieldType);
					foreach (var o in list) listNew.Add(MapOne(o));
					f.SetValue(mb, listNew);
				}
			}
		}
	}
}
