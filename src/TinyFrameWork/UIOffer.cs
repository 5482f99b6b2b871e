/*
 * Shows a window of team offers. Each time it opens, it hides every row, picks ten random team ids
 * starting at 1 and bounded by the team count, and shows one row per id. Rows are built from the
 * gridItem template on first use and kept by name, each carrying a pay offer and two ten-block
 * bars. Accepting a row copies its team name and pay into PlayerData, refreshes the main menu and
 * hides the window; the OK button only hides it.
 */
using System.Collections.Generic;

namespace TinyFrameWork
{
	public class UIOffer : UIBaseWindow
	{
		/// <summary>
		/// Row keys of the team config. Only their count is used here, to size the id range and the
		/// bar bands.
		/// </summary>
		private System.Collections.Generic.List<string> teams;

		private UnityEngine.GameObject mTableObj;

		private UnityEngine.GameObject mItemObj;

		/// <summary>
		/// Green fills the first bar, blue fills the second, and grey marks unfilled blocks in
		/// both.
		/// </summary>
		private UnityEngine.Color colorGreen = new UnityEngine.Color(0.165f, 0.647f, 0.086f);

		private UnityEngine.Color colorGrey = new UnityEngine.Color(0.588f, 0.588f, 0.588f);

		private UnityEngine.Color colorBlue = new UnityEngine.Color(0.031f, 0.505f, 0.886f);

		public override void InitWindowOnAwake()
		{
			this.windowID = WindowID.WindowID_UIOffer;
			base.InitWindowOnAwake();
			this.windowData.windowType = UIWindowType.Normal;
			this.windowData.showMode = UIWindowShowMode.DoNothing;
			this.windowData.colliderMode = UIWindowColliderMode.Normal;
			this.teams = Helpers.GetRowKeys(TableManager.Instance.mTeamConfig);
			this.mTableObj = GameUtility.FindDeepChild(base.gameObject, "content/scrollview/Table").gameObject;
			this.mItemObj = GameCommon.FindObject(this.mTableObj, "gridItem");
			UnityEngine.GameObject okBtn = GameUtility.FindDeepChild(base.gameObject, "content/OKBtn").gameObject;
			UIEventListener.Get(okBtn).onClick = delegate(UnityEngine.GameObject a)
			{
				UIManager.GetInstance().HideWindow(this.windowID, null);
			};
		}

		public override void ShowWindow()
		{
			base.ShowWindow();
			for (int i = 0; i < this.mTableObj.transform.childCount; i++)
			{
				UnityEngine.Transform child = this.mTableObj.transform.GetChild(i);
				child.gameObject.SetActive(false);
			}
			// The upper bound passed is one past teams.Count, the same form as RandomList(…, 0, 5)
			// for hero slots 0-4.
			System.Collections.Generic.List<int> teamIds = GameCommon.RandomList(10, 1, this.teams.Count + 1);
			foreach (int teamId in teamIds)
			{
				// A row is named by its team id and built only once, so its pay and bars stay the
				// same for the rest of the session; only its lock is set again below.
				UnityEngine.Transform row = this.mTableObj.transform.Find(teamId + string.Empty);
				if (row == null)
				{
					UnityEngine.GameObject rowObj = GameCommon.Instantiate(this.mTableObj, this.mItemObj);
					rowObj.name = teamId + string.Empty;
					row = rowObj.transform;
					UILabel nameLabel = GameUtility.FindDeepChild<UILabel>(row.gameObject, "name");
					UILabel payLabel = GameUtility.FindDeepChild<UILabel>(row.gameObject, "pay");
					UILabel rankLabel = GameUtility.FindDeepChild<UILabel>(row.gameObject, "rank");
					UILabel lockLabel = GameUtility.FindDeepChild<UILabel>(row.gameObject, "no");
					UnityEngine.GameObject acceptBtn = GameUtility.FindDeepChild(row.gameObject, "OKBtn").gameObject;
					UIEventListener.Get(acceptBtn).onClick = this.OnItemClick;
					rankLabel.text = teamId + string.Empty;
					nameLabel.text = TableManager.GetTeamName(teamId);
					if (teamId < 30 && PlayerData.Instance.tiantiRank < 5000)
					{
						payLabel.gameObject.SetActive(false);
						acceptBtn.SetActive(false);
						lockLabel.gameObject.SetActive(true);
					}
					// Pay comes in hundreds. Rank 3000 gives (int)(3000*0.8)/100 = 24, plus 10-19,
					// so an offer of 3400 to 4300.
					int payHundreds = UnityEngine.Random.Range(10, 20) + (int)(PlayerData.Instance.tiantiRank * 0.8f) / 100;
					payLabel.text = payHundreds * 100 + string.Empty;
					// The accept button stores the pay and team name in ButtonData.dNum and tag,
					// which OnItemClick reads.
					ButtonData btnData = acceptBtn.AddComponent<ButtonData>();
					btnData.dNum = payHundreds * 100;
					btnData.tag = TableManager.GetTeamName(teamId);
					// Bars shrink with team id in bands of teams.Count/10, so at least 10 teams
					// are needed. With 50 teams the band is 5, and team 12 gets base 10-2 = 8.
					// Each bar is then 7, 8 or 9 blocks, clamped to 0-10.
					int bandSize = this.teams.Count / 10;
					int barBase = UnityEngine.Mathf.Clamp(10 - teamId / bandSize, 0, 10);
					int bar0 = UnityEngine.Mathf.Clamp(UnityEngine.Random.Range(barBase - 1, barBase + 2), 0, 10);
					int bar1 = UnityEngine.Mathf.Clamp(UnityEngine.Random.Range(barBase - 1, barBase + 2), 0, 10);
					for (int i = 0; i < 10; i++)
					{
						UISprite block = GameUtility.FindDeepChild<UISprite>(rowObj, "item0/Table/p" + i);
						if (bar0 > i)
						{
							block.color = this.colorGreen;
						}
						else
						{
							block.color = this.colorGrey;
						}
					}
					for (int j = 0; j < 10; j++)
					{
						UISprite block = GameUtility.FindDeepChild<UISprite>(rowObj, "item1/Table/p" + j);
						if (bar1 > j)
						{
							block.color = this.colorBlue;
						}
						else
						{
							block.color = this.colorGrey;
						}
					}
				}
				// A kept row follows the rank of this opening: teams below 30 unlock once it reaches 5000.
				bool locked = teamId < 30 && PlayerData.Instance.tiantiRank < 5000;
				GameUtility.FindDeepChild(row.gameObject, "pay").gameObject.SetActive(!locked);
				GameUtility.FindDeepChild(row.gameObject, "OKBtn").gameObject.SetActive(!locked);
				GameUtility.FindDeepChild(row.gameObject, "no").gameObject.SetActive(locked);
				row.gameObject.SetActive(true);
			}
			// Reposition lays the table out now, and repositionNow asks UITable to do it again on
			// its next update. The scroll view then returns to its start.
			this.mTableObj.GetComponent<UITable>().Reposition();
			this.mTableObj.GetComponent<UITable>().repositionNow = true;
			this.mTableObj.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		}

		private void OnItemClick(UnityEngine.GameObject go)
		{
			// Reads the ButtonData attached when the row was built.
			ButtonData btnData = go.GetComponent<ButtonData>();
			PlayerData.Instance.team = btnData.tag;
			PlayerData.Instance.pay = btnData.dNum;
			UIMainMenu.Instance.RefreshInfoUI();
			UIManager.GetInstance().HideWindow(this.windowID, null);
		}
	}
}
