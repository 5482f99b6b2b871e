// The start: a console host that plays Unity's part. It loads the scene, runs Awake, Start and the
// frames on the engine stand-in's clock, takes the player's commands and shows the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TinyFrameWork;
using UnityEngine;

public class GameHost
{
	private bool stopped;

	/// <param name="prefsFile">Where PlayerPrefs, and so the saved player, are kept.</param>
	public GameHost(string prefsFile)
	{
		PlayerPrefs.FilePath = prefsFile;
		Engine.LoadScene(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "scene.txt")));
		Engine.Frame();
	}

	private static Transform UIRoot { get { return GameObject.Find("UI Root").transform; } }

	/// <summary>Runs one command; false once the game has ended.</summary>
	public bool Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return !Engine.QuitRequested;
		string arg = words.Length > 1 ? words[1] : null;
		try
		{
			switch (words[0])
			{
				case "click":
					GameObject button = Shown(arg);
					UIButton state = button == null ? null : button.GetComponent<UIButton>();
					if (button == null || (state != null && !state.isEnabled) || Covered(button))
						Console.Out.WriteLine("cannot click " + arg);
					else
						button.SendMessage("OnClick");
					Engine.Frame();
					break;
				case "type":
					GameObject input = Shown(arg);
					if (input == null || input.GetComponent<UILabel>() == null)
						Console.Out.WriteLine("cannot type into " + arg);
					else
						input.GetComponent<UILabel>().text = words.Length > 2 ? words[2] : string.Empty;
					Engine.Frame();
					break;
				case "key":
					if (arg == "escape") Engine.PressKey(KeyCode.Escape);
					else Console.Out.WriteLine("unknown key " + arg);
					break;
				case "wait":
					Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
					break;
				case "show":
					Transform from = arg == null ? UIRoot : UIRoot.Find(arg);
					if (from != null && IsShown(from)) Print(from);
					break;
				case "quit":
					Stop();
					return false;
				default:
					Console.Out.WriteLine("unknown command " + words[0]);
					break;
			}
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("exception: " + e);
		}
		return !Engine.QuitRequested;
	}

	/// <summary>Sends OnApplicationPause, as the game leaving the screen does; once.</summary>
	public void Stop()
	{
		if (stopped) return;
		stopped = true;
		Engine.SendToAll("OnApplicationPause");
	}

	private static GameObject Shown(string path)
	{
		Transform t = path == null ? null : UIRoot.Find(path);
		return t != null && IsShown(t) ? t.gameObject : null;
	}

	/// <summary>Whether a shown window with a collider lies over the object: one shown after the object's own window, or any for an object in none.</summary>
	private static bool Covered(GameObject target)
	{
		UIBaseWindow own = null;
		for (Transform t = target.transform; t != null && own == null; t = t.parent)
			own = t.GetComponent<UIBaseWindow>();
		List<UIBaseWindow> order = UIManager.GetInstance().showOrder;
		for (int i = order.IndexOf(own) + 1; i < order.Count; i++)
			if (order[i].gameObject.activeInHierarchy && order[i].windowData.colliderMode != UIWindowColliderMode.None) return true;
		return false;
	}

	/// <summary>Active, and not faded to nothing by itself or a parent widget.</summary>
	private static bool IsShown(Transform t)
	{
		if (!t.gameObject.activeInHierarchy) return false;
		for (; t != null; t = t.parent)
		{
			UIWidget w = t.GetComponent<UIWidget>();
			if (w != null && w.alpha <= 0) return false;
		}
		return true;
	}

	private static void Print(Transform t)
	{
		string path = PathOf(t);
		UILabel label = t.GetComponent<UILabel>();
		if (label != null) Console.Out.WriteLine(path + " = " + label.text.Replace("\n", "\\n"));
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null) Console.Out.WriteLine(path + " [" + sprite.spriteName + "]");
		UISlider slider = t.GetComponent<UISlider>();
		if (slider != null) Console.Out.WriteLine(path + " = " + Math.Round(slider.value * 100) + "%");
		IEnumerable<Transform> children = t.Cast<Transform>();
		if (t.GetComponent<UITable>() != null)
			children = children.OrderByDescending(c => c.localPosition.y);
		foreach (Transform child in children)
			if (child.gameObject.activeSelf && IsShown(child)) Print(child);
	}

	private static string PathOf(Transform t)
	{
		string path = t.name;
		for (Transform p = t.parent; p != null && p.parent != null; p = p.parent)
			path = p.name + "/" + path;
		return path;
	}

	public static void Main(string[] args)
	{
		GameHost host = new GameHost(args.Length > 0 ? args[0] : "playerprefs.json");
		string line;
		while ((line = Console.ReadLine()) != null && host.Execute(line))
		{
		}
		host.Stop();
	}
}
