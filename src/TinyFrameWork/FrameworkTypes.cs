/*
 * Declares a bool-returning callback delegate and interfaces for event registration and window
 * animations.
 */
namespace TinyFrameWork
{
	public delegate bool BoolDelegate();

	interface IEventListener
	{
		void RegisterEvent();
		void UnRegisterEvent();
	}

	interface IWindowAnimation
	{
		void EnterAnimation(EventDelegate.Callback onComplete);
		void QuitAnimation(EventDelegate.Callback onComplete);
		void ResetAnimation();
	}
}
