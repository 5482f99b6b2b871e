/*
 * Shows a personal-profile window built from PlayerData: the in-game date, name, team, rank, cup
 * counts, luck, salary, income totals and current room. InitWindowOnAwake finds every label once
 * and wires the buttons. ShowWindow and QuitTeam both call ResetView, so the labels are rebuilt
 * from PlayerData each time the window opens or the player leaves a team. QuitTeam also asks
 * UIMainMenu.Instance to refresh, so the main screen's team display stays in step with this
 * window.
 */
using UnityEngine;

namespace TinyFrameWork
{
    public class UIMe : UIBaseWindow
    {
        UILabel mTime;
        UILabel mName;
        UILabel mTeam;
        UILabel mRank;

        UILabel mOffer;
        UILabel mInOffer;
        UILabel mInLive;
        UILabel mInReward;

        UILabel[] mCup = new UILabel[4];
        UILabel mLucky;

        UILabel mHouse;
        UISprite mHouseSprite;

        GameObject quitBtn;
        GameObject option;

        public override void InitWindowOnAwake()
        {
            // The window id is assigned before the base initialisation runs, so it is already in
            // place during that call; the window-data settings are applied after it.
            this.windowID = WindowID.WindowID_UIMe;
            base.InitWindowOnAwake();
            this.windowData.windowType = UIWindowType.Normal;
            this.windowData.showMode = UIWindowShowMode.DoNothing;
            this.windowData.colliderMode = UIWindowColliderMode.Normal;

            // The close handler hides this window through its own id rather than destroying it, so
            // the labels found here survive and are refilled on the next ShowWindow.
            GameObject closeBtn = GameUtility.FindDeepChild(gameObject, "dialog/closebtn").gameObject;
            UIEventListener.Get(closeBtn).onClick = (g) =>
            {
                UIManager.GetInstance().HideWindow(this.windowID);
            };

            mTime = GameUtility.FindDeepChild<UILabel>(gameObject, "block0/time");
            mName = GameUtility.FindDeepChild<UILabel>(gameObject, "block0/name");
            mTeam = GameUtility.FindDeepChild<UILabel>(gameObject, "block0/team");
            mRank = GameUtility.FindDeepChild<UILabel>(gameObject, "block0/rank");

            // The children cup0 to cup3 under block1 map one-to-one onto PlayerData.cup[0..3],
            // which ResetView reads with the same index.
            for (int i = 0; i < mCup.Length; i++)
            {
                mCup[i] = GameUtility.FindDeepChild<UILabel>(gameObject, "block1/cup" + i);
            }

            mLucky = GameUtility.FindDeepChild<UILabel>(gameObject, "block1/luck");

            mOffer = GameUtility.FindDeepChild<UILabel>(gameObject, "block2/offer");
            // These children under block2 are also named cup0 to cup2, but they hold the three
            // income totals (inOffer, inLive, inReward), not cup counts.
            mInOffer = GameUtility.FindDeepChild<UILabel>(gameObject, "block2/cup0");
            mInLive = GameUtility.FindDeepChild<UILabel>(gameObject, "block2/cup1");
            mInReward = GameUtility.FindDeepChild<UILabel>(gameObject, "block2/cup2");

            mHouse = GameUtility.FindDeepChild<UILabel>(gameObject, "block3/home");
            mHouseSprite = GameUtility.FindDeepChild<UISprite>(gameObject, "block3/Sprite");
            // The quit button lives under the team label. ResetView shows it only while the player
            // has a team.
            quitBtn = GameUtility.FindDeepChild(gameObject, "block0/team/quitBtn").gameObject;
            UIEventListener.Get(quitBtn).onClick = QuitTeam;

            option = GameUtility.FindDeepChild(gameObject, "block2/offer/option").gameObject;
            GameObject updateBtn = GameUtility.FindDeepChild(gameObject, "block1/luck/updateBtn").gameObject;
            UIEventListener.Get(updateBtn).onClick = UpdateBtn;
        }

        /// <summary>
        /// Opens the shop at page 1 by passing "page" = 1 in the show data, then hides this window
        /// so the shop is not stacked on top of it.
        /// </summary>
        private void UpdateBtn(GameObject go)
        {
            ShowWindowData data = new ShowWindowData();
            data.data.Add("page", 1);
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIShop, data);
            UIManager.GetInstance().HideWindow(WindowID.WindowID_UIMe);
        }

        /// <summary>
        /// Leaving a team clears the team name and sets pay to 0; pay is what OnSleepEnd credits
        /// each month, so no salary arrives after this. The main menu is refreshed first, then this
        /// view, which now takes the empty-team branch and hides the quit button and the option
        /// object.
        /// </summary>
        void QuitTeam(GameObject go)
        {
            PlayerData.Instance.team = string.Empty;
            PlayerData.Instance.pay = 0;
            UIMainMenu.Instance.RefreshInfoUI();
            ResetView();
        }

        public override void ShowWindow()
        {
            // Refilled on every show, because PlayerData changes while the window is hidden (for
            // example, sleep advances the date).
            base.ShowWindow();
            ResetView();
        }

        private void ResetView()
        {
            mTime.text = string.Format(TableManager.GetString("time"), PlayerData.Instance.timeYear, PlayerData.Instance.timeMonth, PlayerData.Instance.timeDay);
            mName.text = PlayerData.Instance.name;
            // With no team, the label shows "?" and both team-only controls are hidden.
            if (string.IsNullOrEmpty(PlayerData.Instance.team))
            {
                mTeam.text = "?";
                quitBtn.SetActive(false);
                option.SetActive(false);
            }
            else
            {
                mTeam.text = PlayerData.Instance.team;
                quitBtn.SetActive(true);
                option.SetActive(true);
            }

            // Appending string.Empty turns the number into text; unlike the main menu, a rank of 0
            // shows as "0" here rather than "?".
            mRank.text = PlayerData.Instance.tiantiRank + string.Empty;

            for (int i = 0; i < mCup.Length; i++)
            {
                mCup[i].text = PlayerData.Instance.cup[i] + string.Empty;
            }


            mOffer.text = string.Format(TableManager.GetString("offerpay"), PlayerData.Instance.pay);
            mInOffer.text = PlayerData.Instance.inOffer + string.Empty;
            mInLive.text = PlayerData.Instance.inLive + string.Empty;
            mInReward.text = PlayerData.Instance.inReward + string.Empty;
            // With luck 5, the label reads "+5%".
            mLucky.text = "+" + PlayerData.Instance.luck + "%";
            // Both the text key and the sprite name are built from the room number: room 2 gives
            // the key "room2" and the sprite "2b".
            mHouse.text = TableManager.GetString("room" + PlayerData.Instance.room);
            mHouseSprite.spriteName = PlayerData.Instance.room + "b";

        }
    }
}
