/*
 * Drives the on-screen character as a singleton. Each Do method fires an Animator trigger and
 * records the matching PlayState, which CheckPlayerState uses to refuse new actions with a toast
 * unless the character is Idle. Playing and streaming show a screen child whose sprite changes
 * randomly every 1.5 seconds after a 2-second start. Stopping shows the end sprite and hides the
 * screen 2 seconds later.
 */
using UnityEngine;

public class PlayerManger : MonoBehaviour {
	public static PlayerManger Instance;
	private Animator mAnimator;
	public enum PlayState{
		Idle,Play,Note,Watch,Sleep,Zhibo
	}
	
	public PlayState state;
	
	private GameObject mHDObj;
	private GameObject mScreenObj;
	public Sprite[] mScreenSpite;
	public Sprite mScreenStart;
	public Sprite mScreenEnd;
	
	void Awake() {
		Instance = this;
		mAnimator = this.GetComponent<Animator> ();
		state = PlayState.Idle;
		// The children hd and screen must sit directly under this object, or Awake throws.
		mHDObj = transform.FindChild ("hd").gameObject;
		mScreenObj = transform.FindChild ("screen").gameObject;
	}
	
	public Vector3 GetPlayerPosition() {
		return transform.position;
	}
	
	public void DoSleep() {
		mAnimator.SetTrigger ("sleep");
		state = PlayState.Sleep;
	}
	
	public void DoPlayGame() {
		mAnimator.SetTrigger ("type");
		state = PlayState.Play;	
		DoScreenShow ();
	}
	
	
	public void DoScreenShow() {
		mScreenObj.GetComponent<SpriteRenderer> ().sprite = mScreenStart;
		mScreenObj.SetActive (true);
		InvokeRepeating ("ChangeScreen", 2f, 1.5f);
	}
	
	public void StopScreenShow() {
		mScreenObj.GetComponent<SpriteRenderer> ().sprite = mScreenEnd;
		Invoke ("StopGameDelay", 2f);
	}	
	
	public void DoZhibo() {
		mAnimator.SetTrigger ("type");
		state = PlayState.Zhibo;	
		mScreenObj.SetActive (true);
		InvokeRepeating ("ChangeScreen", 2f, 1.5f);
		mHDObj.SetActive (true);
		Debug.Log ("hd Visible");
	}
	
	public void StopZhibo() {
		DoIdle ();
		// CancelInvoke must come before StopScreenShow. It clears every pending invoke on this
		// component, including ChangeScreen, and called afterwards it would also cancel the
		// StopGameDelay that hides the screen.
		CancelInvoke ();
		StopScreenShow ();
		mHDObj.SetActive (false);
	}
	
	public void DoStopGame() {
		DoIdle();
		CancelInvoke ();
		StopScreenShow ();
	}
	
	public void DoNote() {
		mAnimator.SetTrigger ("note");
		state = PlayState.Note;	
	}
	
	public void DoIdle() {
		mAnimator.SetTrigger ("idle");
		state = PlayState.Idle;
		GameManger.Instance.StopCreateBuuble();
	}
	
	void ChangeScreen() {
		// Random.Range with int bounds excludes the maximum, so the index stays within the sprite
		// array.
		mScreenObj.GetComponent<SpriteRenderer> ().sprite = mScreenSpite [Random.Range (0, mScreenSpite.Length)];
	}
	
	void StopGameDelay() {
		mScreenObj.SetActive (false);
	}
	
	/// <summary>
	/// Only Idle returns true; every other state shows its own busy message.
	/// </summary>
	public bool CheckPlayerState() {
		if(state == PlayState.Play) {
			UIMainMenu.Instance.ShowToast (TableManager.GetString ("busyplay"));
			return false;	
		}else if (state == PlayState.Note) {
			UIMainMenu.Instance.ShowToast (TableManager.GetString ("busynote"));
			return false;	
		}else if (state == PlayState.Zhibo) {
			UIMainMenu.Instance.ShowToast (TableManager.GetString ("busyzhibo"));
			return false;	
		}else if (state == PlayState.Sleep) {
			UIMainMenu.Instance.ShowToast (TableManager.GetString ("busysleep"));
			return false;	
		}else if (state == PlayState.Watch) {
			UIMainMenu.Instance.ShowToast (TableManager.GetString ("busywatch"));
			return false;	
		}
		return true;
	}
}
