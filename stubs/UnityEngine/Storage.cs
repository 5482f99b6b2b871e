// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in one JSON file between runs, and
// JsonUtility handing on to Newtonsoft.Json (public fields; loading replaces what a constructor filled).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;

		/// <summary>The file the values live in; the host may point it elsewhere before the game starts.</summary>
		public static string FilePath { get; set; } = "playerprefs.json";

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath)
						? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
						: new Dictionary<string, object>();
				return values;
			}
		}

		private static void Set(string key, object value)
		{
			Values[key] = value;
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && (v is long || v is int) ? System.Convert.ToInt32(v) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}
	}

	public static class JsonUtility
	{
		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ObjectCreationHandling = ObjectCreationHandling.Replace
		};

		public static string ToJson(object obj)
		{
			return JsonConvert.SerializeObject(obj, settings);
		}

		public static T FromJson<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, settings);
		}
	}
}
