// Stand-in for simple's SerializedMonoBehaviour: in Awake (so before Start) it restores every
// [LocalSerialized] field from <persistentDataPath>/<TypeName>.json, written by IORoot.saveComponent.
// Each field is stored with its type ("bool", "int", "long", "string", "Hashtable") so a long comes
// back as a long. Without the file the fields keep their initialisers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace simple
{
	public class SerializedMonoBehaviour : MonoBehaviour
	{
		private void Awake()
		{
			string path = FilePath();
			if (!File.Exists(path))
				return;

			Hashtable saved = easy.JSON.JsonDecode(File.ReadAllText(path)) as Hashtable;
			if (saved == null)
			{
				Debug.LogWarning("SerializedMonoBehaviour: cannot read " + path);
				return;
			}

			foreach (FieldInfo field in LocalFields())
			{
				Hashtable entry = saved[field.Name] as Hashtable;
				if (entry == null)
					continue;
				object value = entry["value"];
				switch (entry["type"] as string)
				{
					case "bool": value = Convert.ToBoolean(value); break;
					case "int": value = Convert.ToInt32(value); break;
					case "long": value = Convert.ToInt64(value); break;
					case "string": value = (string)value; break;
					case "Hashtable": value = (Hashtable)value; break;
					default: continue;
				}
				if (value == null || field.FieldType.IsInstanceOfType(value))
					field.SetValue(this, value);
			}
		}

		internal string FilePath()
		{
			return Path.Combine(Application.persistentDataPath, GetType().Name + ".json");
		}

		// The [LocalSerialized] fields of this type and of its bases up to this class.
		internal IEnumerable<FieldInfo> LocalFields()
		{
			for (Type t = GetType(); t != typeof(SerializedMonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsDefined(typeof(LocalSerialized), false))
						yield return field;
				}
			}
		}
	}
}
