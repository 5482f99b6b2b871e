using UnityEngine;

namespace TinyFrameWork
{
	public static class GameUtility
	{
		/// <summary>
		/// The transform at that path below the object; failing that, the first match of the path
		/// below each child in turn, searched the same way; else null.
		/// </summary>
		public static Transform FindDeepChild(GameObject parent, string path)
		{
			Transform found = parent.transform.Find(path);
			if (found != null)
			{
				return found;
			}
			foreach (Transform child in parent.transform)
			{
				found = FindDeepChild(child.gameObject, path);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public static T FindDeepChild<T>(GameObject parent, string path) where T : Component
		{
			Transform found = FindDeepChild(parent, path);
			return found == null ? null : found.GetComponent<T>();
		}
	}
}
