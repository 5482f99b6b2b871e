/*
 * Runs a timed loading indicator: a sprite steps through twelve frames while an iTween value
 * drives a percentage label, and at the end both are hidden and the callback runs.
 */
using System;
using System.Collections;

using UnityEngine;

public class MainProgress : MonoBehaviour {
	
	public static MainProgress Instance;
	public int			mCnt;
	GameObject 			mLabel;
	GameObject			mSprite;
	System.Action 		mCallBack;

	void Awake()
	{
		mLabel = GameCommon.FindObject (gameObject,"Label");
		mSprite = GameCommon.FindObject (gameObject,"image");
		Instance = this;
	}

	public void StartProgress(int second, System.Action callback)
	{
		mCnt = 0;
		mCallBack = callback;

		// The interval fits the 12 frames into 90% of the duration. For 10 seconds the interval is
		// 0.75s, so the last frame shows at 8.25s.
		InvokeRepeating("ChangeImage",0f,second*0.9f/12);
		Hashtable hashTable = new Hashtable();
		hashTable.Add ("from", 0);
		// The tween goes to 120 but the label caps at 100, so it reads 100% after five sixths of
		// the time.
		hashTable.Add ("to", 120);
		hashTable.Add ("time", second);
		hashTable.Add ("onupdate", "ProgressUpdate");
		hashTable.Add ("onupdatetarget", gameObject);
		hashTable.Add ("oncomplete", "ProgressEnd");
		iTween.ValueTo (gameObject, hashTable);

		mSprite.SetActive(true);
		mLabel.SetActive(true);
	}

	void ProgressUpdate(float p)
	{
		int val = (int)p;
		mLabel.GetComponent<UILabel> ().text = Math.Min (val, 100) + "%";
	}

	void ProgressEnd()
	{
		Debug.Log ("progress End");
		mSprite.SetActive(false);
		mLabel.SetActive(false);
		CancelInvoke ();
		if (mCallBack != null)
			mCallBack ();
	}

	void ChangeImage()
	{
		mCnt++;
		mSprite.GetComponent<UISprite> ().spriteName = "p" + mCnt;
		if(mCnt == 12)
			CancelInvoke ();
	}
}
