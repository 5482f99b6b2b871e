// Stand-in for NGUI: the widgets the game's scripts use. Nothing is drawn; a widget keeps its
// colour and alpha (a child of a faded widget counts as faded too), a label its text, a sprite its
// name, and the host prints them as the screen.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;

	public void SetDirty()
	{
	}
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public float fillAmount = 1;
}

public class UIButton : MonoBehaviour
{
	/// <summary>A disabled button takes no clicks.</summary>
	public bool isEnabled = true;
	public Color defaultColor = Color.white;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>Nothing scrolls here, so the view is always at its start.</summary>
	public void ResetPosition()
	{
	}
}

/// <summary>Lays out its shown children one below the other, in the order its sorting gives.</summary>
public class UITable : MonoBehaviour
{
	public enum Sorting
	{
		None,
		Custom
	}

	public const float RowHeight = 100;

	public Sorting sorting = Sorting.None;
	public bool repositionNow;

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) list.Add(child);
		if (sorting == Sorting.Custom) Sort(list);
		for (int i = 0; i < list.Count; i++)
			list[i].localPosition = new Vector3(0, -i * RowHeight, 0);
	}

	protected virtual void Sort(List<Transform> list)
	{
	}

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}
}

/// <summary>Clicks reach an object as the message OnClick, which calls onClick.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener ?? go.AddComponent<UIEventListener>();
	}

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}

public static class Localization
{
	/// <summary>The game keeps its texts in its own tables, so only the name is kept.</summary>
	public static string language { get; set; }
}
