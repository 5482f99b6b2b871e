using System;
using System.Collections.Generic;
using UnityEngine;

namespace TinyFrameWork
{
	/// <summary>
	/// Opens and closes the windows. A window's view is loaded from Resources on first use and
	/// kept under "UI Root" under the view's name.
	/// </summary>
	public class UIManager
	{
		private static UIManager instance;
		private Dictionary<WindowID, UIBaseWindow> allWindows = new Dictionary<WindowID, UIBaseWindow>();
		private Dictionary<WindowID, UIBaseWindow> shownWindows = new Dictionary<WindowID, UIBaseWindow>();
		/// <summary>The last shown window that is not a pop-up: the one ReturnWindow leaves.</summary>
		private UIBaseWindow curNavigationWindow;
		/// <summary>Every window once shown, the last shown last: the order NGUI lays them over each other.</summary>
		public List<UIBaseWindow> showOrder = new List<UIBaseWindow>();

		public static UIManager GetInstance()
		{
			if (instance == null)
			{
				instance = new UIManager();
			}
			return instance;
		}

		private UIBaseWindow GetWindow(WindowID id)
		{
			UIBaseWindow window;
			if (!allWindows.TryGetValue(id, out window))
			{
				string viewName = id.ToString().Replace("WindowID_", string.Empty);
				if (!viewName.StartsWith("UI"))
				{
					viewName = "UI" + viewName;
				}
				GameObject prefab = (GameObject)Resources.Load(viewName);
				GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
				go.name = viewName;
				go.transform.parent = GameObject.Find("UI Root").transform;
				window = go.GetComponent<UIBaseWindow>();
				allWindows[id] = window;
			}
			return window;
		}

		/// <summary>
		/// Shows the window with the given data, every time it is asked, also when it is already
		/// shown. A HideOther window first hides the others.
		/// </summary>
		public void ShowWindow(WindowID id, ShowWindowData data = null)
		{
			UIBaseWindow window = GetWindow(id);
			window.showData = data;
			if (window.windowData.showMode == UIWindowShowMode.HideOther)
			{
				foreach (UIBaseWindow other in new List<UIBaseWindow>(shownWindows.Values))
				{
					if (other != window)
					{
						HideWindow(other.windowID);
					}
				}
			}
			shownWindows[id] = window;
			showOrder.Remove(window);
			showOrder.Add(window);
			if (window.windowData.windowType != UIWindowType.PopUp)
			{
				curNavigationWindow = window;
			}
			window.ShowWindow();
		}

		/// <summary>Hides a shown window, then calls the action; a locked window stays shown.</summary>
		public void HideWindow(WindowID id, Action action = null)
		{
			UIBaseWindow window;
			if (!shownWindows.TryGetValue(id, out window) || window.IsLock)
			{
				return;
			}
			shownWindows.Remove(id);
			window.HideWindow(action);
		}

		/// <summary>Hides every shown window; pop-ups too when includePopUp is set.</summary>
		public void HideAllShownWindow(bool includePopUp = false)
		{
			foreach (UIBaseWindow window in new List<UIBaseWindow>(shownWindows.Values))
			{
				if (includePopUp || window.windowData.windowType != UIWindowType.PopUp)
				{
					shownWindows.Remove(window.windowID);
					window.HideWindow();
				}
			}
		}

		/// <summary>Hides the current window and shows the window it came from.</summary>
		public void ReturnWindow()
		{
			UIBaseWindow window = curNavigationWindow;
			if (window == null)
			{
				return;
			}
			HideWindow(window.windowID);
			if (window.preWindowID != WindowID.WindowID_Invalid)
			{
				ShowWindow(window.preWindowID);
			}
		}

		private UIMessageBox PrepareMessageBox(string title, string msg)
		{
			UIMessageBox box = (UIMessageBox)GetWindow(WindowID.WindowID_MessageBox);
			box.ResetWindow();
			box.btnClose.SetActive(true);
			box.SetTitle(title);
			box.SetMsg(msg);
			return box;
		}

		public void ShowMessageBox(string title, string msg)
		{
			PrepareMessageBox(title, msg);
			ShowWindow(WindowID.WindowID_MessageBox);
		}

		public void ShowMessageBox(string title, string msg, string centerStr, UIEventListener.VoidDelegate centerCallBack)
		{
			PrepareMessageBox(title, msg).SetCenterBtnCallBack(centerStr, centerCallBack);
			ShowWindow(WindowID.WindowID_MessageBox);
		}

		public void ShowMessageBox(string title, string msg, string leftStr, UIEventListener.VoidDelegate leftCallBack, string rightStr, UIEventListener.VoidDelegate rightCallBack)
		{
			UIMessageBox box = PrepareMessageBox(title, msg);
			box.SetLeftBtnCallBack(leftStr, leftCallBack);
			box.SetRightBtnCallBack(rightStr, rightCallBack);
			ShowWindow(WindowID.WindowID_MessageBox);
		}

		public void CloseMessageBox(Action action)
		{
			HideWindow(WindowID.WindowID_MessageBox, action);
		}
	}
}
