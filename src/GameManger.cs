/*
 * Runs the main scene as a singleton set in Awake: it picks the UI language, caches three room
 * objects, shows an interstitial ad every 420 seconds, and offers helpers for currency, stamina,
 * research points and ranking. Each Add method changes PlayerData first and then uses iTween to
 * animate the displayed number from the old value to the new one, finishing in RefreshInfoUI.
 * Check methods show a message box or toast and return false when a resource is short, and the Use
 * methods call them before spending. Static helpers compute simulated match results, and Helpers
 * adds index-based lookups over the nested string tables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TinyFrameWork;

public class GameManger : MonoBehaviour {
	public static GameManger Instance = null;
	public static bool sIsZhibo = false;

	/// <summary>
	/// Filled in Awake from room0 to room2; ChangeRoom activates one of them by index.
	/// </summary>
	GameObject[] mRooms = new GameObject[3];
	
	/// <summary>
	/// Expects a scene object named level with descendants room0, room1 and room2; Instance is set
	/// only after they are cached.
	/// </summary>
	void Awake() {
		string lan="English";

		if (isChineseLanguage()){
			lan = "Chinese";
		}else{
			lan= "English";
		}
		Localization.language = lan;

		GameObject level = GameObject.Find("level");
		for (int i=0;i<3;i++){
			mRooms[i] = GameUtility.FindDeepChild(level,"room"+i).gameObject;
		}

		Instance = this;

		// The first ad request runs immediately, with a delay of 0, and then repeats every 420
		// seconds.
		InvokeRepeating("ShowAd",0,420f);
	}

	void ShowAd() {
		AdUtil.Instance.ShowInterstitial(false);
	}

	/// <summary>
	/// Restores stamina to 100, the same ceiling UsePHY clamps to, then puts the character to
	/// sleep, hides open windows and closes the menu.
	/// </summary>
	public void DoSleep() {
		PlayerData.Instance.phy = 100;
		PlayerManger.Instance.DoSleep();
		UIMainMenu.Instance.DoSleep();
		UIManager.GetInstance().HideAllShownWindow(true);
		UIMainMenu.Instance.CloseMenu();
		SoundManager.Instance.PlaySound("Sleeping");
	}

	/// <summary>
	/// Matches any system language whose enum name contains Chinese, so both simplified and
	/// traditional variants return true.
	/// </summary>
	public static bool isChineseLanguage(){
		if(Application.systemLanguage.ToString().Contains("Chinese")){
			return true;
		}
		return false;
	} 

	/// <summary>
	/// Piecewise linear: 0.7 below 4000 and 0.2 above 8000, sliding between the two in that range;
	/// score 6000 gives 0.7 - 0.5 * 2000 / 4000 = 0.45. Both ends meet their flat parts, so the
	/// curve has no jumps.
	/// </summary>
	public static float GetBaseWinRate(int score){
		float rate1 = 0.7f;
		float rate2 = 0.2f;
		float score1 = 8000f;
		float score2= 4000f;

		if (score < score2) {
			return rate1;
		} else if(score > score1){
			return rate2;
		}else{
			return rate1 - (rate1-rate2)*(score - score2)/(score1 -score2);
		}
	}

	//output[0] 1 win 0 lose , output[1] 1 mvp 0 no
	public static int[] GetSimGameResult(float rate){
		// A win is assumed first and turned into a loss by the roll; the MVP flag is set when
		// Random.Range(0, 4) returns 3, one chance in four.
		int[] output = new int[]{1,0};

		int percent = (int)(rate*1000);

		// Random.Range(0, 1000) returns 0 to 999, and the match is lost only above percent; rate
		// 0.45 gives percent 450, so rolls 0 to 450 win, 451 of 1000.
		if(Random.Range(0,1000) > percent){
			output[0]= 0 ;
		}

		int randMVP =  Random.Range(0,4);

		if(randMVP == 3){
			output[1] = 1;
		}

		return output;
	}

	public void OnApplicationPause(){
		PlayerData.SaveGameData();
	}
	
	/// <summary>
	/// The stored score changes at once; over 1.5 seconds the tween only animates the displayed
	/// number, sending OnValueChange to the rank label on each update and RefreshInfoUI to this
	/// object at the end.
	/// </summary>
	public void AddTiantiScore( int diff) {
		int oldtiantiRank = PlayerData.Instance.tiantiRank;
		int newtiantiRank = PlayerData.Instance.tiantiRank+diff;
		
		GameObject target = UIMainMenu.Instance.uiRank.gameObject;
		PlayerData.Instance.tiantiRank+=diff;
		Hashtable option = new Hashtable();
		option.Add("from",oldtiantiRank);
		option.Add("to",newtiantiRank);
		option.Add("time",1.5f);
		option.Add("onupdate", "OnValueChange");
		option.Add("onupdatetarget", target);
		option.Add("oncomplete","RefreshInfoUI");
		option.Add("oncompletetarget", this.gameObject);
		iTween.ValueTo (target, option);
		
	}
	
	
	/// <summary>
	/// Same pattern as AddTiantiScore, plus a cash sound; no balance check is made here, and
	/// CheckGold provides that check separately.
	/// </summary>
	public void AddGold(int gold) {
		int oldGold = PlayerData.Instance.gold;
		int newGold = PlayerData.Instance.gold+gold;
		
		GameObject target = UIMainMenu.Instance.uiGold.gameObject;
		PlayerData.Instance.gold+=gold;
		Hashtable option = new Hashtable();
		option.Add("from",oldGold);
		option.Add("to",newGold);
		option.Add("time",1.5f);
		option.Add("onupdate", "OnValueChange");
		option.Add("onupdatetarget", target);
		option.Add("oncomplete","RefreshInfoUI");
		option.Add("oncompletetarget", this.gameObject);
		iTween.ValueTo (target, option);
		SoundManager.Instance.PlaySound("cash");
	}
	
	/// <summary>
	/// Same tween pattern for diamonds, with the cash sound.
	/// </summary>
	public void AddDimond(int diamond) {
		
		int oldD = PlayerData.Instance.diamond;
		int newD = PlayerData.Instance.diamond+diamond;
		
		GameObject target = UIMainMenu.Instance.uiDiamond.gameObject;
		PlayerData.Instance.diamond+=diamond;
		Hashtable option = new Hashtable();
		option.Add("from",oldD);
		option.Add("to",newD);
		option.Add("time",1.5f);
		option.Add("onupdate", "OnValueChange");
		option.Add("onupdatetarget", target);
		option.Add("oncomplete","RefreshInfoUI");
		option.Add("oncompletetarget", this.gameObject);
		iTween.ValueTo (target, option);
		
		SoundManager.Instance.PlaySound("cash");
	}
	
	/// <summary>
	/// iTween reaches this method by name through oncomplete, so renaming it stops the refresh
	/// after every Add tween.
	/// </summary>
	void RefreshInfoUI() {
		Debug.Log("RefreshInfoUI");
		UIMainMenu.Instance.RefreshInfoUI ();
	}

	public void CreateBubble(int type) {
		// The int is cast directly to UIMainMenu.BubbltType, and the bubble appears at the
		// player's position with a count of 1.
		UIMainMenu.Instance.GenBubble (PlayerManger.Instance.GetPlayerPosition (),(UIMainMenu.BubbltType)type,1);
	}

	/// <summary>
	/// Spending happens only after CheckPHY passes, and the clamp keeps phy within 0 to 100; phy 30
	/// with cost 10 leaves 20, and the bar animates to it.
	/// </summary>
	public bool UsePHY(int cost) {
		if (!CheckPHY (cost)) {
			return false;
		}
			PlayerData.Instance.phy = Mathf.Clamp((PlayerData.Instance.phy - cost),0,100);
			UIMainMenu.Instance.DoPhyAnimation(PlayerData.Instance.phy);

		return true;
	}

	/// <summary>
	/// When stamina is short, this opens a two-button box. Sleep calls DoSleep, refilling phy to
	/// 100, and both buttons close the box. The method returns false straight away, without waiting
	/// for the choice.
	/// </summary>
	public bool CheckPHY( int cost) {
		if(PlayerData.Instance.phy<cost){
				UIManager.GetInstance().ShowMessageBox(TableManager.GetString("message"),TableManager.GetString("needphy"),TableManager.GetString("sleep"),(GameObject go)=>{
					Instance.DoSleep();
					UIManager.GetInstance().CloseMessageBox(null);
				},TableManager.GetString("ok"),(GameObject go)=>{
					UIManager.GetInstance().CloseMessageBox(null);
				});
				return false;
			}
		return true;
	}

	public void AddResearchPoint(int type, int cnt) {
		// type indexes the four-slot uiBubble array, so only 0 to 3 are valid, and a negative cnt
		// subtracts.
		PlayerData.Instance.uiBubble [type] += cnt;
		UIMainMenu.Instance.RefreshBubbleUI ();
	}

	public void AddFans(int fans) {

		int oldFans = PlayerData.Instance.fans;
		int newFans = PlayerData.Instance.fans+fans;

		GameObject target = UIMainMenu.Instance.uiFans.gameObject;
		PlayerData.Instance.fans+=fans;
		Hashtable option = new Hashtable();
		option.Add("from",oldFans);
		option.Add("to",newFans);
		option.Add("time",1.5f);
		option.Add("onupdate", "OnValueChange");
		option.Add("onupdatetarget", target);
		option.Add("oncomplete","RefreshInfoUI");
		option.Add("oncompletetarget", this.gameObject);
		iTween.ValueTo (target, option);
	}
	
	/// <summary>
	/// The first attempt comes after 1 second and then every rate seconds. Calling this again adds
	/// another repeating invoke, and StopCreateBuuble cancels every one of that name.
	/// </summary>
	public void StartRandomCreatBubble(float rate) {
		InvokeRepeating ("RandomCreatBubble", 1.0f, rate);
	}
	
	void RandomCreatBubble() {
		Debug.Log("bubble");
		// Random.Range(0, 2) yields 0 or 1, so half the ticks spawn a type 3 bubble.
		if (Random.Range (0, 2) == 1) {
			CreateBubble (3);
		}
	}
	
	public void StopCreateBuuble() {
		CancelInvoke ("RandomCreatBubble");
	}
	
	public bool CheckEP(int cost) {
		if (PlayerData.Instance.uiBubble [3] < cost) {
			UIMainMenu.Instance.ShowToast(TableManager.GetString("needep"));
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// The deduction from uiBubble[3] happens only after CheckEP confirms enough, so this path
	/// never drives it below zero; slot 3 then pulses.
	/// </summary>
	public bool UseEP(int cost) {
		if (!CheckEP (cost)) {
			return false;
		}
		PlayerData.Instance.uiBubble [3] -= cost;
		UIMainMenu.Instance.BubbleScaleAnimation (3);
		return true;
	}
	
	public void SimulateRankLogic() {
		List<Company> rankList = PlayerData.Instance.mRankCompany;
		for(int i=0;i<rankList.Count;i++){ 
			// Each score shifts by a random amount from -500 to 499 before the list is re-sorted
			// with CompanyComparer.
			rankList[i].score += Random.Range(0,1000)-500; //random score 
		}
		
		rankList.Sort (new CompanyComparer ());
	}
	
	/// <summary>
	/// Needs at least 20 companies for rankList[19]. Example: companyTop20 20000 and tiantiRank
	/// 3000 give divScale max(1, 20000 / 9527 = 2) = 2 through integer division, then canShift
	/// 1500, scale 97 - 38 = 59, shiftRank 3481, and a result of 3481 + 21 + 17000 = 20502.
	/// </summary>
	public int CreateRandomRank() {
		List<Company> rankList = PlayerData.Instance.mRankCompany;
		rankList.Sort (new CompanyComparer ());
		int companyTop20 = rankList [19].score;
		int player20 = 9527; 
		float divScale = Mathf.Max (1, companyTop20 / player20);
		int canShift = (int)(Mathf.Max(PlayerData.Instance.tiantiRank,10) / divScale);
		// canShift is kept at 1 or more; if it passes 9527, scale turns negative, but squaring
		// keeps shiftRank positive.
		canShift = Mathf.Max (canShift, 1);
		int scale = (int)Mathf.Sqrt (player20) - (int)Mathf.Sqrt (canShift);
		
		int shiftRank = scale * scale;
		return shiftRank + 21 + Mathf.Abs(companyTop20 - PlayerData.Instance.tiantiRank);
	}

	public bool CheckGold(int p) {
		if (PlayerData.Instance.gold < p) {
			UIMainMenu.Instance.ShowToast(TableManager.GetString("needmoney"));
			return false;
		}
		return true;
	}
	
	
	public bool CheckDiamond(int p) {
		if (PlayerData.Instance.diamond < p) {
			UIMainMenu.Instance.ShowToast(TableManager.GetString("needdiamond"));
			return false;
		}
		return true;
	}

	public bool CheckTeam(){
		if (string.IsNullOrEmpty (PlayerData.Instance.team)) {
			UIMainMenu.Instance.ShowToast(TableManager.GetString("needteam"));
			return false;
		}
		return true;
	}

	public bool IsRemoveAd(){ //0 ad exist	1 no ad
		// Any nonzero stored value counts as ads removed.
		int v = PlayerPrefs.GetInt("isremovead",0);
		if(v == 0){
			return false;
		}else{
			return true;
		}
	}

	public void AddDayMoney(){
		// Integer division: pay 900 grants 30 gold, and any pay under 30 grants nothing.
		int m = PlayerData.Instance.pay/30;
		if(m >0) {
			Instance.AddGold(m);
		}
	}

	/// <summary>
	/// Only index p is activated; a p outside 0 to 2 deactivates all three rooms yet is still
	/// stored.
	/// </summary>
	public void ChangeRoom(int p){
		for (int i=0;i<3 ; i++) {
			if(i == p){
				mRooms[i].SetActive(true);
			}else{
				mRooms[i].SetActive(false);
			}
		}
		PlayerData.Instance.room = p;
	}

	public float GetBubbleRate(){
		// Gives 1 for ranks up to 2000 and shrinks above that; rank 4000 gives 0.5.
		float output = 2000f/Mathf.Max(2000f,PlayerData.Instance.tiantiRank);
		Debug.Log ("rate = " + output);
		return output;
	}

	public static void RateApp() {
		// Only the day of the month is stored, so a prompt on the 5th suppresses further prompts
		// until the day number differs from the saved one.
		string time = System.DateTime.Now.Day+"";
		string oldTime = PlayerPrefs.GetString("rateday",string.Empty);
		if(time.Equals(oldTime)){
			return;
		}
		PlayerPrefs.SetString("rateday",time);
		UIManager.GetInstance().ShowMessageBox(TableManager.GetString("rate_title"),TableManager.GetString("rate_content"),TableManager.GetString("confirm"),(GameObject go)=>{
			UIManager.GetInstance().CloseMessageBox(null);
			Application.OpenURL("market://details?id=com.melridex.gamedota");
		},TableManager.GetString("cancel"),(GameObject go)=>{
			UIManager.GetInstance().CloseMessageBox(null);
		});
	}
}

	/// <summary>
	/// Extension methods that treat a dictionary of rows, each mapping column names to values, as a
	/// table; positions follow the dictionary's enumeration order and are recomputed on every call.
	/// </summary>
	public static class Helpers
	{
		//获取行名
		public static List<string> GetRowKeys(this Dictionary<string,Dictionary<string,string>> mDic){
			List<string> list = new List<string>();
			
			Dictionary<string,Dictionary<string,string>>.KeyCollection Coll = mDic.Keys;
			
			foreach(string s in Coll){
				list.Add(s);
			}
			return list;
		}
		
		//获取列名
		public static List<string> GetCloumnKeys(this Dictionary<string,Dictionary<string,string>> mDic){
			List<string> list = new List<string>();
			Dictionary<string,Dictionary<string,string>>.KeyCollection Coll = mDic.Keys;
			// Returns inside the first iteration, so the column names come from whichever row
			// enumerates first; an empty table returns null.
			foreach(string s in Coll){
				Dictionary<string,string>.KeyCollection c = mDic[s].Keys;
				foreach(string s1 in c){
					list.Add(s1);
				}
				return list;
			}
			return null;
		} 
		
		//根据行号索引
		public static string GetValue(this Dictionary<string,Dictionary<string,string>> mDic , int row , int colum){
			// row and colum are enumeration positions, and an out-of-range position throws from
			// the list indexer.
			List<string> rowkeys = GetRowKeys (mDic);
			List<string> columkeys = GetCloumnKeys (mDic);
			//根据整数索引出来的字典是无法排序的，所以需要用string类型的数组存储key
			return mDic [rowkeys [row]] [columkeys [colum]];
		}
		
		//根据关键字索引
		public static string GetValue(this Dictionary<string,Dictionary<string,string>> mDic , string rowKey , int colum){
			List<string> columkeys = GetCloumnKeys (mDic);
			return mDic[rowKey][columkeys[colum]];
		}
		
		public static string GetRow(this Dictionary<string,Dictionary<string,string>> mDic, int row)
		{
			List<string> rowKeys = GetRowKeys (mDic);
			return rowKeys[row];
		}
		
		public static string GetColumn(this Dictionary<string,Dictionary<string,string>> mDic, int col)
		{
			List<string> columns = GetCloumnKeys (mDic);
			return columns[col];
		}
		
		public static int GetRowIndex(this Dictionary<string, Dictionary<string, string>> mDic, string key)
		{
			List<string> rowkeys = GetRowKeys (mDic);
			// Linear scan over the row keys; -1 means the key is absent.
			for (int i = 0; i < rowkeys.Count; i++) {
				if(rowkeys[i] == key) return i;
			}
			return -1;
		}
	}
