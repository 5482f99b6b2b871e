// Stand-in for iTween: ValueTo and MoveTo over the game clock. Each tween lives as a component on
// the tweened object; its callbacks (onstart, onupdate, oncomplete) are sent as messages to their
// target object, or to the tweened object where no target is given. Numbers arrive as floats.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Tweens a number or a position on the game clock: Launch reuses an idle iTween component or adds
/// one, and each Update eases elapsed time and sends the callbacks.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		spring,
		easeInOutQuart
	}

	private Hashtable args;
	private bool isMove;
	private bool running;
	private bool begun;
	private float elapsed;
	private Vector3 fromPosition;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, true);
	}

	private static void Launch(GameObject target, Hashtable args, bool isMove)
	{
		iTween tween = null;
		foreach (iTween t in target.GetComponents<iTween>())
			if (!t.running) tween = t;
		tween = tween ?? target.AddComponent<iTween>();
		tween.args = new Hashtable();
		foreach (DictionaryEntry e in args)
			tween.args[((string)e.Key).ToLowerInvariant()] = e.Value;
		tween.isMove = isMove;
		tween.elapsed = -Number(tween.args, "delay", 0);
		tween.begun = false;
		tween.running = true;
		tween.enabled = true;
	}

	private static float Number(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	void Update()
	{
		if (!running) return;
		elapsed += Time.deltaTime;
		if (elapsed < 0) return;
		bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
		if (!begun)
		{
			begun = true;
			fromPosition = local ? transform.localPosition : transform.position;
			Send("onstart", null);
		}
		float time = Number(args, "time", 1);
		float t = time > 0 ? Mathf.Clamp(elapsed / time, 0f, 1f) : 1;
		// Without an easetype this stub eases linearly, whereas iTween defaults to easeOutExpo.
		float eased = Ease(args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear, t);
		if (isMove)
		{
			Vector3 to = (Vector3)args["position"];
			Vector3 position = fromPosition + (to - fromPosition) * eased;
			if (local) transform.localPosition = position;
			else transform.position = position;
		}
		else
		{
			float from = Number(args, "from", 0);
			Send("onupdate", from + (Number(args, "to", 0) - from) * eased);
		}
		if (t >= 1)
		{
			running = false;
			enabled = false;
			Send("oncomplete", args["oncompleteparams"]);
		}
	}

	private void Send(string callback, object value)
	{
		if (!args.ContainsKey(callback)) return;
		GameObject target = args[callback + "target"] as GameObject ?? gameObject;
		target.SendMessage((string)args[callback], value);
	}

	/// <summary>linear; easeInOutQuart: slow, fast, slow; spring: overshoots and settles at the end.</summary>
	private static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeInOutQuart:
				return t < 0.5f ? 8 * t * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 4) / 2;
			case EaseType.spring:
				return 1 - (float)(Math.Pow(1 - t, 2) * Math.Cos(3 * Math.PI * t));
			default:
				return t;
		}
	}
}
