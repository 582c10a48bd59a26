// Stand-in for the Unity engine (UnityEngine): Object.Instantiate. Copies a GameObject hierarchy with
// its components and their field values; references into the copied hierarchy point into the copy,
// lists, arrays and plain objects are copied, other references are shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		public static GameObject Clone(GameObject original, Transform parent)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = null;
			Engine.Build(() =>
			{
				copy = CopyObjects(original, map, pairs);
				foreach (KeyValuePair<Component, Component> p in pairs)
					CopyFields(p.Key, p.Value, map);
				if (parent != null)
					copy.transform.SetParent(parent);
			});
			return copy;
		}

		private static GameObject CopyObjects(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.m_activeSelf = src.m_activeSelf;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				Component d = dst.AddComponent(c.GetType());
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (Transform child in src.transform.m_children)
				CopyObjects(child.gameObject, map, pairs).transform.SetParent(dst.transform);
			return dst;
		}

		private static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb)
				((Behaviour)dst).m_enabled = sb.m_enabled;
			foreach (FieldInfo f in FieldsOf(src.GetType()))
				f.SetValue(dst, Copy(f.GetValue(src), map));
		}

		/// <summary>The instance fields of the type and its bases below the engine's own object classes.</summary>
		private static FieldInfo[] FieldsOf(Type type)
		{
			if (s_fields.TryGetValue(type, out FieldInfo[] found))
				return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Unlike Unity, which copies only serialized fields, this copies every
					// instance field, private ones included; it skips only readonly value-type
					// fields.
					if (!f.IsInitOnly || !f.FieldType.IsValueType)
						list.Add(f);
				}
			}
			found = list.ToArray();
			s_fields[type] = found;
			return found;
		}

		private static object Copy(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			Type type = value.GetType();
			if (type.IsValueType || value is string || value is Type || value is Delegate || value is MemberInfo)
				return value;
			if (map.TryGetValue(value, out object mapped))
				return mapped;
			if (value is Object)
				return value;
			if (value is Array array)
			{
				Array a = Array.CreateInstance(type.GetElementType(), array.Length);
				map[value] = a;
				for (int i = 0; i < array.Length; i++)
					a.SetValue(Copy(array.GetValue(i), map), i);
				return a;
			}
			// Dictionaries are copied entry by entry here; Unity does not serialize them, so the
			// new component keeps what its initialiser made.
			if (value is IDictionary dict && type.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary d = (IDictionary)Activator.CreateInstance(type);
				map[value] = d;
				foreach (DictionaryEntry e in dict)
					d[e.Key] = Copy(e.Value, map);
				return d;
			}
			if (value is IList list && type.GetConstructor(Type.EmptyTypes) != null)
			{
				IList l = (IList)Activator.CreateInstance(type);
				map[value] = l;
				foreach (object o in list)
					l.Add(Copy(o, map));
				return l;
			}
			if (type.Assembly == typeof(Object).Assembly)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				map[value] = copy;
				CopyFields(value, copy, map);
				return copy;
			}
			if (value is ICollection && type.GetConstructor(Type.EmptyTypes) != null)
			{
				// Queues, stacks and sets of the prefab start empty in the copy, as their initialisers left them.
				object empty = Activator.CreateInstance(type);
				map[value] = empty;
				return empty;
			}
			// Any other plain object is shared with the original here, while Unity copies a
			// serializable class by value.
			return value;
		}
	}
}
