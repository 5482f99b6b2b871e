using UnityEngine;
using System;

public class AppStore : MonoBehaviour {
	public static AppStore instance;
	// Use this for initialization
	void Awake ()
	{
		instance = this;
		DontDestroyOnLoad (this.gameObject);
	}
	private void GoOn()
	{
	}	
	private void GoOnSuccess()
	{
	}
	private void GoOnCrack(string msg)
	{
		GoOnFail (msg);
	}
	private void GoOnFail(string msg)
	{
		UIMainMenu.Instance.ShowToast (TableManager.GetString ("buyfail") + " " + msg);
		if (msg.Equals ("0"))
			UIMainMenu.Instance.ShowToast (TableManager.GetString ("buy_fail0"));
	}
	private void GoOnRestore(string msg)
	{
		BuySuccess (msg);
		UIMainMenu.Instance.ShowToast (TableManager.GetString ("buysuccess") + " " + msg);
	}
	private void ShowProduct(string msg)
	{
		Debug.Log ("ShowProduct " + msg);
	}
	private void CheckNet() {
	}

	void BuySuccess(string msg)
	{
		Debug.Log ("buySuccess msg");
		UIMainMenu.Instance.ShowToast (TableManager.GetString ("buysuccess") + " " + msg);
		string buyGold = msg.Replace ("diamond", string.Empty);
		int buyGoldNum = 0;
		Int32.TryParse (buyGold, out buyGoldNum);
		GameManger.Instance.AddDimond (buyGoldNum*2);
		Debug.Log ("buy success diamond " + buyGoldNum);
	}

	public static void BuyItem(string msg)
	{
		string strName = "diamond60";
		if (msg == "buy1")
			strName = "diamond250";
		else if (msg == "buy2")
			strName = "diamond500";
		else if (msg == "buy3")
			strName = "diamond6480";
		InAppStore.Buy (strName);
	}
}
