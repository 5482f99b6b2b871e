/*
 * Runs a three-page shop in which one click handler serves every button in sBtnPath. It switches
 * on the clicked object's name to change page, close the window, or spend diamonds or gold through
 * GameManger. OnPage shows one of three panels and greys the other two tab buttons, and ShowWindow
 * opens the page passed under "page" in the show data, or page 0 when there is no data. ResetView
 * refreshes the room names, the luck price and whether the ad panel shows, and runs again after a
 * luck purchase. Item purchases go to AppStore.BuyItem behind a two-second click throttle.
 */
using UnityEngine;
using System;
using System.Collections;

namespace TinyFrameWork
{
    public class UIShop :UIBaseWindow
    {
        GameObject mPannel0;
        GameObject mPannel1;
        GameObject mPannel2;
        GameObject mPageBtn0;
        GameObject mPageBtn1;
        GameObject mPageBtn2;
        /// <summary>
        /// Every listed node gets OnClickBtn. Both ad nodes are named "watchad" and share one case,
        /// so the action depends on names, not paths.
        /// </summary>
        static string[] sBtnPath = {"content/scrollview0/Table/item0/buy0","content/scrollview0/Table/item1/buy1","content/scrollview0/Table/item2/buy2","content/scrollview0/Table/item3/buy3",
            "content/scrollview0/Table/ad/watchad","content/scrollview0/Table/ad1/watchad",
            "content/btn0","content/btn1","content/btn2","content/pannel0/ep/buyresearch","content/pannel0/fans/buyfans","content/pannel0/luck/buyluck",
            "content/pannel0/ad/removead","content/pannel0/gold/buygold",
            "content/pannel1/room1/buyroom1","content/pannel1/room2/buyroom2","content/pannel1/room0/buyroom0",
            "dialog/closebtn"};
        /// <summary>
        /// Tint for the tab of the open page; colorGrey tints the other tabs.
        /// </summary>
        Color colorNormal = new Color(249/255f,241/255f,222/255f);
        Color colorGrey = new Color(199/255f,199/255f,199/255f);
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_UIShop;
            base.InitWindowOnAwake ();
            
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.Normal;

            foreach(string path in sBtnPath)
            {
                Transform tf = GameUtility.FindDeepChild(gameObject,path);
                if(tf ==null)
                {
                    Debug.LogError(path + " 不存在");
                }
                UIEventListener.Get(tf.gameObject).onClick = OnClickBtn;
            }
            mPannel0 = GameUtility.FindDeepChild(gameObject, "content/scrollview0").gameObject;
            mPannel1 = GameUtility.FindDeepChild(gameObject,"content/pannel0").gameObject;
            mPannel2 = GameUtility.FindDeepChild(gameObject,"content/pannel1").gameObject;
            mPageBtn0 = GameUtility.FindDeepChild(gameObject,"content/btn0").gameObject;
            mPageBtn1 = GameUtility.FindDeepChild(gameObject,"content/btn1").gameObject;
            mPageBtn2 = GameUtility.FindDeepChild(gameObject,"content/btn2").gameObject;

        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            ResetView();
            // If data is present but has no "page" key, OnPage is not called and whichever panel
            // was active last stays visible.
            if(showData != null && showData.data != null)
            {
                Hashtable para = showData.data;
                if(para.ContainsKey("page")){
                    // The value must be a boxed int, because the unboxing cast throws for any
                    // other type.
                    int id = (int)para["page"];
                    OnPage(id);
                }

            }else
            {
                OnPage(0);
            }
        
        }

        public void ResetView()
        {

            // Label names are offset by one from their node names: "room" shows room0, "room0"
            // shows room1, and so on.
            UILabel room = GameUtility.FindDeepChild<UILabel>(gameObject,"content/pannel1/room/name");
            UILabel room0 = GameUtility.FindDeepChild<UILabel>(gameObject,"content/pannel1/room0/name");
            UILabel room1 = GameUtility.FindDeepChild<UILabel>(gameObject,"content/pannel1/room1/name");
            UILabel room2 = GameUtility.FindDeepChild<UILabel>(gameObject,"content/pannel1/room2/name");

            room.text = TableManager.GetString("room0");
            room0.text = TableManager.GetString("room1");
            room1.text = TableManager.GetString("room2");
            room2.text = TableManager.GetString("room3");

            UILabel lucy = GameUtility.FindDeepChild<UILabel>(gameObject,"content/pannel0/luck/num");
            UILabel lucyCost = GameUtility.FindDeepChild<UILabel>(gameObject,"content/pannel0/luck/buyluck/Label");
            // Luck shows as level + 1 percent and costs 10 × 2^level diamonds; for example, luck 3
            // shows +4% and costs 80.
            lucy.text = "+" + (PlayerData.Instance.luck + 1) + "%";
            lucyCost.text = (Mathf.Pow(2,PlayerData.Instance.luck) * 10) + "";
            
            // The day key is month-day with no year, so the same date in a later year counts as
            // the same day.
            string today = DateTime.Now.Month + "-" + DateTime.Now.Day;
            string firstShopDay = UnityEngine.PlayerPrefs.GetString("firstshop",string.Empty);
            if(string.IsNullOrEmpty(firstShopDay) || firstShopDay.Equals(today))
            {
                GameObject goad = GameUtility.FindDeepChild(gameObject,"content/pannel0/ad").gameObject;
                goad.SetActive(false);
                // The key is written only on the first visit or again on the same day; the ad
                // panel shows only on a later day.
                UnityEngine.PlayerPrefs.SetString("firstshop",today);


            }else
            {
                GameObject goad = GameUtility.FindDeepChild(gameObject,"content/pannel0/ad").gameObject;
                // On a later day the ad panel shows and the stored date is not updated, so the
                // panel keeps showing on every day after the first visit's date.
                goad.SetActive(true);

            }

        }

        void OnClickBtn(GameObject go)
        {
            Debug.Log("click " + go.name);
            string name = go.name;
            switch(name)
            {
                case "btn0":
                OnPage(0);
                break;
                case "btn1":
                OnPage(1);
                break;
                case "btn2":
                OnPage(2);
                break;
                case "closebtn":
                UIManager.GetInstance().HideWindow(windowID);
                break;
                case "buyluck":
                // Uses the same formula as the price label, so the charged price matches the shown
                // one. ResetView then shows the next, doubled price.
                int cost = (int)(Mathf.Pow(2,PlayerData.Instance.luck) * 10);
                
                if(GameManger.Instance.CheckDiamond(cost))
                {
                    PlayerData.Instance.luck ++;
                    GameManger.Instance.AddDimond(-cost);
                    ResetView();
                }
                break;
                case "buyresearch":
                // Gold is checked, then deducted, then the reward is added, and Const values set
                // both the price and the amount.
                if(GameManger.Instance.CheckGold(Const.BuyResearch))
                {
                    GameManger.Instance.AddGold(-Const.BuyResearch);
                    GameManger.Instance.AddResearchPoint(3, Const.BuyResearchNum);
                }
                break;
                case "buyfans":
                if(GameManger.Instance.CheckGold(Const.BuyFans))
                {
                    GameManger.Instance.AddGold(-Const.BuyFans);
                    GameManger.Instance.AddFans(Const.BuyFansNum);
                }
                break;
                case "removead":
                if( GameManger.Instance.CheckDiamond(Const.RemoveAdCost))
                {
                    GameManger.Instance.AddDimond(-Const.RemoveAdCost);
                    UnityEngine.PlayerPrefs.SetInt("isremovead",1);
                }
                break;
                case "buyroom0":
                // A room already bought (flag 1) switches without charge. Otherwise gold is
                // checked, the flag is set and the price is deducted once, then ChangeRoom runs.
                // buyroom0 switches to room 1 and buyroom1 to room 2.
                if(PlayerData.Instance.buyRoom0  == 1 || GameManger.Instance.CheckGold(Const.BuyRoom0)){
                    if(PlayerData.Instance.buyRoom0 == 0){
                    PlayerData.Instance.buyRoom0 = 1;
                    GameManger.Instance.AddGold(-Const.BuyRoom0);
                    
                        }
                      GameManger.Instance.ChangeRoom(1);
                }
                break;
                case "buyroom1":
                if(PlayerData.Instance.buyRoom1  == 1 || GameManger.Instance.CheckGold(Const.BuyRoom1)){
                    if(PlayerData.Instance.buyRoom1 == 0){
                    PlayerData.Instance.buyRoom1 = 1;
                    GameManger.Instance.AddGold(-Const.BuyRoom1);

                    }
                      GameManger.Instance.ChangeRoom(2);
                }
                break;
                case "buyroom2":
                // This case only checks diamonds and shows the noclub toast; nothing is charged or
                // changed.
                if(GameManger.Instance.CheckDiamond(Const.BuyRoom2)){

                    UIMainMenu.Instance.ShowToast(TableManager.GetString("noclub"));

                }
                break;
                case "buy0":
                case "buy1":
                case "buy2":
                case "buy3":
                // The button name is passed on as the store item name.
                BuyItem(name);
                break;
                case "buygold":
                // Fixed rate: 10 diamonds for 5000 gold.
                if(GameManger.Instance.CheckDiamond(10)){
                    GameManger.Instance.AddDimond(-10);
                    GameManger.Instance.AddGold(5000);
                }
                break;
                case "watchad":
                AdUtil.Instance.ShowInterstitial(true);
                break;
            }
        }
        /// <summary>
        /// Real time of the last accepted purchase click; it is 0 until the first one.
        /// </summary>
        float mLastClickTime;
        void BuyItem(string name)
        {
            // realtimeSinceStartup keeps counting even when timeScale is 0. A click more than 2 s
            // from the last accepted one reaches AppStore, while a nearer click only shows a toast
            // and leaves the timer unchanged. For example, after an accepted click at 10.0 s, a
            // click at 11.5 s is refused and one at 12.1 s passes. Because the field starts at 0,
            // a click within the first 2 s after startup is refused.
            float fr = Time.realtimeSinceStartup;
            if(Mathf.Abs(mLastClickTime - fr) > 2f)
            {
                mLastClickTime = fr;
                Debug.Log("buy item " + name);
                AppStore.BuyItem(name);
            }else
            {
                UIMainMenu.Instance.ShowToast("Waitting...");
            }

        }


        /// <summary>
        /// Any index other than 0, 1 or 2 changes nothing.
        /// </summary>
        public void OnPage(int index)
        {
            if(index == 0)
            {
                mPannel0.SetActive(true);
                mPannel1.SetActive(false);
                mPannel2.SetActive(false);
                mPageBtn0.GetComponent<UISprite>().color = colorNormal;
                mPageBtn1.GetComponent<UISprite>().color = colorGrey;
                mPageBtn2.GetComponent<UISprite>().color = colorGrey;
            }else if(index == 1)
            {
                mPannel0.SetActive(false);
                mPannel1.SetActive(true);
                mPannel2.SetActive(false);
                mPageBtn1.GetComponent<UISprite>().color = colorNormal;
                mPageBtn0.GetComponent<UISprite>().color = colorGrey;
                mPageBtn2.GetComponent<UISprite>().color = colorGrey;
            }else  if(index == 2)
            {
                mPannel0.SetActive(false);
                mPannel1.SetActive(false);
                mPannel2.SetActive(true);
                mPageBtn2.GetComponent<UISprite>().color = colorNormal;
                mPageBtn1.GetComponent<UISprite>().color = colorGrey;
                mPageBtn0.GetComponent<UISprite>().color = colorGrey;
            }

        }

    }
}
