using System.Collections.Generic;

namespace TinyFrameWork
{
	/// <summary>
	/// Lists 10 random teams with pay and two 0 to 10 bars. Accepting an offer sets the player's
	/// team and pay.
	/// </summary>
	public class UIOffer : UIBaseWindow
	{
		private System.Collections.Generic.List<string> teams;

		private UnityEngine.GameObject mTableObj;

		private UnityEngine.GameObject mItemObj;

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
			UnityEngine.GameObject gameObject = GameUtility.FindDeepChild(base.gameObject, "content/OKBtn").gameObject;
			UIEventListener.Get(gameObject).onClick = delegate(UnityEngine.GameObject a)
			{
				UIManager.GetInstance().HideWindow(this.windowID, null);
			};
		}

		public override void ShowWindow()
		{
			base.ShowWindow();
			// Rows are kept between openings, so hide them all and then show only the teams drawn
			// this time.
			for (int i = 0; i < this.mTableObj.transform.childCount; i++)
			{
				UnityEngine.Transform child = this.mTableObj.transform.GetChild(i);
				child.gameObject.SetActive(false);
			}
			// Draws 10 team ids from 1 to teams.Count; the upper bound passed in is exclusive.
			System.Collections.Generic.List<int> list = GameCommon.RandomList(10, 1, this.teams.Count + 1);
			foreach (int current in list)
			{
				// A row is named by its team id and built only once, so its pay and bars stay the
				// same for the rest of the session; only its lock is set again below.
				UnityEngine.Transform transform = this.mTableObj.transform.Find(current + string.Empty);
				if (transform == null)
				{
					UnityEngine.GameObject gameObject = GameCommon.Instantiate(this.mTableObj, this.mItemObj);
					gameObject.name = current + string.Empty;
					transform = gameObject.transform;
					UILabel component = GameUtility.FindDeepChild<UILabel>(transform.gameObject, "name");
					UILabel component2 = GameUtility.FindDeepChild<UILabel>(transform.gameObject, "pay");
					UILabel component3 = GameUtility.FindDeepChild<UILabel>(transform.gameObject, "rank");
					UILabel component4 = GameUtility.FindDeepChild<UILabel>(transform.gameObject, "no");
					UnityEngine.GameObject gameObject2 = GameUtility.FindDeepChild(transform.gameObject, "OKBtn").gameObject;
					UIEventListener.Get(gameObject2).onClick = new UIEventListener.VoidDelegate(this.OnItemClick);
					component3.text = current + string.Empty;
					component.text = TableManager.GetTeamName(current);
					// Teams numbered below 30 show no pay or accept button until the rank reaches
					// 5000.
					if (current < 30 && PlayerData.Instance.tiantiRank < 5000)
					{
						component2.gameObject.SetActive(false);
						gameObject2.SetActive(false);
						component4.gameObject.SetActive(true);
					}
					// Pay is 100 × (10..19 + rank × 0.8 / 100). A rank of 3000 gives 100 × (10..19
					// + 24), i.e. 3400 to 4300.
					int num = UnityEngine.Random.Range(10, 20) + (int)((float)PlayerData.Instance.tiantiRank * 0.8f) / 100;
					component2.text = num * 100 + string.Empty;
					ButtonData btnData = gameObject2.AddComponent<ButtonData>();
					btnData.dNum = num * 100;
					btnData.tag = TableManager.GetTeamName(current);
					// Teams are split into ten bands. Lower ids get higher bars: 10 − id / band,
					// kept between 0 and 10. With 100 teams, id 25 gives 8.
					int num2 = this.teams.Count / 10;
					int num3 = UnityEngine.Mathf.Clamp(10 - current / num2, 0, 10);
					// Each bar is the base value ±1, kept between 0 and 10.
					int num4 = UnityEngine.Mathf.Clamp(UnityEngine.Random.Range(num3 - 1, num3 + 2), 0, 10);
					int num5 = UnityEngine.Mathf.Clamp(UnityEngine.Random.Range(num3 - 1, num3 + 2), 0, 10);
					for (int i = 0; i < 10; i++)
					{
						UISprite uISprite = GameUtility.FindDeepChild<UISprite>(gameObject, "item0/Table/p" + i);
						if (num4 > i)
						{
							uISprite.color = this.colorGreen;
						}
						else
						{
							uISprite.color = this.colorGrey;
						}
					}
					for (int j = 0; j < 10; j++)
					{
						UISprite uISprite2 = GameUtility.FindDeepChild<UISprite>(gameObject, "item1/Table/p" + j);
						if (num5 > j)
						{
							uISprite2.color = this.colorBlue;
						}
						else
						{
							uISprite2.color = this.colorGrey;
						}
					}
				}
				// A kept row follows the rank of this opening: teams below 30 unlock once it reaches 5000.
				bool locked = current < 30 && PlayerData.Instance.tiantiRank < 5000;
				GameUtility.FindDeepChild(transform.gameObject, "pay").gameObject.SetActive(!locked);
				GameUtility.FindDeepChild(transform.gameObject, "OKBtn").gameObject.SetActive(!locked);
				GameUtility.FindDeepChild(transform.gameObject, "no").gameObject.SetActive(locked);
				transform.gameObject.SetActive(true);
			}
			this.mTableObj.GetComponent<UITable>().Reposition();
			// Rows were just shown, so the table is laid out again now and once more on the next
			// update.
			this.mTableObj.GetComponent<UITable>().repositionNow = true;
			this.mTableObj.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		}

		private void OnItemClick(UnityEngine.GameObject go)
		{
			ButtonData component = go.GetComponent<ButtonData>();
			PlayerData.Instance.team = component.tag;
			PlayerData.Instance.pay = component.dNum;
			UIMainMenu.Instance.RefreshInfoUI();
			UIManager.GetInstance().HideWindow(this.windowID, null);
		}
	}
}
