/*
 * Runs a simulated 16-team knockout cup for the player's team and pays out if it wins. ShowWindow
 * reads the cup type, clears the board, and seeds the player plus up to 15 random table teams into
 * the bracket leaves. The OK button starts a chain of coroutines (first round, second round,
 * semifinal, final), each starting the next after short waits and deciding matches by odds from
 * GetRate. isWin records whether the player is still unbeaten and gates both the round messages
 * and the end-button rewards, which become available only after the final.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace TinyFrameWork
{
	public class UITeamSolo : UIBaseWindow {

		UILabel mGameType;
		/// <summary>
		/// Each side's bracket is an array heap: node i is fed by nodes 2i+1 and 2i+2. Leaves 7..14
		/// hold the side's eight starting teams, nodes 3..6 and 1..2 hold later winners, and node 0
		/// holds the side's finalist.
		/// </summary>
		UILabel[] mLeftTeams = new UILabel[15];
		UILabel[] mRightTeams = new UILabel[15];
		/// <summary>
		/// One line per stage the player plays: slots 0..2 for the first three rounds and slot 3
		/// for the final; all five are cleared on show.
		/// </summary>
		UILabel[] mMsgs = new UILabel[5];

		UILabel mMatchName;
		UILabel mWinerName;
		GameObject mOkBtn;
		GameObject mEndBtn;

		/// <summary>
		/// Cup type 1, 2 or 3 picks the title and the reward set; it keeps its last value when
		/// showData carries no type.
		/// </summary>
		int mGameTypeInt;
        /// <summary>
        /// True while the player's team has won every match so far; reset on each ShowWindow.
        /// </summary>
        bool isWin = true;
		public override void InitWindowOnAwake()
		{
			windowID = WindowID.WindowID_UITeamSolo;
			
			base.InitWindowOnAwake();
			windowData.windowType = UIWindowType.Normal;
			windowData.showMode = UIWindowShowMode.DoNothing;
			windowData.colliderMode = UIWindowColliderMode.Normal;

			// Label paths are numbered from 1, so array index i holds p(i+1).
			for(int i = 0; i < 15; ++i) {
				mLeftTeams[i] = GameUtility.FindDeepChild<UILabel>(gameObject, "content/p" + (i + 1));
			}

			for(int i = 0; i < mMsgs.Length; ++i) {
				mMsgs[i] = GameUtility.FindDeepChild<UILabel>(gameObject, "content/msg" + i);
			}

			for(int i = 0; i < 15; ++i) {
				mRightTeams[i] = GameUtility.FindDeepChild<UILabel>(gameObject, "content/r" + (i + 1));
			}

			mGameType = GameUtility.FindDeepChild<UILabel>(gameObject, "content/title");

			mMatchName = GameUtility.FindDeepChild<UILabel>(gameObject, "content/win/name");
			mWinerName = GameUtility.FindDeepChild<UILabel>(gameObject, "content/win/Label");

			mOkBtn = GameUtility.FindDeepChild(gameObject, "content/OKBtn").gameObject;
			UIEventListener.Get(mOkBtn).onClick = StartMatch;

			mEndBtn = GameUtility.FindDeepChild(gameObject, "content/endBtn").gameObject;
			// Hides the window, then pays the current cup type's reward only if the player won the
			// final. Each type adds fans, gold (also counted in inReward), ladder score, and one
			// cup in its own slot: 0, 2 or 3. Any other type pays nothing.
			UIEventListener.Get(mEndBtn).onClick = (go) =>
			{
				UIManager.GetInstance().HideWindow(windowID);

                if (isWin)
                {
                    if (mGameTypeInt == 1)
                    {
                        GameManger.Instance.AddFans(Const.YongshiWinFans);
                        GameManger.Instance.AddGold(Const.YongshiWinGold);
                        PlayerData.Instance.inReward += Const.YongshiWinGold;
                        GameManger.Instance.AddTiantiScore(Const.YongshiWinTianTi);
                        PlayerData.Instance.cup[0]++;
                    }
                    else if (mGameTypeInt == 2)
                    {
                        GameManger.Instance.AddFans(Const.jinbiaoFans);
						GameManger.Instance.AddGold(Const.jinbiaoMoney);
						PlayerData.Instance.inReward += Const.jinbiaoMoney;
						GameManger.Instance.AddTiantiScore(Const.jinbiaoDimond);
						PlayerData.Instance.cup[2]++;
                    }
                    else if (mGameTypeInt == 3)
                    {
						GameManger.Instance.AddFans(Const.TiFans);
						GameManger.Instance.AddGold(Const.TiMoney);
						PlayerData.Instance.inReward += Const.TiMoney;
						GameManger.Instance.AddTiantiScore(Const.TiDimond);
						PlayerData.Instance.cup[3]++;
                    }
                }
			};
			
		}

		public override void ShowWindow()
		{
			base.ShowWindow();

			if(showData != null && showData.data != null)
			{
				Hashtable ht = showData.data;
				if(ht.ContainsKey("type"))
				{
					mGameTypeInt = (int)ht["type"];
				}
			}
			
			if(mGameTypeInt == 1)
			{
				mGameType.text = TableManager.GetString("warrior");
			}
			else if(mGameTypeInt == 2)
			{
				mGameType.text = TableManager.GetString("championship");
			}
			else if(mGameTypeInt == 3)
			{
				mGameType.text = TableManager.GetString("ti");
			}

            // Each show starts a fresh cup, with only the OK button live until the final ends.
            isWin = true;
            
            mOkBtn.SetActive(true);
            mEndBtn.SetActive(false);
            //清空队伍
            for(int i = 0; i < 15; ++i) {
                mLeftTeams[i].text = string.Empty;
            }

            for(int i = 0; i < 15; ++i) {
                mRightTeams[i].text = string.Empty;
            }

            mWinerName.text = "?";

            mMatchName.text = TableManager.GetString("8final");
            //添加队伍
            List<string> teamList = Helpers.GetRowKeys(TableManager.Instance.mTeamConfig);
			// Draws up to 15 distinct row ids from 1 to teamList.Count - 1; with fewer rows, the
			// later leaves stay empty.
			List<int> randomList = GameCommon.RandomList(15, 1, teamList.Count);
            // The player always starts in left leaf 7, the first feeder of node 3. Each win moves
            // it up to nodes 3, 1 and 0, always in the first feeder slot, which is why the player
            // checks test i == 3, i == 1 and the first team of each match.
            mLeftTeams[7].text = PlayerData.Instance.team;
            for(int i = 0; i < randomList.Count; ++i) {
                if(i < 7) {
                    // Draws 0..6 fill left leaves 8..14; draws 7..14 fill right leaves 7..14.
                    mLeftTeams[7 + i + 1].text = TableManager.GetTeamName(randomList[i]);
                } else {
                    mRightTeams[7 + i + 1 - 8].text = TableManager.GetTeamName(randomList[i]);
                }
            }

			for(int i = 0; i < mMsgs.Length; ++i)
			{
				mMsgs[i].text = string.Empty;
			}
		}

        private void StartMatch(GameObject go)
        {
            // Hiding OK first keeps a second click from starting another simulation.
            mOkBtn.SetActive(false);
            StartCoroutine(SimualteGame8());
        }

        /// <summary>
        /// Returns the first team's chance of winning out of 1000, where the stronger team keeps
        /// its own rate. Example: 700 vs 400 gives 700, 300 vs 600 gives 1000 - 600 = 400, and
        /// equal rates give 500.
        /// </summary>
        private int GetRate(int rate1, int rate2)
        {
            int result = 500;
            if (rate1 > rate2)
            {
                result = rate1;
            }
            else if (rate1 < rate2)
            {
                result = 1000 - rate2;
            }
            else
            {
                result = 500;
            }

            return result;
        }

        /// <summary>
        /// First round: nodes 3..6 on each side take the winners of leaves 7..14, one pair per side
        /// every second.
        /// </summary>
        private IEnumerator SimualteGame8()
        {
            //simulate game
            for(int i = 3; i < 7; ++i) {
                //左侧
                int rate1 = TableManager.GetTeamWinRate(mLeftTeams[2 * i + 1].text);
                int rate2 = TableManager.GetTeamWinRate(mLeftTeams[2 * i + 2].text);
                Debug.Log("rate1 = " + rate1 + " 2=" + rate2);
                int rate = GetRate(rate1, rate2);
                // Range(0, 1000) yields 0..999, so a rate of 700 wins 700 times in 1000.
                if(UnityEngine.Random.Range(0, 1000) < rate) {
                    mLeftTeams[i].text = mLeftTeams[2 * i + 1].text;

                    // While isWin holds, node 3's first feeder is the player, so this message
                    // reports the player's own match; a loss clears isWin and silences every later
                    // message.
                    if(isWin && i == 3)
                    {
                        string msg = string.Format(TableManager.GetString("winfinal"), PlayerData.Instance.team, TableManager.GetString("4final"));
                        mMsgs[0].text = "[2aa516]"+msg+"[-]";
                    }
                } else {
                    mLeftTeams[i].text = mLeftTeams[2 * i + 2].text;
                    if(isWin && i == 3)
                    {
                        string msg = string.Format(TableManager.GetString("failfinal"), PlayerData.Instance.team, TableManager.GetString("8final"));
                        mMsgs[0].text = "[ff0e0e]"+msg+"[-]";
                        isWin = false;
                    }
                }

                

                //右侧
                rate1 = TableManager.GetTeamWinRate(mRightTeams[2 * i + 1].text);
                rate2 = TableManager.GetTeamWinRate(mRightTeams[2 * i + 2].text);
                Debug.Log("rate1 = " + rate1 + " 2=" + rate2);
                rate = GetRate(rate1, rate2);
                if(UnityEngine.Random.Range(0, 1000) < rate) {
                    mRightTeams[i].text = mRightTeams[2 * i + 1].text;
                } else {
                    mRightTeams[i].text = mRightTeams[2 * i + 2].text;
                }

                yield return new WaitForSeconds(1f);
            }

            mMatchName.text = TableManager.GetString("4final");

            yield return new WaitForSeconds(1.5f);
            
            // The rounds chain only here, each stage starting the next one itself.
            StartCoroutine(SimualteGame4());
        }

        /// <summary>
        /// Second round: nodes 1 and 2 on each side take the winners of nodes 3..6.
        /// </summary>
        private IEnumerator SimualteGame4()
        {
            //simulate game 
            for(int i = 1; i <= 2; ++i) {
                //左侧
                int rate1 = TableManager.GetTeamWinRate(mLeftTeams[2 * i + 1].text);
                int rate2 = TableManager.GetTeamWinRate(mLeftTeams[2 * i + 2].text);
                Debug.Log("rate1 = " + rate1 + " 2=" + rate2);
                int rate = GetRate(rate1, rate2);
                if(UnityEngine.Random.Range(0, 1000) < rate) {
                    mLeftTeams[i].text = mLeftTeams[2 * i + 1].text;
                    if(isWin && i == 1)
                    {
                        string msg = string.Format(TableManager.GetString("winfinal"), PlayerData.Instance.team, TableManager.GetString("2final"));
                        mMsgs[1].text = "[2aa516]"+msg+"[-]";
                    }
                } else {
                    mLeftTeams[i].text = mLeftTeams[2 * i + 2].text;
                    if(isWin && i == 1)
                    {
                        string msg = string.Format(TableManager.GetString("failfinal"), PlayerData.Instance.team, TableManager.GetString("4final"));
                        mMsgs[1].text = "[ff0e0e]"+msg+"[-]";
                        isWin = false;
                    }
                }

                //右侧
                rate1 = TableManager.GetTeamWinRate(mRightTeams[2 * i + 1].text);
                rate2 = TableManager.GetTeamWinRate(mRightTeams[2 * i + 2].text);
                rate = GetRate(rate1, rate2);
                if(UnityEngine.Random.Range(0, 1000) < rate) {
                    mRightTeams[i].text = mRightTeams[2 * i + 1].text;
                } else {
                    mRightTeams[i].text = mRightTeams[2 * i + 2].text;
                }

                yield return new WaitForSeconds(1f);
            }

            mMatchName.text = TableManager.GetString("2final");

            yield return new WaitForSeconds(1.5f);
            
            StartCoroutine(SimualteGame2());
        }

        /// <summary>
        /// Semifinal: node 0 on each side takes the winner of nodes 1 and 2, left first and right a
        /// second later.
        /// </summary>
        private IEnumerator SimualteGame2()
        {
            int rate1, rate2, rate;

            //左侧
            rate1 = TableManager.GetTeamWinRate(mLeftTeams[1].text);
            rate2 = TableManager.GetTeamWinRate(mLeftTeams[2].text);
            rate = GetRate(rate1, rate2);
            if(UnityEngine.Random.Range(0, 1000) < rate)
            {
                mLeftTeams[0].text = mLeftTeams[1].text;
                if(isWin)
                {
                    string msg = string.Format(TableManager.GetString("winfinal"), PlayerData.Instance.team, TableManager.GetString("final"));
                    mMsgs[2].text = "[2aa516]"+msg+"[-]";
                }
            }
            else
            {
                mLeftTeams[0].text = mLeftTeams[2].text;
                if(isWin)
                {
                    string msg = string.Format(TableManager.GetString("failfinal"), PlayerData.Instance.team, TableManager.GetString("2final"));
                    mMsgs[2].text = "[ff0e0e]"+msg+"[-]";
                    isWin = false;
                }
            }

            yield return new WaitForSeconds(1f);

            //右侧
            rate1 = TableManager.GetTeamWinRate(mRightTeams[1].text);
            rate2 = TableManager.GetTeamWinRate(mRightTeams[2].text);
            rate = GetRate(rate1, rate2);
            if(UnityEngine.Random.Range(0, 1000) < rate)
            {
                mRightTeams[0].text = mRightTeams[1].text;
            }
            else
            {
                mRightTeams[0].text = mRightTeams[2].text;
            }

			yield return new WaitForSeconds(1f);

			mMatchName.text = TableManager.GetString("final");
			
            yield return new WaitForSeconds(1.5f);
            
            SimualteGameFinal();
        }

        /// <summary>
        /// Final: left node 0 against right node 0. The player can only be on the left, so a right
        /// win always clears isWin. The champion or runner-up message shows only if the player
        /// reached the final unbeaten.
        /// </summary>
        private void SimualteGameFinal()
        {
            int rate1 = TableManager.GetTeamWinRate(mLeftTeams[0].text);
            int rate2 = TableManager.GetTeamWinRate(mRightTeams[0].text);
            int rate = GetRate(rate1, rate2);


            if (UnityEngine.Random.Range(0, 1000) < rate)
            {
                mWinerName.text = mLeftTeams[0].text;
                if(isWin)
                {
                    string msg = string.Format(TableManager.GetString("guanjun"), PlayerData.Instance.team);
                    mMsgs[3].text = msg;
                }
            }
            else
            {
                mWinerName.text = mRightTeams[0].text;
                
                if(isWin)
                {
                    string msg = string.Format(TableManager.GetString("yajun"), PlayerData.Instance.team);
                    mMsgs[3].text = msg;
                }

                isWin = false;
            }

            // The end button, and with it the reward, becomes available only here.
            mEndBtn.SetActive(true);
        }
		
	}
}
