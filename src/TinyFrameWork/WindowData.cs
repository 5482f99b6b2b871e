/*
 * Data holders for a window framework: window type and modes, which window to hide and which to
 * show on going back, and show options with a free-form data table.
 */
using System.Collections;
using System.Collections.Generic;

namespace TinyFrameWork{
	public class WindowData
	{
		public bool isStartWindow;
		public UIWindowType windowType;
		public UIWindowShowMode showMode;
		public UIWindowColliderMode colliderMode;
	}

	public class BackWindowSequenceData
	{
		public UIBaseWindow hideTargetWindow;
		public List<WindowID> backShowTargets;
	}

	public class ShowWindowData
	{
		public bool forceResetWindow;
		public bool forceClearBackSeqData;
		public Hashtable data = new Hashtable();
	}
}
