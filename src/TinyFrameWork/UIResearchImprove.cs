/*
 * Shows three upgrade tables, skill, team and brain, whose rows each carry a click button and a
 * bar of blocks, and lets the player spend EP to raise one entry of the matching PlayerData
 * setting array. Click handlers are bound once at awake. RefreshAll recolours every bar from
 * PlayerData on each show and after each successful upgrade. Drawing reads a row's level by its
 * child position, while a click reads it from the number after "item" in the row name, so rows
 * need to be named item0, item1 and so on, in child order.
 */
using UnityEngine;

namespace TinyFrameWork
{
	public class UIResearchImprove : UIBaseWindow
	{
		private GameObject mSkillTableObj;
		private GameObject mTeamTableObj;
		private GameObject mBrainTableObj;

		/// <summary>
		/// Colours for filled and empty level blocks.
		/// </summary>
		Color colorGreen = new Color(42/255.0f, 165/255.0f,22/255.0f);
		Color colorGrey = new Color(150/255.0f, 150/255.0f,150/255.0f);

		public UIResearchImprove()
		{
		}

		public override void InitWindowOnAwake()
		{
			windowID = WindowID.WindowID_UIResearchImprove;
			preWindowID = WindowID.WindowID_UISelectResearch;
			base.InitWindowOnAwake();
			
			windowData.windowType = UIWindowType.Normal;
			windowData.showMode = UIWindowShowMode.DoNothing ;
			windowData.colliderMode = UIWindowColliderMode.Normal;

			mSkillTableObj = GameUtility.FindDeepChild(this.gameObject ,"content/Table/skill/Table" ).gameObject;
			mTeamTableObj = GameUtility.FindDeepChild(this.gameObject ,"content/Table/team/Table" ).gameObject;
			mBrainTableObj = GameUtility.FindDeepChild(this.gameObject ,"content/Table/brain/Table" ).gameObject;
			// Each row's click child gets its table's handler, which then finds the row through
			// the button's parent.
			for(int i=0;i<mSkillTableObj.transform.childCount;i++)
			{
				Transform trans = mSkillTableObj.transform.GetChild(i);
				GameObject clickBtn = GameUtility.FindDeepChild(trans.gameObject,"click" ).gameObject;
				UIEventListener.Get(clickBtn).onClick = OnClickSkillBtn;
			}
			for(int i=0;i<mTeamTableObj.transform.childCount;i++)
			{
				Transform trans = mTeamTableObj.transform.GetChild(i);
				GameObject clickBtn = GameUtility.FindDeepChild(trans.gameObject,"click" ).gameObject;
				UIEventListener.Get(clickBtn).onClick = OnClickTeamBtn;
			}
			for(int i=0;i<mBrainTableObj.transform.childCount;i++)
			{
				Transform trans = mBrainTableObj.transform.GetChild(i);
				GameObject clickBtn = GameUtility.FindDeepChild(trans.gameObject,"click" ).gameObject;
				UIEventListener.Get(clickBtn).onClick = OnClickBrainBtn;
			}

			GameObject closeObj = GameUtility.FindDeepChild (this.gameObject, "dialog/closebtn").gameObject;
			UIEventListener.Get(closeObj).onClick = delegate(GameObject go) {
				UIManager.GetInstance().ReturnWindow( );
			};
		}

		public override void ShowWindow()
		{
			// Bars are redrawn on every show, so they match PlayerData at that moment.
			base.ShowWindow();
			RefreshAll();
		}

		void RefreshAll()
		{
			for(int i=0;i<mSkillTableObj.transform.childCount;i++)
			{
				Transform trans = mSkillTableObj.transform.GetChild(i);
				GameObject table = GameUtility.FindDeepChild(trans.gameObject,"Table").gameObject;
				// The row's child position indexes the setting array, and each child of the row's
				// inner Table is one block; blocks before the level turn green, so level 4 colours
				// the first four.
				int level = PlayerData.Instance.skillSetting[i];
				for(int j=0;j<table.transform.childCount;j++)
				{
					Transform childTrans = table.transform.GetChild(j);
					if(j<level)
					{
						childTrans.gameObject.GetComponent<UISprite>().color = colorGreen;
					}else{
						childTrans.gameObject.GetComponent<UISprite>().color = colorGrey;
					}
				}
			}
			for(int i=0;i<mTeamTableObj.transform.childCount;i++)
			{
				Transform trans = mTeamTableObj.transform.GetChild(i);
				GameObject table = GameUtility.FindDeepChild(trans.gameObject,"Table").gameObject;
				int level = PlayerData.Instance.teamSetting[i];
				for(int j=0;j<table.transform.childCount;j++)
				{
					Transform childTrans = table.transform.GetChild(j);
					if(j<level)
					{
						childTrans.gameObject.GetComponent<UISprite>().color = colorGreen;
					}else{
						childTrans.gameObject.GetComponent<UISprite>().color = colorGrey;
					}
				}
			}
			for(int i=0;i<mBrainTableObj.transform.childCount;i++)
			{
				Transform trans = mBrainTableObj.transform.GetChild(i);
				GameObject table = GameUtility.FindDeepChild(trans.gameObject,"Table").gameObject;
				int level = PlayerData.Instance.BrainSetting[i];
				for(int j=0;j<table.transform.childCount;j++)
				{
					Transform childTrans = table.transform.GetChild(j);
					if(j<level)
					{
						childTrans.gameObject.GetComponent<UISprite>().color = colorGreen;
					}else{
						childTrans.gameObject.GetComponent<UISprite>().color = colorGrey;
					}
				}
			}
		}

		void OnClickSkillBtn(GameObject go)
		{
			// A row named "item2" becomes "2" and selects skillSetting[2].
			string index = go.transform.parent.name.Replace("item","");
			int ind = int.Parse(index);
			int level = PlayerData.Instance.skillSetting[ind];
			// Ten is the cap, whatever number of blocks the row shows.
			if(level>=10)
			{
				UIMainMenu.Instance.ShowToast(TableManager.GetString("maxlevel"));
				return;
			}
			int cost = GetCost(level);
			// The bubble, the EP charge and the level increase happen only after CheckEP passes;
			// RefreshAll then redraws all three tables, not just this row.
			if(GameManger.Instance.CheckEP(cost))
			{
				UIMainMenu.Instance.GenBubble(PlayerManger.Instance.GetPlayerPosition(), UIMainMenu.BubbltType.Action,1);
				GameManger.Instance.UseEP(cost);
				PlayerData.Instance.skillSetting[ind]++;
				RefreshAll();
				SoundManager.Instance.PlaySound("trainingProgress");
			}
		}
		/// <summary>
		/// Follows the same flow as the skill handler, on teamSetting with a Team bubble.
		/// </summary>
		void OnClickTeamBtn(GameObject go)
		{
			string index = go.transform.parent.name.Replace("item","");
			int ind = int.Parse(index);
			int level = PlayerData.Instance.teamSetting[ind];
			if(level>=10)
			{
				UIMainMenu.Instance.ShowToast(TableManager.GetString("maxlevel"));
				return;
			}
			int cost = GetCost(level);
			if(GameManger.Instance.CheckEP(cost))
			{
				UIMainMenu.Instance.GenBubble(PlayerManger.Instance.GetPlayerPosition(), UIMainMenu.BubbltType.Team,1);
				GameManger.Instance.UseEP(cost);
				PlayerData.Instance.teamSetting[ind]++;
				RefreshAll();
				SoundManager.Instance.PlaySound("trainingProgress");
			}
		}
		/// <summary>
		/// Follows the same flow on BrainSetting with an Option bubble.
		/// </summary>
		void OnClickBrainBtn(GameObject go)
		{
			string index = go.transform.parent.name.Replace("item","");
			int ind = int.Parse(index);
			int level = PlayerData.Instance.BrainSetting[ind];
			if(level>=10)
			{
				UIMainMenu.Instance.ShowToast(TableManager.GetString("maxlevel"));
				return;
			}
			int cost = GetCost(level);
			if(GameManger.Instance.CheckEP(cost))
			{
				UIMainMenu.Instance.GenBubble(PlayerManger.Instance.GetPlayerPosition(), UIMainMenu.BubbltType.Option,1);
				GameManger.Instance.UseEP(cost);
				PlayerData.Instance.BrainSetting[ind]++;
				RefreshAll();
				SoundManager.Instance.PlaySound("trainingProgress");
			}
		}
		int GetCost(int cnt)
		{
			// Cost rises by 5 EP per level: level 0 costs 10, and level 9, the last allowed, costs
			// 55.
			return 10 + cnt * 5;
		}
	}
}
