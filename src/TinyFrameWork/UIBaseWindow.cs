using System;
using UnityEngine;

namespace TinyFrameWork
{
	/// <summary>
	/// Base of every window. UIManager loads the view, sets showData and calls ShowWindow; the
	/// window sets its ids and WindowData in InitWindowOnAwake.
	/// </summary>
	public class UIBaseWindow : MonoBehaviour
	{
		public WindowID windowID = WindowID.WindowID_Invalid;
		/// <summary>The window ReturnWindow goes back to; WindowID_Invalid for none.</summary>
		public WindowID preWindowID = WindowID.WindowID_Invalid;
		public WindowData windowData;
		public ShowWindowData showData;
		/// <summary>While set, UIManager.HideWindow leaves the window shown.</summary>
		public bool IsLock;

		protected virtual void Awake()
		{
			InitWindowOnAwake();
		}

		public virtual void InitWindowOnAwake()
		{
			windowData = new WindowData();
		}

		public virtual void ShowWindow()
		{
			gameObject.SetActive(true);
		}

		/// <summary>
		/// Hides the window, then calls the action. A window with an exit animation is hidden when
		/// that animation completes.
		/// </summary>
		public virtual void HideWindow(Action action = null)
		{
			IWindowAnimation animation = this as IWindowAnimation;
			if (animation != null)
			{
				animation.QuitAnimation(delegate { Hidden(action); });
			}
			else
			{
				Hidden(action);
			}
		}

		private void Hidden(Action action)
		{
			gameObject.SetActive(false);
			if (action != null)
			{
				action();
			}
		}

		public virtual void ResetWindow()
		{
		}
	}
}
