/*
 * Loads six pipe-delimited text tables from Resources into nested dictionaries the first time
 * Instance is read, and serves localized lookups from them. Each table maps a row's first field to
 * a dictionary of column name to value, and the static getters pick the Chinese or English column
 * from the system language.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableManager  {
	
	
	static TableManager _instance;
	private bool isLoad =false;
	// hero configration from excel&csv
	public Dictionary<string,Dictionary<string,string>> mHeroConfig = new Dictionary<string, Dictionary<string, string>>();
	//strings configration from excel&csv
	public Dictionary<string,Dictionary<string,string>> mStringConfig  = new Dictionary<string, Dictionary<string, string>>();
	//zhibo
	public Dictionary<string,Dictionary<string,string>> mZhiboConfig  = new Dictionary<string, Dictionary<string, string>>();
	//rankConfig
	public Dictionary<string,Dictionary<string,string>> mRankConfig  = new Dictionary<string, Dictionary<string, string>>();
	//teamConfig
	public Dictionary<string,Dictionary<string,string>> mTeamConfig  = new Dictionary<string, Dictionary<string, string>>();
	//playerConfig
	public Dictionary<string,Dictionary<string,string>> mPlayerConfig  = new Dictionary<string, Dictionary<string, string>>();


	public static TableManager Instance {
		get {
			if(_instance == null){
				_instance = new TableManager ();
				_instance.InitTable();
			} 
			return _instance;
		}
	}
	//init all tables
	public void InitTable() {
		// The isLoad flag stops a second call from adding duplicate rows, which Dictionary.Add
		// would reject.
		if (!isLoad) {
			isLoad = true;
			//read tables
			ReadTableConfig (mHeroConfig, "text/hero");
			ReadTableConfig (mStringConfig, "text/string");
			ReadTableConfig (mZhiboConfig, "text/zhibo");
			ReadTableConfig (mRankConfig, "text/rank");
			ReadTableConfig (mTeamConfig, "text/team");
			ReadTableConfig (mPlayerConfig, "text/player");
		} 
	}
	
	//read from file into dictionary
	private void ReadTableConfig(Dictionary<string,Dictionary<string,string>> mDic,string name){
		
		// The asset must exist; a missing one leaves tableText null and the next line throws.
		TextAsset tableText = (TextAsset) Resources.Load (name, typeof(TextAsset));
		
		string[] lines  = tableText.text.Split ('\n');
		//find title col 
		string[] titles = lines [0].Split ("|" [0]);
		for (int i =1; i<lines.Length; i++) {
			// A blank line, such as the one after a trailing newline, holds no row.
			if (lines[i].Trim().Length == 0) {
				continue;
			}
			Dictionary<string,string> dic = new Dictionary<string, string>();
			string[] vals = lines[i].Split("|"[0]);
			
			// Field 0 becomes the row key, so it is skipped here. A row with more fields than the
			// header throws, and Trim strips the carriage return left by splitting on newline.
			for(int j =1 ;j<vals.Length;j++){
				dic.Add(titles[j].Trim(),vals[j].Trim());
			}
			// A repeated row key throws from Dictionary.Add.
			mDic.Add (vals[0].Trim(),dic);
		}
		
	}

	public static string GetString(string key) {
		string lang = "en";
		if(GameManger.isChineseLanguage()){
			lang="cn";
		}
		// Uses the en or cn column and returns null when the key is absent.
		if (Instance.mStringConfig.ContainsKey (key)) {
			return Instance.mStringConfig[key][lang].ToString();
		}
		return null;
	}

	public static string GetHeroName(int heroCode) {
		string lang = string.Empty;
		if (GameManger.isChineseLanguage ()) {
			lang = "_cn";
		}
		// The key is the code's decimal string, so 12 reads row "12" and its name or name_cn
		// column.
		return Instance.mHeroConfig [heroCode + string.Empty] ["name"+lang];
	}

	public static string GetPlayerName(int heroCode) {
		string lang = string.Empty;
		if (GameManger.isChineseLanguage ()) {
			lang = "_cn";
		}
		return Instance.mPlayerConfig [heroCode + string.Empty] ["name"+lang];
	}

	public static string GetTeamName(int heroCode) {
		return Instance.mTeamConfig [heroCode + string.Empty] ["name"];
	}

	/// <summary>
	/// Linear search by team name. The rate is parsed with invariant culture and scaled by 1000, so
	/// "0.65" gives 650, and an unknown team gets 500.
	/// </summary>
	public static int GetTeamWinRate(string name) {
		Dictionary<string,Dictionary<string,string>>.KeyCollection list = Instance.mTeamConfig.Keys;
		foreach(string s in list){
			if(Instance.mTeamConfig[s]["name"].Equals(name)){
				string rate = Instance.mTeamConfig[s]["rate"];
				float b = float.Parse(rate, System.Globalization.CultureInfo.InvariantCulture);
				return (int)(b * 1000);
			}
		}
		return 500;
	}
}
