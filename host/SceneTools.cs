// The host's scene-building tools: what the Unity editor does when it loads a scene - objects and
// children, components, serialized fields set by name, prefabs, button bindings, animator states,
// and a generic filler for still-empty widget fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class SceneTools
{
	const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	/// <summary>Widget and engine types that the filler gives a child object of their own.</summary>
	static readonly Type[] FillTypes =
	{
		typeof(GameObject), typeof(UILabel), typeof(UISprite), typeof(UIButton), typeof(UISlider),
		typeof(UIScrollBar), typeof(UIScrollView), typeof(UIGrid), typeof(TweenAlpha), typeof(Animator),
		typeof(BoxCollider), typeof(UICenterOnChild), typeof(UIButtonScale), typeof(Transform),
	};

	/// <summary>A new object under parent (a root when parent is null).</summary>
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform);
		return go;
	}

	/// <summary>A new object under parent carrying a T.</summary>
	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	/// <summary>A new object under parent, placed at (x, y).</summary>
	public static GameObject Child(GameObject parent, string name, float x, float y)
	{
		GameObject go = Child(parent, name);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>A new root object that Engine.MarkPrefab will mark once the scene is built.</summary>
	public static GameObject Prefab(List<GameObject> prefabs, string name)
	{
		GameObject go = Child(null, name);
		prefabs.Add(go);
		return go;
	}

	/// <summary>A label under parent showing text.</summary>
	public static UILabel Label(GameObject parent, string name, string text)
	{
		UILabel label = Child<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	/// <summary>A button under parent whose onClick calls target.method().</summary>
	public static GameObject Button(GameObject parent, string name, MonoBehaviour target, string method)
	{
		GameObject go = Child(parent, name);
		Bind(go, target, method);
		return go;
	}

	/// <summary>Binds the UIButton of go (added when missing) to target.method(); the method's
	/// parameter, if any, is the button's own GameObject.</summary>
	public static UIButton Bind(GameObject go, MonoBehaviour target, string method)
	{
		if (FindMethod(target.GetType(), method) == null)
			throw new ArgumentException(target.GetType().Name + " has no method " + method);
		UIButton button = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
		EventDelegate call = new EventDelegate(target, method);
		foreach (EventDelegate.Parameter p in call.parameters)
		{
			p.obj = go.transform;
			p.field = "gameObject";
		}
		EventDelegate.Add(button.onClick, call);
		return button;
	}

	static MethodInfo FindMethod(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(Instance))
			{
				if (m.Name == name)
					return m;
			}
		}
		return null;
	}

	/// <summary>Sets the field named name (private [SerializeField] ones included, also in base
	/// classes) of target.</summary>
	public static void Set(object target, string name, object value)
	{
		Field(target.GetType(), name).SetValue(target, value);
	}

	public static object Get(object target, string name)
	{
		return Field(target.GetType(), name).GetValue(target);
	}

	static FieldInfo Field(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, Instance);
			if (f != null)
				return f;
		}
		throw new ArgumentException(type.Name + " has no field " + name);
	}

	/// <summary>An animator on go with the given states; the first is the default state.</summary>
	public static Animator Animator(GameObject go, params (string name, float length, string[] endEvents)[] states)
	{
		Animator animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
		foreach (var s in states)
			animator.AddState(s.name, s.length, s.endEvents);
		return animator;
	}

	public static void Hide(params GameObject[] objects)
	{
		foreach (GameObject go in objects)
			go.SetActive(false);
	}

	/// <summary>
	/// For every game component under the roots, every still-empty serialized field of a widget or
	/// engine type (or an array of one) gets a child named after the field carrying that component;
	/// a GameObject field whose name holds "Prefab" gets a blank prefab instead. Arrays that are
	/// still null are sized from arraySizes ("Type.field"); null entries of existing arrays are
	/// filled too ("m_field0", "m_field1", ...).
	/// </summary>
	public static void Fill(IEnumerable<GameObject> roots, Dictionary<string, int> arraySizes, List<GameObject> prefabs)
	{
		foreach (GameObject root in new List<GameObject>(roots))
		{
			foreach (MonoBehaviour c in root.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (IsGameType(c.GetType()))
					Fill(c, arraySizes, prefabs);
			}
		}
	}

	static void Fill(MonoBehaviour c, Dictionary<string, int> arraySizes, List<GameObject> prefabs)
	{
		foreach (FieldInfo f in SerializedFields(c.GetType()))
		{
			Type type = f.FieldType;
			if (type.IsArray && Array.IndexOf(FillTypes, type.GetElementType()) >= 0)
			{
				Array array = (Array)f.GetValue(c);
				if (array == null)
				{
					if (!arraySizes.TryGetValue(c.GetType().Name + "." + f.Name, out int size))
						throw new InvalidOperationException("No size for " + c.GetType().Name + "." + f.Name);
					array = Array.CreateInstance(type.GetElementType(), size);
					f.SetValue(c, array);
				}
				for (int i = 0; i < array.Length; i++)
				{
					if (IsEmpty(array.GetValue(i)))
						array.SetValue(Make(c.gameObject, f.Name + i, type.GetElementType(), prefabs), i);
				}
			}
			else if (Array.IndexOf(FillTypes, type) >= 0 && IsEmpty(f.GetValue(c)))
			{
				f.SetValue(c, Make(c.gameObject, f.Name, type, prefabs));
			}
		}
	}

	static bool IsEmpty(object value)
	{
		return value == null || (value is UnityEngine.Object o && o == null);
	}

	static object Make(GameObject parent, string name, Type type, List<GameObject> prefabs)
	{
		if (type == typeof(GameObject) && name.Contains("Prefab"))
			return Prefab(prefabs, name);
		GameObject go = Child(parent, name);
		if (type == typeof(GameObject))
			return go;
		if (type == typeof(Transform))
			return go.transform;
		// A tween fades the widget on its own object.
		if (type == typeof(TweenAlpha))
			go.AddComponent<UISprite>();
		return go.AddComponent(type);
	}

	/// <summary>The game's own scripts: derived straight from MonoBehaviour or from the game's
	/// bases, not the stand-ins of NGUI and the other outside packages.</summary>
	static bool IsGameType(Type type)
	{
		string n = type.Name;
		if (type.Namespace != null || n.StartsWith("UI") || n.StartsWith("Tween") || n == "TypewriterEffect")
			return false;
		Type b = type.BaseType;
		return b == typeof(MonoBehaviour) || b == typeof(simple.SerializedMonoBehaviour)
			|| (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>));
	}

	/// <summary>Public or [SerializeField] instance fields of the type and its game bases.</summary>
	public static IEnumerable<FieldInfo> SerializedFields(Type type)
	{
		for (Type t = type; t != null && t != typeof(MonoBehaviour) && t.Namespace == null; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(Instance))
			{
				if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))
					continue;
				if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
					yield return f;
			}
		}
	}
}
