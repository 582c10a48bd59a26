// Stand-in for the Unity engine (UnityEngine): time, input, logging, random numbers, the
// application, player preferences and device information.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal System.Collections.IEnumerator m_routine;
		internal string m_name;
		internal object m_wait;
		internal int m_frame;
		internal float m_since;
		internal bool m_done;
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Reset()
		{
			deltaTime = time = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public enum KeyCode { Escape = 27, Home = 278 }

	public static class Input
	{
		private static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

		internal static void Press(KeyCode key) { s_pressed.Add(key); }

		internal static void BeginFrame()
		{
			s_down.Clear();
			s_down.UnionWith(s_pressed);
			s_pressed.Clear();
		}

		internal static void EndFrame() { s_down.Clear(); }
	}

	public static class Debug
	{
		private static StreamWriter s_log;
		private static string s_logPath;

		public static void Log(object message) { Write(message); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }

		// Locked: a stand-in server logs from its own thread.
		private static void Write(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			string path = Path.Combine(Application.persistentDataPath, "Player.log");
			lock (typeof(Debug))
			{
				if (s_log == null || s_logPath != path)
				{
					s_log?.Dispose();
					Directory.CreateDirectory(Application.persistentDataPath);
					s_log = new StreamWriter(path, true, Encoding.UTF8) { AutoFlush = true };
					s_logPath = path;
				}
				s_log.WriteLine(line);
			}
		}
	}

	public static class Random
	{
		private static System.Random s_random = new System.Random();

		public static void InitState(int seed) { s_random = new System.Random(seed); }

		public static int Range(int min, int max)
		{
			return max <= min ? min : s_random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(s_random.Next(0, 1 << 24) / (double)((1 << 24) - 1));
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage
	{
		Chinese, English, French, German, Italian, Japanese, Korean, Russian, Spanish,
		ChineseSimplified, ChineseTraditional
	}

	public static class Application
	{
		private static string s_dataPath = Path.GetFullPath("save");

		public static string persistentDataPath
		{
			get { return s_dataPath; }
			set { s_dataPath = Path.GetFullPath(value); PlayerPrefs.Reload(); }
		}

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;

		public static void LoadLevel(string name) { Engine.RequestScene(name); }

		/// <summary>
		/// Only logs and sets QuitRequested here, which stops Engine.Advance, unlike Unity, where
		/// the player shuts down.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}

		/// <summary>
		/// Only logs the address here, unlike Unity, which opens it with the system's default
		/// handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	/// <summary>Kept in PlayerPrefs.txt under persistentDataPath, one "key<TAB>value" line each (both escaped as in a URI).</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> s_values;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reload() { s_values = null; }

		private static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								s_values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
					}
				}
				return s_values;
			}
		}

		/// <summary>
		/// Each set writes the whole file at once here, unlike Unity, which keeps changes in memory
		/// until Save or quit.
		/// </summary>
		private static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values)
				lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
			File.WriteAllLines(FilePath, lines);
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; }
		/// <summary>
		/// Width and height can be set here and start at fixed values, unlike Unity, where both are
		/// read-only and report the real screen.
		/// </summary>
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				// Built here from a SHA-1 hash of the machine and user names, so two users on one
				// machine get different values.
				byte[] hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
