/*
 * Shows a research menu whose six table buttons all go to OnClickBtn, which tells them apart by
 * object name. "zhibo" spends EP to raise PlayerData.Instance.zhibolevel, "texing" and "hero"
 * replace this window with another one, and every other button only shows a toast. The level and
 * cost labels are filled from PlayerData each time the window is shown and again after each
 * level-up.
 */
using UnityEngine;
using System;

namespace TinyFrameWork
{
    public class UISelectResearch: UIBaseWindow
    {
        /// <summary>
        /// Paths of the six buttons. OnClickBtn branches on the clicked object's name, so these
        /// nodes' names decide which branch runs.
        /// </summary>
        static string[] sBtnPath = {"content/scrollview/Table/zhibo",
            "content/scrollview/Table/texing","content/scrollview/Table/hero","content/scrollview/Table/team",
            "content/scrollview/Table/club","content/scrollview/Table/manager"};
        UILabel mZhiboLevel,mZhiboCostEP;
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_UISelectResearch;
            base.InitWindowOnAwake ();
            
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.Normal;

            foreach(string path in sBtnPath)
            {
                Transform tf = GameUtility.FindDeepChild(gameObject,path);
                if(tf == null)
                {
                    Debug.LogError(path + " 不存在");
                }
                UIEventListener.Get(tf.gameObject).onClick = OnClickBtn;
            }
            mZhiboLevel = GameUtility.FindDeepChild<UILabel>(gameObject,"content/scrollview/Table/zhibo/lv");
            mZhiboCostEP = GameUtility.FindDeepChild<UILabel>(gameObject,"content/scrollview/Table/zhibo/cost");


            UIEventListener.Get(GameUtility.FindDeepChild(gameObject,"dialog/closebtn").gameObject).onClick = delegate(GameObject go) {
                UIManager.GetInstance().HideWindow(windowID);
            };
        }
        
        void OnClickBtn(GameObject go)
        {
            if(go.name.Equals("zhibo"))
            {
                //检查消耗
                int cost = GetZhiboEPcost(PlayerData.Instance.zhibolevel);
                // The cost is computed for the current level before the level rises, and the level
                // rises only when UseEP returns true.
                if(GameManger.Instance.UseEP(cost))
                {
                    PlayerData.Instance.zhibolevel ++;
                    mZhiboLevel.text = "lv." + PlayerData.Instance.zhibolevel;
                    // The label then shows the next level's cost, which is 20 more than the one
                    // just paid.
                    mZhiboCostEP.text = GetZhiboEPcost(PlayerData.Instance.zhibolevel) + "";
                    UIMainMenu.Instance.ShowToast(TableManager.GetString("liveupdate") + " Lv." + PlayerData.Instance.zhibolevel);
                    SoundManager.Instance.PlaySound("trainingProgress");

                }
            }else if(go.name.Equals("texing"))
            {
                UIManager.GetInstance().HideWindow(windowID);
                 UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIResearchImprove);
            }else if(go.name.Equals("hero"))
            {
                UIManager.GetInstance().HideWindow(windowID);
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIReseachHero);
            }
            else
            {
                // The "team", "club" and "manager" buttons land here.
                UIMainMenu.Instance.ShowToast(TableManager.GetString("nolimit"));
            }
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            // The labels are refreshed on every show, not only on awake, so they follow
            // PlayerData's current level.
            ReSetInit();
        }

        void ReSetInit()
        {
            mZhiboLevel.text = "lv." + PlayerData.Instance.zhibolevel;
            mZhiboCostEP.text = GetZhiboEPcost(PlayerData.Instance.zhibolevel)+ "";
        }

        /// <summary>
        /// The cost grows by 20 EP per level: level 0 costs 20 and level 3 costs 80.
        /// </summary>
        int GetZhiboEPcost(int level)
        {
            return 20 + 20 * level;
        }
    }
}
