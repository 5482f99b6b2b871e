/*
 * Shows a leaderboard window that may regenerate the simulated ranking once per clock hour. It
 * sorts the stored company list by descending score and fills a table of rows named by rank
 * number, inserting the player's own highlighted row at the rank their score earns. Rows stay
 * under the table object and are found by name, so they are reused rather than rebuilt. In
 * tutorial mode the player's rank label flickers through random numbers until the OK button
 * appears, and pressing that button ends the tutorial through a message box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TinyFrameWork
{
	public class UIRank : UIBaseWindow
	{
		private GameObject mTableObj; 
		private GameObject mItemObj; 
		private GameObject mMyCompanyObj; 
		private UILabel mlbRank;
		private UILabel mlbName;
		private UILabel mlbCash;
		private UILabel mlbTime;
		private GameObject btnClose;
		private GameObject mOkbtn;
		/// <summary>
		/// Static, so every instance shares this hour and it survives reopening the window; the
		/// starting value of -1 matches no clock hour, so the first show always refreshes.
		/// </summary>
		public static int mLastRefreshRankHour = -1;

		public UIRank()
		{
		}

		public override void InitWindowOnAwake()
		{
			windowID = WindowID.WindowID_Rank;
			base.InitWindowOnAwake();
			
			windowData.colliderMode = UIWindowColliderMode.WithBg;
			windowData.showMode = UIWindowShowMode.DoNothing;

			mTableObj = GameUtility.FindDeepChild (this.gameObject, "content/scrollview/Table").gameObject;
			mItemObj = GameCommon.FindObject (mTableObj, "item");
			mMyCompanyObj = GameUtility.FindDeepChild (this.gameObject, "content/myinfo").gameObject;
			mlbRank = GameUtility.FindDeepChild<UILabel> (mMyCompanyObj, "rank");
			mlbName = GameUtility.FindDeepChild<UILabel> (mMyCompanyObj, "name");
			mlbCash = GameUtility.FindDeepChild<UILabel> (mMyCompanyObj, "cash");
			mlbTime = GameUtility.FindDeepChild<UILabel> (this.gameObject, "content/time");
			btnClose = GameUtility.FindDeepChild (this.gameObject, "dialog/closebtn").gameObject;
			UIEventListener.Get(btnClose).onClick = delegate(GameObject go) {
					UIManager.GetInstance().HideWindow( windowID );
			};
			mOkbtn = GameUtility.FindDeepChild (this.gameObject, "content/OKBtn").gameObject;
			// Hides this window before showing the message box; confirming the box closes it,
			// opens the main menu and clears the tutorial flag.
			UIEventListener.Get(mOkbtn).onClick = delegate(GameObject go) {
				UIManager.GetInstance().HideWindow(windowID);
				UIManager.GetInstance().ShowMessageBox(TableManager.GetString("firstgame"),TableManager.GetString("firstgametext"),TableManager.GetString("ok"),  delegate(GameObject go2) {
					UIManager.GetInstance().CloseMessageBox(null);
					UIMainMenu.Instance.OpenMenu();
					PlayerData.Instance.isTutorial = false;
				});
			};
		}

		public override void ShowWindow()
		{
			base.ShowWindow();
			mlbTime.text = PlayerData.Instance.mLastRankTime;
			System.DateTime tNow = System.DateTime.Now;
			// The absolute difference is nonzero exactly when the hour differs: last 14 and now 15
			// regenerates the ranking, while another show during hour 15 keeps the stored time
			// text.
			if(Mathf.Abs(tNow.Hour - mLastRefreshRankHour) > 0)
			{
				mLastRefreshRankHour = System.DateTime.Now.Hour;
				mlbTime.text = GetNowTime();
				PlayerData.Instance.mLastRankTime = mlbTime.text;

				GameManger.Instance.SimulateRankLogic();
			}

			// Hides every row, the item template included; only rows filled in this pass are shown
			// again, so ranks left from a longer earlier list disappear.
			foreach(Transform child in mTableObj.transform)
			{
				child.gameObject.SetActive (false);
			}

			List<Company> tcList = PlayerData.Instance.mRankCompany;
			tcList.Sort(new CompanyComparer());

			int mineIndex = -1;
			GameObject tObj = null;
			for(int i = 0;i < tcList.Count;i++)
			{
				Company tc = tcList[i];
				int index = i + 1;
				// The first company scoring below the player gives up its rank to the player, and
				// every later company moves down one place; with scores 900, 700 and 500 and the
				// player at 600, the ranks are 1, 2, the player at 3, and 500 at 4.
				if(tc.score < PlayerData.Instance.tiantiRank)
				{
					if(mineIndex == -1)
					{
						mineIndex = index;
					}
					index++;
				}
				// Because rows are named by rank, a row from an earlier show is reused, and a new
				// one is cloned from the template only when none exists.
				Transform goTrans = GameUtility.FindDeepChild(mTableObj ,index.ToString() );
				if (goTrans != null) {
					goTrans.gameObject.SetActive (true);
					tObj = goTrans.gameObject;
				} else {
					tObj =  GameCommon.Instantiate(mTableObj,mItemObj);
				}
				tObj.name = index.ToString();
				tObj.SetActive(true);
				UILabel tLbName = GameUtility.FindDeepChild<UILabel> (tObj, "name");
				UILabel tLbRank = GameUtility.FindDeepChild<UILabel> (tObj, "rank");
				UILabel tLbCash = GameUtility.FindDeepChild<UILabel> (tObj, "cash");
				UISprite tBg = GameUtility.FindDeepChild<UISprite> (tObj, "bg");
				// Resets to the plain background because a reused row may still carry the player's
				// highlight.
				tBg.color = new Color (240 / 255.0f,240 / 255.0f,240 / 255.0f);
				GameObject starObj = GameUtility.FindDeepChild (tObj, "star").gameObject;
				tLbName.text = tc.name;
				tLbRank.text = index.ToString();
				tLbCash.text = tc.score + "";
				if (index <= 3) {
					starObj.SetActive(true);
				}else{
					starObj.SetActive(false);
				}
				// Stops after the row ranked 20; the player's own row is added separately below.
				if(index >= 20) break;
			}
			// When the player outranks no listed company, the rank label gets a random value and
			// the table gets no player row.
			if(mineIndex != -1)
			{
				mlbRank.text = mineIndex.ToString();
			}else{
				mlbRank.text = GameManger.Instance.CreateRandomRank().ToString();
			}
			mlbName.text = PlayerData.Instance.name;
			mlbCash.text = PlayerData.Instance.tiantiRank+"";
			if(mineIndex != -1)
			{
				// The loop skipped this name by moving the company below the player down one
				// place, so the player's row takes the free slot with a warm highlight.
				Transform tempTrans = GameUtility.FindDeepChild(mTableObj ,mineIndex.ToString() );
				if (tempTrans != null) {
					tempTrans.gameObject.SetActive (true);
					tObj = tempTrans.gameObject;
				} else {
					tObj = GameCommon.Instantiate (mTableObj, mItemObj);
				}
				tObj.name = mineIndex.ToString();
				tObj.SetActive(true);
				UILabel tLbName = GameUtility.FindDeepChild<UILabel> (tObj, "name");
				UILabel tLbRank = GameUtility.FindDeepChild<UILabel> (tObj, "rank");
				UILabel tLbCash = GameUtility.FindDeepChild<UILabel> (tObj, "cash");
				UISprite tBg = GameUtility.FindDeepChild<UISprite> (tObj, "bg");
				tBg.color = new Color (255/255.0f,240/255.0f,208/255.0f);
				tLbName.text = PlayerData.Instance.name;
				tLbRank.text = mineIndex.ToString();
				tLbCash.text = PlayerData.Instance.tiantiRank+"";
				GameObject starObj = GameUtility.FindDeepChild (tObj, "star").gameObject;
				if (mineIndex <= 3) {
					starObj.SetActive(true);
				}else{
					starObj.SetActive(false);
				}
			}

			mTableObj.GetComponent<UITable>().Reposition();
			mTableObj.transform.parent.GetComponent<UIScrollView>().ResetPosition();

			if(PlayerData.Instance.isTutorial)
			{
				btnClose.SetActive(false);
				// ShowOKBtn calls CancelInvoke, which also stops the repeating RandomText, and
				// then replaces the flickering number with a rank from CreateRandomRank.
				Invoke ("ShowOKBtn", 2);
				InvokeRepeating("RandomText",0, 0.05f);
				SoundManager.Instance.PlaySound("pointCount");
			}else{
				btnClose.SetActive(true);
				mOkbtn.SetActive(false);
			}
		}

		void ShowOKBtn()
		{
			CancelInvoke();
			mlbRank.text = GameManger.Instance.CreateRandomRank().ToString();
			mOkbtn.SetActive(true);
		}

		void RandomText()
		{
			// Integer Random.Range excludes its maximum, so the flicker runs from 3000 to 9998.
			mlbRank.text = Random.Range(3000,9999).ToString();
		}

		string GetNowTime() {
			// Month, day and hour are not zero-padded, and the minutes are always written as 00.
			return System.DateTime.Now.Year + " " + System.DateTime.Now.Month + "/" + System.DateTime.Now.Day + " " + System.DateTime.Now.Hour + ":00";
		}
	}

	public class CompanyComparer : IComparer<Company>
	{
		public CompanyComparer()
		{
		}

		public int Compare(Company x, Company y)
		{
			// A positive result when y scores higher makes List.Sort put higher scores first: x=50
			// and y=80 give 30, so y comes before x.
			return y.score - x.score;
		}
	}
}
