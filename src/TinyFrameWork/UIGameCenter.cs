/*
 * Presents four match modes and turns a button press into a paid entry: the handler checks player
 * state, currency and (for three modes) the team, deducts the fee, opens the next window and hides
 * this one. Every button in sBtnPath is wired to the single OnClickBtn, which tells them apart by
 * GameObject name, so those names must match the strings compared there.
 */
using UnityEngine;

namespace TinyFrameWork
{
    public class UIGameCenter : UIBaseWindow
    {
        /// <summary>
        /// Paths are relative to this window's root; the last segment of each is the object name
        /// that OnClickBtn dispatches on.
        /// </summary>
        static string[] sBtnPath = { "content/block0/OKBtn0", "content/block1/OKBtn1", "content/block2/OKBtn2", "content/block3/OKBtn3" };

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_UIGameCenter;
            base.InitWindowOnAwake();

            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.Normal;

            foreach (var path in sBtnPath)
            {
                var obj = GameUtility.FindDeepChild(gameObject, path);
                if (obj == null)
                {
                    Debug.LogError(path + " 不存在");
                }
                UIEventListener.Get(obj.gameObject).onClick = OnClickBtn;

            }

            var closeBtn = GameUtility.FindDeepChild(gameObject, "dialog/closebtn").gameObject;
            // Closing only hides the window through UIManager; no fee or player state changes.
            UIEventListener.Get(closeBtn).onClick = delegate (GameObject go)
            {
                UIManager.GetInstance().HideWindow(windowID);
            };
        }

        private void OnClickBtn(GameObject go)
        {
            var name = go.name;
            if (name == "OKBtn0")//突击赛
            {
                // The && chain short-circuits, so the gold and team checks run only after the
                // player state passes, and nothing is deducted unless all three succeed.
                if (PlayerManger.Instance.CheckPlayerState() && GameManger.Instance.CheckGold(Const.YongshiCost) && GameManger.Instance.CheckTeam())
                {
                    GameManger.Instance.AddGold(-Const.YongshiCost);
                    ShowWindowData data = new ShowWindowData();
                    // The "type" entry tells UITeamSolo which mode was chosen: 1 here, and 2 and 3
                    // for the diamond-priced modes below.
                    data.data.Add("type", 1);
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_UITeamSolo, data);
                    UIManager.GetInstance().HideWindow(windowID);
                }
            }
            else if (name == "OKBtn1") //索罗赛
            {
                if (PlayerManger.Instance.CheckPlayerState() && GameManger.Instance.CheckGold(Const.SoloCost))
                {
                    GameManger.Instance.AddGold(-Const.SoloCost);
                    // This mode opens UILeague with no data and skips the team check.
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_UILeague, null);
                    UIManager.GetInstance().HideWindow(windowID);
                }
            }
            else if (name == "OKBtn2") //金标赛
            {
                if (PlayerManger.Instance.CheckPlayerState() && GameManger.Instance.CheckDiamond(Const.jinbiaoCost) && GameManger.Instance.CheckTeam())
                {
                    GameManger.Instance.AddDimond(-Const.jinbiaoCost);
                    ShowWindowData data = new ShowWindowData();
                    data.data.Add("type", 2);
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_UITeamSolo, data);
                    UIManager.GetInstance().HideWindow(windowID);
                }
            }
            else if (name == "OKBtn3") //梯梯赛           
            {
                // Before any cost check, a zero in cup slot 2 blocks this mode with a toast and
                // returns without charging anything.
                if (PlayerData.Instance.cup[2] == 0)
                {
                    UIMainMenu.Instance.ShowToast(TableManager.GetString("wintejin"));
                    return;
                }

                if (PlayerManger.Instance.CheckPlayerState() && GameManger.Instance.CheckDiamond(Const.TiCost) && GameManger.Instance.CheckTeam())
                {
                    GameManger.Instance.AddDimond(-Const.TiCost);
                    ShowWindowData data = new ShowWindowData();
                    data.data.Add("type", 3);
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_UITeamSolo, data);
                    UIManager.GetInstance().HideWindow(windowID);
                }
            }
        }
    }
}
