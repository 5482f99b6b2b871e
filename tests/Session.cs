using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game through the host, in-process. The game and host assemblies load into a
/// context of their own, so the scripts' static singletons start fresh as in a new process.
/// </summary>
public sealed class Session
{
	private class Isolated : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name)
		{
			return name.Name == "Game" || name.Name == "Host"
				? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"))
				: null;
		}
	}

	private readonly Assembly game;
	private object host;
	public readonly string PrefsFile;
	/// <summary>What the game wrote to standard error: its logs and the sounds it played.</summary>
	public readonly StringBuilder Log = new StringBuilder();
	public bool Ended { get; private set; }

	/// <param name="prefsFile">An earlier session's file to start from, else a fresh one.</param>
	/// <param name="beforeStart">Runs before the scene loads, to set up what the test needs.</param>
	public Session(string prefsFile = null, string lang = "en_US.UTF-8", Action<Session> beforeStart = null)
	{
		PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
		Environment.SetEnvironmentVariable("LANG", lang);
		Isolated context = new Isolated();
		Assembly hostAssembly = context.LoadFromAssemblyName(new AssemblyName("Host"));
		game = context.LoadFromAssemblyName(new AssemblyName("Game"));
		if (beforeStart != null) beforeStart(this);
		Capture(() => host = Activator.CreateInstance(hostAssembly.GetType("GameHost"), PrefsFile));
	}

	/// <summary>A new player who has logged in as Ace and finished the tutorial; the menu is open.</summary>
	public static Session Player(Action<Session> beforeStart = null)
	{
		Session s = new Session(null, beforeStart: beforeStart);
		s.Run("type UILogin/content/name/Label Ace", "click UILogin/content/OKBtn", "wait 2.5",
			"click UIRank/content/OKBtn", "wait 0.5", "click UIMessageBox/content/centerBtn", "wait 0.5");
		return s;
	}

	/// <summary>Lets the clock run a second at a time until the label at the path shows.</summary>
	public static void WaitFor(Session s, string path, int seconds)
	{
		for (int i = 0; i < seconds && s.Label(path) == null; i++)
			s.Run("wait 1");
		Assert.NotNull(s.Label(path));
	}

	/// <summary>Runs the commands as typed at the host and returns what it printed.</summary>
	public string Run(params string[] commands)
	{
		return Capture(() =>
		{
			foreach (string command in commands)
				Ended = !(bool)host.GetType().GetMethod("Execute").Invoke(host, new object[] { command });
		});
	}

	public string Show(string path = null)
	{
		return Run("show " + path);
	}

	/// <summary>A static field or property of a game type, as dynamic.</summary>
	public dynamic Static(string type, string member)
	{
		Type t = game.GetType(type, true);
		FieldInfo f = t.GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
		return f != null ? f.GetValue(null) : t.GetProperty(member).GetValue(null);
	}

	/// <summary>The text of the shown label at the path, else null.</summary>
	public string Label(string path)
	{
		foreach (string line in Show(path).Split('\n'))
			if (line.StartsWith(path + " = ")) return line.Substring(path.Length + 3).TrimEnd('\r');
		return null;
	}

	public string Toast { get { return Label("MainMenu/toastPanel/toast/Label"); } }

	/// <summary>A string from the game's string table, in the session's language.</summary>
	public string Str(string key)
	{
		return (string)CallStatic("TableManager", "GetString", key);
	}

	public Type Type(string name)
	{
		return game.GetType(name, true);
	}

	public dynamic Instance(string type)
	{
		return Static(type, "Instance");
	}

	public object CallStatic(string type, string method, params object[] args)
	{
		Type t = Type(type);
		MethodInfo m = t.GetMethod(method, Array.ConvertAll(args, a => a.GetType()))
			?? Array.Find(t.GetMethods(), mi => mi.Name == method && mi.GetParameters().Length == args.Length);
		return m.Invoke(null, args);
	}

	/// <summary>The component of the named type on a game object.</summary>
	public dynamic Component(object gameObject, string type)
	{
		return gameObject.GetType().GetMethod("GetComponent").MakeGenericMethod(Type(type)).Invoke(gameObject, null);
	}

	public void SetStatic(string type, string member, object value)
	{
		game.GetType(type, true).GetField(member).SetValue(null, value);
	}

	/// <summary>The player's data as the game holds it now.</summary>
	public dynamic Data { get { return Static("PlayerData", "Instance"); } }

	private string Capture(Action action)
	{
		TextWriter oldOut = Console.Out, oldError = Console.Error;
		StringWriter output = new StringWriter(), error = new StringWriter();
		Console.SetOut(output);
		Console.SetError(error);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(oldOut);
			Console.SetError(oldError);
			Log.Append(error);
		}
		Assert.DoesNotContain("exception:", error.ToString());
		return output.ToString();
	}
}
