/*
 * Asks for a player name and, on confirmation, stores it, refreshes the main menu and moves on to
 * the rank window; a second button opens the privacy policy externally. Both buttons share
 * OnClickBtn, which tells them apart by GameObject name.
 */
using UnityEngine;

namespace TinyFrameWork
{
    public class UILogin : UIBaseWindow
    {
        UnityEngine.GameObject mOkBtn;
        private UILabel mNameLabel;

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Login;
            base.InitWindowOnAwake();
            windowData.colliderMode = UIWindowColliderMode.WithBg;
            windowData.showMode = UIWindowShowMode.HideOther;
            mOkBtn = GameUtility.FindDeepChild(gameObject, "content/OKBtn").gameObject;
            UIEventListener.Get(mOkBtn).onClick = OnClickBtn;
            UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "content/policy").gameObject).onClick = OnClickBtn;
            mNameLabel = GameUtility.FindDeepChild<UILabel>(gameObject, "content/name/Label");

        }

        private void OnClickBtn(GameObject go)
        {
            if (go.name == "OKBtn")
            {
                // Trimming first means a name of only spaces counts as empty and gets the toast
                // instead of being saved.
                string name = mNameLabel.text.Trim();
                if(string.IsNullOrEmpty(name))
                {
                    UIMainMenu.Instance.ShowToast(TableManager.GetString("nameempty"));
                }
                else{
                    UIManager.GetInstance().HideWindow(windowID);
                    // The name is stored before RefreshInfoUI so the main menu reads the new
                    // value.
                    PlayerData.Instance.name = name;
                    UIMainMenu.Instance.RefreshInfoUI();
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Rank, null);
                }
            }
            else if(go.name== "policy")
            {
                //隐私政策
                Application.OpenURL("https://github.com/syterio2016/Game-Privacy-Policy-/blob/master/README.md");
            }
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            // The sound plays on every show, not only the first.
            SoundManager.Instance.PlaySound("notificationTyping");
        }
    }
}
