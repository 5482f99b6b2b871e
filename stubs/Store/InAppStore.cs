// Stand-in for the app store's purchase plugin. Billing is not rebuilt here: the store answers the
// AppStore object by message, as the plugin does, unpaid (GoOnFail) unless a test sets answersPaid.
using UnityEngine;

public static class InAppStore
{
	/// <summary>Only a test sets this, to have the store answer paid through BuySuccess.</summary>
	public static bool answersPaid;

	public static void Buy(string product)
	{
		GameObject store = GameObject.Find("AppStore");
		if (answersPaid)
			store.SendMessage("BuySuccess", product);
		else
			store.SendMessage("GoOnFail", "not paid");
	}
}
