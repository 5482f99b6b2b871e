/*
 * Shows a pop-up message box with a title, a player greeting, a scrollable message and up to three
 * action buttons. On awake it registers the window settings with the window manager and caches its
 * widgets and an optional TweenScale. Callers fill it with SetTitle, SetMsg and the three
 * Set...BtnCallBack methods. Each of those setters shows its button, binds its click callback and
 * hides the close button. ResetWindow hides the three buttons again. ShowWindow keeps IsLock set
 * until the enter scale animation finishes.
 */
namespace TinyFrameWork
{
	public class UIMessageBox : UIBaseWindow, IWindowAnimation
	{
		private UILabel lbMsg;

		private UILabel lbCenter;

		private UILabel lbRight;

		private UILabel lbLeft;

		private UILabel lbTitle;

		private UILabel lbPlayerName;

		private UnityEngine.GameObject btnLeft;

		private UnityEngine.GameObject btnRight;

		private UnityEngine.GameObject btnCenter;

		public UnityEngine.GameObject btnClose;

		private TweenScale twScale;

		private UIScrollView mScrollview;

		public override void InitWindowOnAwake()
		{
			this.windowID = WindowID.WindowID_MessageBox;
			base.InitWindowOnAwake();
			this.windowData.windowType = UIWindowType.PopUp;
			this.windowData.showMode = UIWindowShowMode.DoNothing;
			this.windowData.colliderMode = UIWindowColliderMode.Normal;
			this.lbPlayerName = GameUtility.FindDeepChild<UILabel>(base.gameObject, "content/scrollview/title");
			this.lbTitle = GameUtility.FindDeepChild<UILabel>(base.gameObject, "dialog/dialogName");
			this.lbMsg = GameUtility.FindDeepChild<UILabel>(base.gameObject, "content/scrollview/Label");
			this.btnCenter = GameUtility.FindDeepChild(base.gameObject, "content/centerBtn").gameObject;
			this.btnRight = GameUtility.FindDeepChild(base.gameObject, "content/rightBtn").gameObject;
			this.btnLeft = GameUtility.FindDeepChild(base.gameObject, "content/leftBtn").gameObject;
			this.btnClose = GameUtility.FindDeepChild(base.gameObject, "dialog/closebtn").gameObject;
			this.twScale = base.gameObject.GetComponent<TweenScale>();
			this.lbCenter = GameUtility.FindDeepChild<UILabel>(base.gameObject, "content/centerBtn/Label");
			this.lbLeft = GameUtility.FindDeepChild<UILabel>(base.gameObject, "content/leftBtn/Label");
			this.lbRight = GameUtility.FindDeepChild<UILabel>(base.gameObject, "content/rightBtn/Label");
			this.mScrollview = GameUtility.FindDeepChild<UIScrollView>(base.gameObject, "content/scrollview");
			// The close button is bound once, here. It asks UIManager to close the message box and
			// passes null as the argument.
			UIEventListener.Get(this.btnClose).onClick = delegate(UnityEngine.GameObject a)
			{
				UIManager.GetInstance().CloseMessageBox(null);
			};
		}

		public override void ResetWindow()
		{
			// Only the three action buttons are hidden. The labels keep their old text until they
			// are set again.
			base.ResetWindow();
			NGUITools.SetActive(this.btnCenter, false);
			NGUITools.SetActive(this.btnLeft, false);
			NGUITools.SetActive(this.btnRight, false);
		}

		public void SetMsg(string msg)
		{
			// Turns each literal backslash followed by n into a real newline, so text written as
			// a\nb shows on two lines. msg must not be null, because Replace is called on it.
			msg = msg.Replace("\\n", "\n");
			this.lbMsg.text = msg;
		}

		public void SetTitle(string title)
		{
			this.lbTitle.text = title;
			// The greeting reads PlayerData.Instance.name each time a title is set, so it shows
			// the current name.
			this.lbPlayerName.text = "Hi, " + PlayerData.Instance.name;
		}

		public void SetCenterBtnCallBack(string msg, UIEventListener.VoidDelegate callBack)
		{
			this.lbCenter.text = msg;
			NGUITools.SetActive(this.btnCenter, true);
			// Assigning onClick replaces any earlier callback, so only the latest one runs for
			// this button.
			UIEventListener.Get(this.btnCenter).onClick = callBack;
			// Configuring any action button hides the close button, and nothing in this class
			// shows it again.
			this.btnClose.SetActive(false);
		}

		public void SetLeftBtnCallBack(string msg, UIEventListener.VoidDelegate callBack)
		{
			this.lbLeft.text = msg;
			NGUITools.SetActive(this.btnLeft, true);
			UIEventListener.Get(this.btnLeft).onClick = callBack;
			this.btnClose.SetActive(false);
		}

		public void SetRightBtnCallBack(string msg, UIEventListener.VoidDelegate callBack)
		{
			this.lbRight.text = msg;
			NGUITools.SetActive(this.btnRight, true);
			UIEventListener.Get(this.btnRight).onClick = callBack;
			this.btnClose.SetActive(false);
		}

		public override void ShowWindow()
		{
			base.ShowWindow();
			// Resetting the scroll view puts the new message back at the top.
			this.mScrollview.ResetPosition();
			// IsLock stays true for the whole enter animation and is cleared from its finish
			// callback. Without a TweenScale it is cleared at once.
			this.IsLock = true;
			this.EnterAnimation(delegate
			{
				this.IsLock = false;
			});
		}

		public override void HideWindow(System.Action action = null)
		{
			base.HideWindow(action);
			// Also stops any Invoke timers still pending on this component.
			base.CancelInvoke();
		}

		public void EnterAnimation(EventDelegate.Callback onComplete)
		{
			if (this.twScale != null)
			{
				this.twScale.ResetToBeginning();
				this.twScale.PlayForward();
				// EventDelegate.Set replaces earlier onFinished handlers, so enter and quit
				// callbacks never stack on the tween.
				EventDelegate.Set(this.twScale.onFinished, onComplete);
			}
			else
			{
				// Without a TweenScale there is nothing to wait for.
				onComplete();
			}
		}

		public void QuitAnimation(EventDelegate.Callback onComplete)
		{
			if (this.twScale != null)
			{
				// Plays back from the current value without a reset, so quitting partway through
				// entering shrinks from the partial scale.
				this.twScale.PlayReverse();
				EventDelegate.Set(this.twScale.onFinished, onComplete);
			}
			else
			{
				onComplete();
			}
		}

		public void ResetAnimation()
		{
			if (this.twScale != null)
			{
				this.twScale.ResetToBeginning();
			}
		}
	}
}
