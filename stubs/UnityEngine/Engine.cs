// Stand-in for the Unity engine (UnityEngine): the scene, the game clock and the frame loop that a
// host drives in place of Unity's player. Start runs before a script's first Update, then Update,
// invokes, coroutines and LateUpdate follow each frame, all on one clock that advances in fixed steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The length of one frame on the game clock, in seconds.</summary>
		public const float FrameTime = 1f / 30f;

		private class Scheduled
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float rate;
			public IEnumerator routine;
			public long frame;
		}

		private static readonly List<GameObject> roots = new List<GameObject>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		private static readonly List<Scheduled> invokes = new List<Scheduled>();
		private static readonly List<Scheduled> routines = new List<Scheduled>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static double now;
		private static long frameCount;

		/// <summary>Set by Application.Quit: the host ends its loop.</summary>
		public static bool QuitRequested { get; internal set; }

		internal static GameObject[] Roots { get { return roots.ToArray(); } }

		internal static void AddRoot(GameObject obj)
		{
			obj.isSceneRoot = true;
			roots.Add(obj);
		}

		internal static void RemoveRoot(GameObject obj)
		{
			roots.Remove(obj);
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour mb) behaviours.Add(mb);
		}

		/// <summary>
		/// Builds the scene from blocks in the plain prefab line format, separated by lines of "---",
		/// then runs Awake on everything in it, as loading a scene does.
		/// </summary>
		public static void LoadScene(string text)
		{
			List<GameObject> loaded = new List<GameObject>();
			foreach (string block in text.Replace("\r", "").Split(new[] { "\n---\n" }, StringSplitOptions.RemoveEmptyEntries))
				loaded.Add(Resources.Parse(block));
			foreach (GameObject obj in loaded)
				AddRoot(obj);
			foreach (GameObject obj in loaded)
				obj.AwakeTree();
		}

		/// <summary>Runs frames until the clock has advanced by the given seconds, or the game quits.</summary>
		public static void Run(float seconds)
		{
			long frames = (long)Math.Round(seconds / FrameTime);
			for (long i = 0; i < frames && !QuitRequested; i++)
				Frame();
		}

		/// <summary>Runs one frame with the key held down, as a player pressing it.</summary>
		public static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
			Frame();
			keysDown.Clear();
		}

		/// <summary>Sends a message to every awake script in the scene, as Unity sends OnApplicationPause.</summary>
		public static void SendToAll(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.IsAwake) Call(mb, method);
		}

		public static void Frame()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.IsAwake && mb.enabled && mb.gameObject.activeInHierarchy && started.Add(mb))
					Call(mb, "Start");
			frameCount++;
			now += FrameTime;
			Time.deltaTime = FrameTime;
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (started.Contains(mb) && mb.enabled && mb.gameObject.activeInHierarchy)
					Call(mb, "Update");
			RunInvokes();
			RunRoutines();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (started.Contains(mb) && mb.enabled && mb.gameObject.activeInHierarchy)
					Call(mb, "LateUpdate");
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
		{
			invokes.Add(new Scheduled { target = target, method = method, due = now + time, rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(s => s.target == target && (method == null || s.method == method));
		}

		/// <summary>Runs every invoke that is due, the earliest first; a repeating one due several times runs each time.</summary>
		private static void RunInvokes()
		{
			while (true)
			{
				Scheduled next = null;
				foreach (Scheduled s in invokes)
					if (s.due <= now + 1e-9 && (next == null || s.due < next.due))
						next = s;
				if (next == null) return;
				if (next.rate > 0) next.due += next.rate;
				else invokes.Remove(next);
				Call(next.target, next.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Scheduled s = new Scheduled { target = owner, routine = routine };
			if (Step(s)) routines.Add(s);
			return new Coroutine();
		}

		private static bool Step(Scheduled s)
		{
			if (!s.routine.MoveNext()) return false;
			WaitForSeconds wait = s.routine.Current as WaitForSeconds;
			s.due = now + (wait == null ? 0 : wait.seconds);
			s.frame = frameCount;
			return true;
		}

		/// <summary>Resumes the coroutines whose wait is over; those on inactive objects stop, as in Unity.</summary>
		private static void RunRoutines()
		{
			foreach (Scheduled s in routines.ToArray())
			{
				if (!s.target.gameObject.activeInHierarchy)
					routines.Remove(s);
				else if (s.frame < frameCount && s.due <= now + 1e-9 && !Step(s))
					routines.Remove(s);
			}
		}

		/// <summary>A method of the type or its bases by name, of any visibility, or null.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a parameterless method by name when the script has one.</summary>
		internal static void Call(Component target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m != null && m.GetParameters().Length == 0) Invoke(m, target, null);
		}

		/// <summary>Calls by reflection, letting a script's own exception through unwrapped.</summary>
		internal static void Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	public class Coroutine
	{
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
