// Stand-in for the Unity engine (UnityEngine): assets - text assets from Resources, textures that keep
// their pixels, materials that keep their floats, shaders found by name among the project's
// placeholder shader files (Resources/Shaders/*.shader, each declaring only its properties),
// colliders and the Animator.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly string m_text;
		public TextAsset(string text) { m_text = text; }
		public string text { get { return m_text; } }
	}

	public static class Resources
	{
		private static readonly string[] s_extensions = { ".csv", ".txt", ".json", ".bytes" };

		/// <summary>Reads Resources/&lt;path&gt;.csv|.txt|.json|.bytes next to the built assembly.</summary>
		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static Object Load(string path)
		{
			foreach (string ext in s_extensions)
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file))
					return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	public enum TextureFormat { RGBA32 = 4 }

	public enum TextureWrapMode { Repeat }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		private readonly Color[] m_pixels;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			m_pixels = new Color[width * height];
		}

		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return m_pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				m_pixels[y * width + x] = color;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	/// <summary>There is no renderer: a shader is its name and the properties its file declares.</summary>
	public class Shader : Object
	{
		private string[] m_properties;

		/// <summary>The shader whose file names it (Shader "name"); null when no file does.</summary>
		public static Shader Find(string name)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Shaders");
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, "*.shader"))
			{
				string text = File.ReadAllText(file);
				if (Regex.Match(text, "Shader\\s+\"([^\"]*)\"").Groups[1].Value != name)
					continue;
				// Properties read: value ("Strength", Float) = 0
				string[] properties = Regex.Matches(text, "(\\w+)\\s*\\(\\s*\"").Select(m => m.Groups[1].Value).ToArray();
				return new Shader { name = name, m_properties = properties };
			}
			return null;
		}

		internal bool Declares(string property) { return Array.IndexOf(m_properties, property) >= 0; }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public Material(Shader shader) { this.shader = shader; }

		public Shader shader { get; set; }

		public bool HasProperty(string name) { return shader != null && shader.Declares(name); }

		public void SetFloat(string name, float value) { m_floats[name] = value; }

		public float GetFloat(string name) { return m_floats.TryGetValue(name, out float v) ? v : 0f; }
	}

	public static class Graphics
	{
		/// <summary>No renderer: only the destination's wrap mode follows the source.</summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			if (dest != null && source != null)
				dest.wrapMode = source.wrapMode;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	/// <summary>
	/// States with a length and end events set by the host. The default state plays on enable; a
	/// state's events are sent to the GameObject's components when its time reaches its length.
	/// </summary>
	public class Animator : Behaviour
	{
		private class State
		{
			public float length;
			public string[] events;
		}

		private Dictionary<string, State> m_states = new Dictionary<string, State>();
		private float m_time;
		private bool m_ended;

		public string defaultState;
		public float speed = 1f;
		private string currentState;

		public void AddState(string name, float length, params string[] endEvents)
		{
			m_states[name] = new State { length = length, events = endEvents };
			if (defaultState == null)
				defaultState = name;
		}

		public void Play(string stateName)
		{
			currentState = stateName;
			m_time = 0;
			m_ended = false;
		}

		private void OnEnable()
		{
			if (defaultState != null)
				Play(defaultState);
		}

		private void Update()
		{
			if (currentState == null || m_ended || !m_states.TryGetValue(currentState, out State s))
				return;
			m_time += Time.deltaTime * speed;
			if (m_time >= s.length)
			{
				m_ended = true;
				foreach (string e in s.events)
					gameObject.SendMessage(e);
			}
		}
	}
}
