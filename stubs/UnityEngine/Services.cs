// Stand-in of the Unity engine (Time, Random, Debug, Application, Resources, Input, PlayerPrefs, attributes): not Unity, only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>All from a fixed frame step, so that a run repeats.</summary>
	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;

		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
		public static float deltaTime { get { return Engine.inFixedUpdate ? fixedDeltaTime : Engine.frameStep * timeScale; } }
		public static float unscaledDeltaTime { get { return Engine.frameStep; } }
		public static float time { get { return (float)Engine.time; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so every run draws the same numbers; Unity picks its own seed at start
		/// unless InitState is called.
		/// </summary>
		static System.Random generator = new System.Random(0);

		public static void InitState(int seed) { generator = new System.Random(seed); }

		public static float value { get { return (float)generator.NextDouble(); } }

		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		/// <summary>
		/// Draws nothing in this stub; Unity shows the line in the Scene view for the given
		/// duration.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Application
	{
		/// <summary>The scene the host registered under that name is loaded at the end of this frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
	}

	public static class Resources
	{
		/// <summary>A text asset read from Resources/&lt;path&gt;.txt beside the game's library; null where there is none.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
		}

		/// <summary>Every object of the scene, hidden ones too.</summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return Engine.objects.Cast<Object>().Concat(Engine.objects.SelectMany(go => go.components)).OfType<T>().ToArray();
		}
	}

	public enum KeyCode { None, Escape, Space, Return, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	/// <summary>Kept in a file, so that a save survives a restart; FilePath says where (tests point it at their own).</summary>
	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, string> values;

		public static string FilePath
		{
			get { return path ?? Path.GetFullPath("PlayerPrefs.txt"); }
			set { path = value; values = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							if (parts.Length == 2) values[parts[0]] = parts[1];
						}
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			// Each change rewrites the whole file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save is called or the application quits.
			Write();
		}

		static void Write()
		{
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}

		static string Get(string key) { return Values.TryGetValue(key, out string value) ? value : null; }

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Write();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Write();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
