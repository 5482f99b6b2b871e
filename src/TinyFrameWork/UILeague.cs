/*
 * Runs a random 16-entrant knockout bracket that the player watches round by round, paying out
 * only if the player wins it all. Each half lives in a 15-label array laid out as a binary tree:
 * slot i is fed by slots 2i+1 and 2i+2, slots 7 to 14 are first-round entrants and slot 0 is that
 * half's finalist. ShowWindow fills the leaves, the OK button starts a chain of coroutines that
 * copies winners upward, and SimualteGameFinal picks between the two slot-0 labels and reveals the
 * end button. isWin follows the player from the reset in ShowWindow to the reward in the
 * end-button handler.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace TinyFrameWork
{
    public class UILeague : UIBaseWindow
    {
        private UILabel mGameType;
        private UILabel mMatchName;
        private UILabel mWinerName;

        private UnityEngine.GameObject mOkBtn;
        private UnityEngine.GameObject mEndBtn;

        /// <summary>
        /// The player always starts in left slot 7, so its path up the tree is 7, 3, 1, 0; the
        /// right half never holds the player.
        /// </summary>
        private UILabel[] mLeftTeams = new UILabel[15];
        private UILabel[] mRightTeams = new UILabel[15];

        /// <summary>
        /// Slots 0 to 3 receive the player's result for each of the four rounds in order.
        /// </summary>
        private UILabel[] mMsgs = new UILabel[5];

        /// <summary>
        /// Stays true only while the player is still in the bracket; each round writes the player's
        /// message only while it is true, so after the first loss no later message appears.
        /// </summary>
        bool isWin = true;

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_UILeague;
            base.InitWindowOnAwake();

            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.Normal;

            for (int i = 0; i < mLeftTeams.Length; i++)
            {
                mLeftTeams[i] = GameUtility.FindDeepChild<UILabel>(gameObject, "content/p" + (i + 1));
            }
            for (int i = 0; i < mMsgs.Length; i++)
            {
                mMsgs[i] = GameUtility.FindDeepChild<UILabel>(gameObject, "content/msg" + i);
            }
            for (int i = 0; i < mRightTeams.Length; i++)
            {
                mRightTeams[i] = GameUtility.FindDeepChild<UILabel>(gameObject, "content/r" + (i + 1));
            }
            mGameType = GameUtility.FindDeepChild<UILabel>(gameObject, "content/title");
            mMatchName = GameUtility.FindDeepChild<UILabel>(gameObject, "content/win/name");
            mWinerName = GameUtility.FindDeepChild<UILabel>(gameObject, "content/win/Label");

            mOkBtn = GameUtility.FindDeepChild(gameObject, "content/OKBtn").gameObject;
            UIEventListener.Get(mOkBtn).onClick = StartMatch;

            mEndBtn = GameUtility.FindDeepChild(gameObject, "content/endBtn").gameObject;
            // Rewards are granted only if isWin survived the final; this handler is reachable only
            // after SimualteGameFinal activates the button.
            UIEventListener.Get(mEndBtn).onClick = delegate (GameObject go)
            {
                UIManager.GetInstance().HideWindow(windowID);
                if (isWin)
                {
                    GameManger.Instance.AddFans(Const.SoloWinFans);
                    GameManger.Instance.AddGold(Const.SoloWinGold);
                    PlayerData.Instance.inReward += Const.SoloWinGold;
                    GameManger.Instance.AddTiantiScore(Const.SoloWinTianTi);
                    PlayerData.Instance.cup[1]++;
                }
            };
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            // Resetting isWin and both buttons lets the same window host a fresh tournament each
            // time it is shown.
            isWin = true;
            mOkBtn.SetActive(true);
            mEndBtn.SetActive(false);
            for (int i = 0; i < mLeftTeams.Length; i++)
            {
                mLeftTeams[i].text = string.Empty;
            }
            for (int i = 0; i < mRightTeams.Length; i++)
            {
                mRightTeams[i].text = string.Empty;
            }
            mWinerName.text = "?";
            mMatchName.text = TableManager.GetString("8final");
            var playerKeys = Helpers.GetRowKeys(TableManager.Instance.mPlayerConfig);
            // Entries 0 to 6 fill left slots 8 to 14 and entries 7 to 14 fill right slots; for
            // example entry 9 lands in right slot 7 + 9 + 1 - 8 = 9, so a right entry's slot
            // equals its list index.
            List<int> indexList = GameCommon.RandomList(15, 1, playerKeys.Count);
            // The player takes left slot 7, the first leaf, so its first opponent is slot 8.
            mLeftTeams[1 * 7].text = PlayerData.Instance.name;
            for (int i = 0; i < indexList.Count; i++)
            {
                if (i < 7)
                {
                    mLeftTeams[1 * 7 + i + 1].text = TableManager.GetPlayerName(indexList[i]);
                }
                else
                {
                    mRightTeams[1 * 7 + i + 1 - 8].text = TableManager.GetPlayerName(indexList[i]);
                }
            }
            for (int i = 0; i < mMsgs.Length; i++)
            {
                mMsgs[i].text = string.Empty;
            }
        }

        private void StartMatch(GameObject go)
        {
            // Hiding OK first keeps a second click from starting a parallel coroutine chain on the
            // same labels.
            mOkBtn.SetActive(false);
            StartCoroutine(SimualteGame8());
        }

        IEnumerator SimualteGame8()
        {
            // Nodes 3 to 6 are the parents of leaves 7 to 14; Random.Range with int bounds returns
            // 0 or 1, so each match is a coin flip where 1 promotes the left child 2i+1.
            for (int i = 3; i < 7; i++)
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    mLeftTeams[i].text = mLeftTeams[2 * i + 1].text;
                    // Only node 3 is fed by the player's slot 7, so i == 3 decides the player's
                    // first-round message; a roll of 1 means slot 7 advanced.
                    if (isWin && i == 3)
                    {
                        string msg = string.Format(TableManager.GetString("winfinal"), PlayerData.Instance.name, TableManager.GetString("4final"));
                        mMsgs[0].text = "[2aa516]" + msg + "[-]";
                    }
                }
                else
                {
                    mLeftTeams[i].text = mLeftTeams[2 * i + 2].text;
                    if (isWin && i == 3)
                    {
                        string msg = string.Format(TableManager.GetString("failfinal"), PlayerData.Instance.name, TableManager.GetString("8final"));
                        mMsgs[0].text = "[ff0e0e]" + msg + "[-]";
                        isWin = false;
                    }
                }

                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    mRightTeams[i].text = mRightTeams[2 * i + 1].text;
                }
                else
                {
                    mRightTeams[i].text = mRightTeams[2 * i + 2].text;
                }
                // Matches appear one second apart; after the loop a 1.5 second pause precedes the
                // next round, started as its own coroutine.
                yield return new WaitForSeconds(1);
            }
            mMatchName.text = TableManager.GetString("4final");
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(SimualteGame4());
        }

        IEnumerator SimualteGame4()
        {
            for (int i = 1; i <= 2; i++)
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    mLeftTeams[i].text = mLeftTeams[2 * i + 1].text;
                    // Node 1 is fed by node 3, where the player sits after winning round one; if
                    // the player already lost, isWin is false and this is skipped.
                    if (isWin && i == 1)
                    {
                        string msg = string.Format(TableManager.GetString("winfinal"), PlayerData.Instance.name, TableManager.GetString("2final"));
                        mMsgs[1].text = "[2aa516]" + msg + "[-]";
                    }
                }
                else
                {
                    mLeftTeams[i].text = mLeftTeams[2 * i + 2].text;
                    if (isWin && i == 1)
                    {
                        string msg = string.Format(TableManager.GetString("failfinal"), PlayerData.Instance.name, TableManager.GetString("4final"));
                        mMsgs[1].text = "[ff0e0e]" + msg + "[-]";
                        isWin = false;
                    }
                }

                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    mRightTeams[i].text = mRightTeams[2 * i + 1].text;
                }
                else
                {
                    mRightTeams[i].text = mRightTeams[2 * i + 2].text;
                }
                yield return new WaitForSeconds(1);
            }
            mMatchName.text = TableManager.GetString("2final");
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(SimualteGame2());
        }

        IEnumerator SimualteGame2()
        {
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                // Left slot 0 becomes the left finalist, taken from slot 1 (the player's side) or
                // slot 2.
                mLeftTeams[0].text = mLeftTeams[1].text;
                if (isWin)
                {
                    string msg = string.Format(TableManager.GetString("winfinal"), PlayerData.Instance.name, TableManager.GetString("final"));
                    mMsgs[2].text = "[2aa516]" + msg + "[-]";
                }
            }
            else
            {
                mLeftTeams[0].text = mLeftTeams[2].text;
                if (isWin)
                {
                    string msg = string.Format(TableManager.GetString("failfinal"), PlayerData.Instance.name, TableManager.GetString("2final"));
                    mMsgs[2].text = "[ff0e0e]" + msg + "[-]";
                    isWin = false;
                }
            }
            yield return new WaitForSeconds(1);

            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                mRightTeams[0].text = mRightTeams[1].text;
            }
            else
            {
                mRightTeams[0].text = mRightTeams[2].text;
            }
            yield return new WaitForSeconds(1);
            mMatchName.text = TableManager.GetString("final");
            yield return new WaitForSeconds(1.5f);

            // Called directly rather than started as a coroutine because the final has no further
            // waits.
            SimualteGameFinal();
        }

        void SimualteGameFinal()
        {
            // A roll of 1 crowns the left finalist; the other branch clears isWin unconditionally
            // because the player can only be on the left.
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                mWinerName.text = mLeftTeams[0].text;
                if (isWin)
                {
                    string msg = string.Format(TableManager.GetString("guanjun"), PlayerData.Instance.name);
                    mMsgs[3].text = msg;
                }
            }
            else
            {
                mWinerName.text = mRightTeams[0].text;
                if (isWin)
                {
                    string msg = string.Format(TableManager.GetString("yajun"), PlayerData.Instance.name);
                    mMsgs[3].text = msg;
                }
                isWin = false;
            }
            // Revealing the end button last means rewards can be claimed only once the bracket is
            // fully decided.
            mEndBtn.SetActive(true);
        }
    }
}
