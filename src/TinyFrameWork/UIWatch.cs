/*
 * Lists a random set of rows from mZhiboConfig, each with a watch button, plus a zhibo button.
 * ShowWindow rebuilds the list only when PlayerData's timeDay changes; it reuses rows named by
 * config key and clones new ones from a template row. Watching spends Const.WathZhiBoPHY through
 * UsePHY and runs a timed bubble session. The zhibo button checks cost and ladder rank before
 * opening hero selection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



namespace TinyFrameWork
{
	public class UIWatch : UIBaseWindow {

		List<string> mZhiboList;

		GameObject mTableObj;
		GameObject mItemObj;
		/// <summary>
		/// timeDay of the last rebuild; it starts empty, so the first show always builds.
		/// </summary>
		private string mtimeFlag = string.Empty;
		public override void InitWindowOnAwake()
		{
			windowID = WindowID.WindowID_UIWatch;
			base.InitWindowOnAwake();
			windowData.windowType = UIWindowType.Normal;
			windowData.showMode = UIWindowShowMode.DoNothing;
			windowData.colliderMode = UIWindowColliderMode.Normal;

			mZhiboList = Helpers.GetRowKeys(TableManager.Instance.mZhiboConfig);

			mTableObj = GameUtility.FindDeepChild(gameObject, "content/scrollview/Table").gameObject;
			// Template row that new entries are cloned from.
			mItemObj = GameCommon.FindObject(mTableObj, "gridItem");


			//close
			GameObject closeBtn = GameUtility.FindDeepChild(gameObject, "dialog/closebtn").gameObject;
			UIEventListener.Get(closeBtn).onClick = (go) =>
			{
				UIManager.GetInstance().HideWindow(windowID);
			};

			GameObject zhiboBtn = GameUtility.FindDeepChild(gameObject, "content/zhibo/OKBtn").gameObject;
			UIEventListener.Get(zhiboBtn).onClick = ZhiboBtn;

		}




		public override void ShowWindow()
		{
			base.ShowWindow();
			
			// On the same day as the last build, the rows already shown stay as they are.
			string flag = string.Empty + PlayerData.Instance.timeDay;
			if(mtimeFlag.Equals(flag))
			{
				return;
			}
			mtimeFlag = flag;
			

			// Hides every direct child first, so only this day's draw is visible after the loop.
			for(int i = 0; i < mTableObj.transform.childCount; ++i)
			{
				Transform tempItem = mTableObj.transform.GetChild(i);
				tempItem.gameObject.SetActive(false);
			}

			// Keys 1..mZhiboList.Count, drawn without repeats, at most Const.ZhiboCnt of them.
			List<int> randomKeys = GameCommon.RandomList(Const.ZhiboCnt, 1, mZhiboList.Count + 1);

			foreach(int k in randomKeys)
			{
				//老的item
				Transform obj = mTableObj.transform.Find(k + "");
				// A row already named by its key is reused as filled before; only new keys are
				// cloned and filled from the config.
				if(obj == null)
				{
					//创建一个新的
					GameObject newItem = GameCommon.Instantiate(mTableObj, mItemObj);
					newItem.name = k + "";

					obj = newItem.transform;
					
					UISprite icon = GameUtility.FindDeepChild<UISprite>(obj.gameObject, "headicon");
					UILabel name = GameUtility.FindDeepChild<UILabel>(obj.gameObject, "name");
					UILabel pay = GameUtility.FindDeepChild<UILabel>(obj.gameObject, "pay");
					UILabel type = GameUtility.FindDeepChild<UILabel>(obj.gameObject, "type");
					UILabel doc = GameUtility.FindDeepChild<UILabel>(obj.gameObject, "doc");
					
					UISprite[] heros = new UISprite[3];
					for(int h = 0; h < heros.Length; ++h)
					{
						heros[h] = GameUtility.FindDeepChild<UISprite>(obj.gameObject, "Table/hero" + h);
					}
					
					Dictionary<string, string> node = TableManager.Instance.mZhiboConfig["" + k];
					icon.spriteName = "p"+node["icon"];
					
					pay.text = node["pay"];
					type.text = TableManager.GetString("herotype" + node["type"]);
					
					// Chinese builds read the _cn columns; the team suffix is added only when the
					// team field is non-empty.
					string lang = GameManger.isChineseLanguage() ? "_cn" : string.Empty;
					string team = string.IsNullOrEmpty(node["team"]) ? string.Empty : " -" + node["team"];
					name.text = node["name" + lang] + team;

					doc.text = node["desc" + lang];

					
					// The hero field must hold at least three '.'-separated sprite names, one per
					// hero slot.
					string[] heroArray = node["hero"].Split('.');
					for(int h = 0; h < heros.Length; ++h)
					{
						heros[h].spriteName = heroArray[h];
					}
					
					
					GameObject watchBtn = GameUtility.FindDeepChild(obj.gameObject, "OKBtn").gameObject;
					UIEventListener.Get(watchBtn).onClick = OnItemClick;


				}			

				obj.gameObject.SetActive(true);
			}
			
			
			// Relays out the table and resets the parent scroll view's position after rows were
			// shown or hidden.
			mTableObj.GetComponent<UITable>().Reposition();
			mTableObj.GetComponent<UITable>().repositionNow = true;
			mTableObj.transform.parent.GetComponent<UIScrollView>().ResetPosition();

			UILabel lv = GameUtility.FindDeepChild<UILabel>(gameObject, "content/zhibo/lv");
			lv.text = "lv." + PlayerData.Instance.zhibolevel;
		}	

		private void OnItemClick(GameObject go)
		{	
            Debug.Log("click zhibo");
            // The window closes even when UsePHY refuses the cost.
            UIManager.GetInstance().HideWindow(windowID);

			if(GameManger.Instance.UsePHY(Const.WathZhiBoPHY))
			{
				PlayerManger.Instance.state = PlayerManger.PlayState.Watch;
				PlayerManger.Instance.DoScreenShow();
				
				// The bubble rate scales with zhibolevel but never drops below the base: level 4
				// doubles it, and levels 0..2 leave it unchanged.
				GameManger.Instance.StartRandomCreatBubble(1f*GameManger.Instance.GetBubbleRate()*Mathf.Max(1, PlayerData.Instance.zhibolevel*0.5f));
				
				// After Const.WathZhiBOTime, the callback undoes the watch state and stops the
				// bubbles.
				MainProgress.Instance.StartProgress(Const.WathZhiBOTime, delegate
                {
                    PlayerManger.Instance.StopScreenShow();
                    PlayerManger.Instance.state = PlayerManger.PlayState.Idle;
					GameManger.Instance.StopCreateBuuble();
                });
			}	
		}
		
		private void ZhiboBtn(GameObject go)
		{

			if(!GameManger.Instance.CheckPHY(Const.PlayGamePHY))
			{
				return;
			}
			
			// Ladder requirement; the toast names the value needed.
			if(PlayerData.Instance.tiantiRank < Const.ZhiboScoreLimit)
			{
				UIMainMenu.Instance.ShowToast(string.Format(TableManager.GetString("zhibolimit"), Const.ZhiboScoreLimit));
				return;
			}
			// Set before the hero selection window opens.
			GameManger.sIsZhibo = true;


			UIManager.GetInstance().ShowWindow(WindowID.WindowID_UISelectHero);
			UIManager.GetInstance().HideWindow(windowID);
		}
	}
}
