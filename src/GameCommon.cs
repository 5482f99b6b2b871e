/*
 * Static helpers shared by UI and game logic. Hierarchy lookups go depth-first through FindObject,
 * and the NGUI text, visibility and button setters build on it, looking for the component on the
 * object first and then on its children. The loading helpers pull prefabs from Resources and
 * reparent clones with a reset local transform. The rest formats gold amounts and floats as
 * strings, maps world positions into a fixed virtual screen, and draws random values, lists and
 * shuffles.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameCommon : MonoBehaviour {

	/// <summary>
	/// Suffixes for GetGoldString, smallest first; amounts never go past the last one.
	/// </summary>
	private static string[] goldUnit = {"K", "M"};
	
	/// <summary>
	/// Virtual screen size that WorldToScreenPoint scales into, centered on the origin.
	/// </summary>
	private static Vector2 mViewPort = new Vector2(1280, 800);
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	/// <summary>
	/// Depth-first search of parentObj's descendants, not parentObj itself: each child's name is
	/// tested before its subtree is searched, so a deep match under an earlier child wins over a
	/// later direct child. Returns the first match, or null when nothing matches or the parent is
	/// null.
	/// </summary>
	public static GameObject FindObject(GameObject parentObj, string name) {
		if(parentObj == null)
		{
			return null;
		}
		
		foreach(Transform child in parentObj.transform)
		{
			string childName = child.gameObject.name;
			if(childName == name) {
				return child.gameObject;
			}
			GameObject result = FindObject(child.gameObject, name);
			if(result != null) {
				return result;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Null when no descendant has the name; otherwise whatever GetComponent finds on it, which may
	/// also be null.
	/// </summary>
	public static T FindComponet<T>(GameObject parentObj, string name) where T : Component {
		GameObject obj = FindObject(parentObj, name);
		if(obj != null) {
			return obj.GetComponent<T>();
		}
		return null;
	}
	
	/// <summary>
	/// Searches only under the GameObject named "UI Root" and returns null when that root is
	/// absent.
	/// </summary>
	public static GameObject FindUI(string windowName) {
		GameObject uiRoot = GameObject.Find("UI Root");
		if(uiRoot != null) {
			return FindObject(uiRoot, windowName);
		}
		return null;
	}
	
	/// <summary>
	/// Finds targetName anywhere under windowObj, then sets the label on it or, failing that, on
	/// one of its children; returns false when either lookup fails.
	/// </summary>
	public static bool SetUIText(GameObject windowObj, string targetName, string text) {
		GameObject target = FindObject(windowObj, targetName);
		if(target != null) {
			UILabel label = target.GetComponent<UILabel>();
			if(label == null) {
				label = target.GetComponentInChildren<UILabel>();
			}
			if(label != null) {
				label.text = text;
				label.SetDirty();
				return true;
			}
		}
		return false;
	}
	
	public static bool SetUIText(GameObject obj, string text) {
		if(obj != null) {
			UILabel label = obj.GetComponent<UILabel>();
			if(label == null) {
				label = obj.GetComponentInChildren<UILabel>();
			}
			if(label != null) {
				label.text = text;
				label.SetDirty();
				return true;
			}
		}
		return false;
	}
	
	public static string GetUIText(GameObject obj) {
		if(obj != null) {
			UILabel label = obj.GetComponent<UILabel>();
			if(label == null) {
				label = obj.GetComponentInChildren<UILabel>();
			}
			if(label != null) {
				return label.text;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Names that match no descendant are skipped without notice.
	/// </summary>
	public static void SetUIVisiable(GameObject winObj, bool visible, params string[] uiName)
	{
		foreach(string name in uiName) {
			GameObject obj = FindObject(winObj, name);
			if(obj != null) {
				obj.SetActive(visible);
			}
		}
	}
	
	/// <summary>
	/// Looks for the button on obj first, then on its children; returns false if no UIButton is
	/// found.
	/// </summary>
	public static bool SetButtonEnable(GameObject obj, bool enable) {
		if(obj != null) {
			UIButton button = obj.GetComponent<UIButton>();
			if(button == null) {
				button = obj.GetComponentInChildren<UIButton>();
			}
			if(button != null) {
				button.isEnabled = enable;
				return true;
			}
		}
		return false;		
	}
	
	public static bool SetButtonColor(GameObject obj, Color color) {
		if(obj != null) {
			UIButton button = obj.GetComponent<UIButton>();
			if(button == null) {
				button = obj.GetComponentInChildren<UIButton>();
			}
			if(button != null) {
				button.defaultColor = color;
				return true;
			}
		}
		return false;		
	}
	
	public static GameObject LoadPrefabs(string prefabsName) {
		return GameCommon.Load("prefabs/" + prefabsName);
	}
	
	public static GameObject Load(string path) {
		return Resources.Load(path) as GameObject;
	}
	
	/// <summary>
	/// Loads Resources/prefabs/prefabsName and returns null if it is missing or not a GameObject.
	/// With a parent, the clone is reparented and its local position, rotation and scale are reset;
	/// without one, it keeps the position Instantiate gave it.
	/// </summary>
	public static GameObject LoadAndInstantiatePrefabs(GameObject parent, string prefabsName) {
		UnityEngine.Object prefabs = LoadPrefabs(prefabsName);
		GameObject obj = null;
		if(prefabs != null) {
			obj = UnityEngine.Object.Instantiate(prefabs) as GameObject;
			if(obj != null && parent != null) {
				obj.transform.parent = parent.transform;
				obj.transform.position = Vector3.zero;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localRotation = Quaternion.identity;
				obj.transform.localScale = Vector3.one;
			}
		}
		return obj;
	}
	
	/// <summary>
	/// Same reparenting and reset as LoadAndInstantiatePrefabs, for an object already in hand.
	/// </summary>
	public static GameObject Instantiate(GameObject parent, GameObject obj) {
		GameObject newObj = UnityEngine.Object.Instantiate(obj) as GameObject;
		if(newObj != null && parent != null) {
			newObj.transform.parent = parent.transform;
			newObj.transform.position = Vector3.zero;
			newObj.transform.localPosition = Vector3.zero;
			newObj.transform.localRotation = Quaternion.identity;
			newObj.transform.localScale = Vector3.one;
		}
		return newObj;
	}
	
	/// <summary>
	/// Projects through Camera.main, then rescales pixels into the centered virtual space. On a
	/// 1920x1080 screen, pixel (960, 540) maps to (0, 0) and (1920, 1080) maps to (640, 400). Depth
	/// is dropped.
	/// </summary>
	public static Vector3 WorldToScreenPoint(Vector3 position) {
		Vector3 point = Camera.main.WorldToScreenPoint(position);
		point.z = 0;
		point.x = point.x / Screen.width * mViewPort.x - mViewPort.x/2;
		point.y = point.y / Screen.height * mViewPort.y - mViewPort.y/2;
		return point;
	}

	/// <summary>
	/// Amounts in [0, int.MaxValue) and in (-1000, 0) print in full; anything else is scaled down.
	/// The bracket tags wrap the text in one color for non-negative amounts and another for
	/// negative ones, unless ignoreColor is set.
	/// </summary>
	public static string GetGoldString(long gold, bool ignoreColor = false)
	{
		if(gold < int.MaxValue && gold >= 0)
		{
			if(ignoreColor)
			{
				return gold + "";
			}
			return "[2aa516]" + gold + "[-]";
		}
		else if(gold < 0 && gold > -1000)
		{
			if(ignoreColor)
			{
				return gold + "";
			}
			return "[ff0e0e]" + gold + "[-]";
		}
		
		// The loop runs goldUnit.Length - 1 times, so at most one extra division happens. Example:
		// -3456789 gives diff 3456.789 and t = 3, so diff becomes 3.456789 with i = 1 and prints
		// as -3.45M. -2500 gives diff 2.5 and t = 0, so it prints -2.5K. Five billion stays in M
		// as 5000M.
		float value = 1000;		
		float diff = Mathf.Abs(gold) / value;
		int i = 0;
		for(i = 0; i < goldUnit.Length - 1; ++i)
		{
			int t = (int)diff / (int)value;
			if(t <= 0)
			{
				break;
			}
			
			diff = diff / value;
		}

		
		// Cuts the string two digits after the decimal point without rounding; a string without a
		// point is left whole.
		string diffString = diff.ToString();
		int index = diffString.IndexOf(".");
		if(index > 0)
		{
			diffString = diffString.Substring(0, Mathf.Min(diffString.Length, index + 3));
		}
		
		if(ignoreColor)
		{
			if(gold >= 0)
				return diffString + goldUnit[i];
			else
				return "-" + diffString + goldUnit[i];
		}
		
		if(gold >= 0)
			return "[2aa516]" + diffString + goldUnit[i] + "[-]";
		else
			return "[ff0e0e]-" + diffString + goldUnit[i] + "[-]";
	}
	
	/// <summary>
	/// Keeps index + bit characters, so bit counts the point too: 3.14159 with bit 3 gives 3.14. No
	/// rounding is done.
	/// </summary>
	public static string Float2string(float value, int bit)
	{
		string diffString = value.ToString();
		int index = diffString.IndexOf(".");
		if(index > 0)
		{
			diffString = diffString.Substring(0, Mathf.Min(diffString.Length, index + bit));
		}
		return diffString;
	}

	//随机cnt个元素，返回随机数列表 【start, end)
	public static List<int> RandomList(int cnt, int start, int end)
	{
		// Draws without replacement from a pool of every value in [start, end). Values never
		// repeat, at most end - start come back, and they arrive in random order. An empty range
		// gives an empty list.
		List<int> result = new List<int>();
		
		List<int> origin = new List<int>();
		for(int i = start; i < end; ++i)
		{
			origin.Add(i);
		}
		
		for(int i = 0; i < cnt; ++i)
		{
			if(origin.Count <= 0)
			{
				break;
			}
			
			int index = UnityEngine.Random.Range(0, origin.Count);
			int value = origin[index];
			origin.RemoveAt(index);
			result.Add(value);
		}
		
		return result;
	}


	//随机
	public static int CreateRandom(int origin, float low, float up)
	{
		// Integer Random.Range excludes its upper bound, so the offset lies in [l, u) and the
		// jitter in -4..3. Example: origin 100, low -0.1 and up 0.2 give 86..122. The result is
		// never below 1.
		int l = (int)(origin * low);
		int u = (int)(origin * up);
		return Mathf.Max(1, origin + UnityEngine.Random.Range(l, u) + UnityEngine.Random.Range(-4, 4));
	}

	//随机
	public static int CreateRandom(float origin, float low, float up)
	{
		// Truncates origin toward zero before delegating.
		return CreateRandom((int)origin, low, up);
	}

	//打乱
	public static void Shuffle(int[] s)
    {
        // Fisher-Yates shuffle in place: each slot, from the end, swaps with a random slot at or
        // before it, since Range(0, i + 1) yields 0..i.
        int count = s.Length;
        for (int i = count - 1; i > 0; i--)
        {
            var j = UnityEngine.Random.Range(0, i + 1);

            var temp = s[i];
            s[i] = s[j];
            s[j] = temp;
        }
    }
}
