/*
 * Holds the player's saved state as one serializable object, persisted as JSON in PlayerPrefs
 * under a single key. Instance loads it lazily: it tries the stored JSON first and only builds a
 * fresh object if nothing parses, and that constructor seeds the company ranking from the rank
 * table. SaveGameData writes the current instance back, and Destroy drops the cached copy so the
 * next access reloads.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerData {
	//---basic----
	public string name = string.Empty;
	public int timeYear = 1;	
	public int timeMonth = 1;
	public int timeDay = 1;
	public int gold = 999999999;
	public int diamond = 999999999;
	public int pay = 0;
	public int fans = 0;
	public int tiantiRank = 0;	//cssj tiantiscore
	public int[] cup = new int[4];// 4 cup
	public int phy = 0;
	public bool isTutorial = true;

	//player specific 
	public int zhibolevel = 0;
	public int room = 0;
	public int inOffer=0;
	public int inLive = 0;
	public int inReward = 0;
	public int luck = 0;
	public int buyRoom0 = 0;
	public int buyRoom1 = 0;

	//bubble
	public int[] uiBubble = new int[4];
	//research
	public int[] skillSetting = new int[10];
	public int[] teamSetting = new int[10];
	public int[] BrainSetting = new int[10];
	//hero stat

	public int[] herolevel = new int[113];
	public string team=string.Empty;
	//gameRanklist
	public List<Company> mRankCompany = new List<Company>();
	public string mLastRankTime;
	
	public PlayerData (){
		// Reads each rank row's cn_name or en_name column according to the system language and
		// parses its score column. int.Parse throws on a non-integer score, and
		// TableManager.Instance loads every table on first use.
		if (mRankCompany.Count == 0) {
			List<string> rows = TableManager.Instance.mRankConfig.GetRowKeys ();
			for(int i = 0 ; i< rows.Count ; i++){
				string cname = null;
				if(GameManger.isChineseLanguage()){
					cname = TableManager.Instance.mRankConfig[rows[i]]["cn_name"];
				}else{
					cname = TableManager.Instance.mRankConfig[rows[i]]["en_name"];
				}
				Company c = new Company ();
				c.name = cname;
				c.score = int.Parse (TableManager.Instance.mRankConfig [rows [i]] ["score"]);
				mRankCompany.Add (c);
			} 
		}
	}
	
	static PlayerData _instance;
	public static PlayerData Instance {
		get {
			if (_instance == null){
				LoadGameData ();
				if(_instance == null){
					_instance = new PlayerData ();
				}
			}
			return _instance;
		}
	}
	
	static string playerKey = "playerdata";
	public static void SaveGameData() {
		PlayerData data = PlayerData.Instance;
		if(data == null) return ;
		string dataStr = JsonUtility.ToJson(data);
		if(string.IsNullOrEmpty(dataStr)){
			return;
		}
		PlayerPrefs.SetString(playerKey,dataStr);
	}
	
	//加载游戏数据
	public static void LoadGameData()
	{
		// The null default separates a missing key from stored data; JSON that yields null leaves
		// _instance unchanged.
		string str = PlayerPrefs.GetString(playerKey,null);
		if (str != null) 
		{
			PlayerData data = JsonUtility.FromJson<PlayerData>(str);
			if(data != null){
				_instance =data;
			}
		}
	}
	
	/// <summary>
	/// Only clears the static cache; nothing is saved here, so changes since the last SaveGameData
	/// are lost.
	/// </summary>
	public void Destroy() {
		_instance = null;
	}

}
