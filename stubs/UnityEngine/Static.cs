// Stand-in for the Unity engine (UnityEngine): Application, Debug, Random, Mathf, Time, Screen,
// Input and GUILayout as the game's scripts call them, on the stand-in's clock and console.
using System;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Chinese,
		English
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Application
	{
		/// <summary>Follows LANG: a value starting with "zh" is Chinese, anything else English.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				return lang.StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English;
			}
		}

		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("open " + url);
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("error: " + message);
		}
	}

	public static class Random
	{
		private static readonly System.Random rng = new System.Random();

		/// <summary>An int from min up to, not including, max.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : rng.Next(min, max);
		}

		/// <summary>A float from min to max, both included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * (rng.Next(0, 16777217) / 16777216f);
		}

		[Obsolete("use Range")]
		public static int RandomRange(int min, int max)
		{
			return Range(min, max);
		}
	}

	public static class Mathf
	{
		public static int Abs(int v) { return Math.Abs(v); }
		public static float Abs(float v) { return Math.Abs(v); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }

		public static float time { get { return (float)Engine.now; } }

		/// <summary>Follows the game clock, which the host advances.</summary>
		public static float realtimeSinceStartup { get { return (float)Engine.now; } }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 800; } }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keysDown.Contains(key);
		}
	}

	/// <summary>There is no immediate-mode GUI here: no button is ever pressed.</summary>
	public static class GUILayout
	{
		public static bool Button(string text)
		{
			return false;
		}
	}
}
