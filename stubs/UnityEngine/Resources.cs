// Stand-in for the Unity engine (UnityEngine): Resources.Load from the Resources folder next to the
// build's output. "x.txt" loads as a TextAsset, "x.wav" as an AudioClip, anything missing as null,
// and "x.prefab" as a GameObject from plain text, an object a line and a parent first ('#' for a
// comment): the root's name, or a path from it with a leading '-' if the object starts inactive,
// then its components, name=value setting the last one's field: `-Table/row UILabel text="A b"`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		private static readonly Regex token = new Regex("\\S+=\"[^\"]*\"|\"[^\"]*\"|\\S+");

		private static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path)
		{
			Object asset;
			if (assets.TryGetValue(path, out asset)) return asset;
			string file = Path.Combine(Folder, path);
			if (File.Exists(file + ".txt"))
				asset = new TextAsset(File.ReadAllText(file + ".txt"));
			else if (File.Exists(file + ".prefab"))
				asset = Parse(File.ReadAllText(file + ".prefab"));
			else if (File.Exists(file + ".wav"))
				asset = new AudioClip(File.ReadAllBytes(file + ".wav"));
			if (asset != null)
			{
				asset.name = Path.GetFileName(path);
				assets[path] = asset;
			}
			return asset;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>Builds an object tree, outside the scene, from the plain prefab line format.</summary>
		internal static GameObject Parse(string text)
		{
			GameObject root = null;
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				string[] parts = token.Matches(line).Cast<Match>().Select(m => m.Value).ToArray();
				string path = parts[0].Trim('"');
				bool inactive = path.StartsWith("-");
				if (inactive) path = path.Substring(1);
				GameObject obj;
				if (root == null)
				{
					obj = root = new GameObject(path, false);
				}
				else
				{
					int cut = path.LastIndexOf('/');
					Transform parent = cut < 0 ? root.transform : root.transform.Find(path.Substring(0, cut));
					if (parent == null) throw new FormatException("no parent for " + path);
					obj = new GameObject(path.Substring(cut + 1), false);
					obj.transform.SetParent(parent);
				}
				if (inactive) obj.SetActive(false);
				Component last = null;
				for (int i = 1; i < parts.Length; i++)
				{
					int eq = parts[i].IndexOf('=');
					if (eq < 0)
						last = obj.AddComponent(FindType(parts[i]));
					else
						SetMember(last, parts[i].Substring(0, eq), parts[i].Substring(eq + 1).Trim('"'));
				}
			}
			return root;
		}

		private static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			throw new FormatException("unknown component " + name);
		}

		private static void SetMember(Component target, string member, string value)
		{
			Type type = target.GetType();
			FieldInfo field = type.GetField(member, BindingFlags.Public | BindingFlags.Instance);
			PropertyInfo property = field == null ? type.GetProperty(member, BindingFlags.Public | BindingFlags.Instance) : null;
			Type valueType = field != null ? field.FieldType : property != null ? property.PropertyType : null;
			if (valueType == null) throw new FormatException(type.Name + " has no " + member);
			object parsed = ParseValue(valueType, value);
			if (field != null) field.SetValue(target, parsed);
			else property.SetValue(target, parsed);
		}

		/// <summary>
		/// Asset fields name their assets: a sprite is a blank one of that name, other assets load
		/// from Resources; an array takes a comma-separated list.
		/// </summary>
		private static object ParseValue(Type type, string value)
		{
			if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
			{
				string[] names = value.Split(',');
				Array array = Array.CreateInstance(type.GetElementType(), names.Length);
				for (int i = 0; i < names.Length; i++) array.SetValue(ParseValue(type.GetElementType(), names[i]), i);
				return array;
			}
			if (type == typeof(Sprite)) return new Sprite { name = value };
			if (typeof(Object).IsAssignableFrom(type)) return Load(value, type);
			if (type.IsEnum) return Enum.Parse(type, value);
			if (type == typeof(string)) return value;
			float[] n = value.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
			if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
			if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public class AudioClip : Object
	{
		/// <summary>Reads the play length from a WAV file's header: the data size over the bytes per second.</summary>
		public AudioClip(byte[] wav)
		{
			int byteRate = 0;
			for (int at = 12; at + 8 <= wav.Length;)
			{
				string id = System.Text.Encoding.ASCII.GetString(wav, at, 4);
				int size = BitConverter.ToInt32(wav, at + 4);
				if (id == "fmt ") byteRate = BitConverter.ToInt32(wav, at + 16);
				if (id == "data" && byteRate > 0) length = (float)size / byteRate;
				at += 8 + size;
			}
		}

		public float length { get; private set; }
	}
}
