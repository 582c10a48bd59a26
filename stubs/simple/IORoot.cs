// Stand-in for simple's IORoot: saveComponent writes a component's [LocalSerialized] fields, each
// with its type, as easy.JSON text to <persistentDataPath>/<TypeName>.json (SerializedMonoBehaviour
// reads them back in Awake).
using System.Collections;
using System.IO;
using System.Reflection;

namespace simple
{
	public static class IORoot
	{
		public static void saveComponent(SerializedMonoBehaviour component)
		{
			Hashtable saved = new Hashtable();
			foreach (FieldInfo field in component.LocalFields())
			{
				Hashtable entry = new Hashtable();
				entry["type"] = field.FieldType.Name switch
				{
					"Boolean" => "bool",
					"Int32" => "int",
					"Int64" => "long",
					"String" => "string",
					_ => field.FieldType.Name
				};
				entry["value"] = field.GetValue(component);
				saved[field.Name] = entry;
			}

			string path = component.FilePath();
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, easy.JSON.JsonEncode(saved));
		}
	}
}
