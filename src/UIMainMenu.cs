/*
 * Runs the main game screen: the state bar of four counters, gold, diamonds, fans, date, rank, the
 * stamina slider, the pop-out menu grid and two kinds of toast. Awake looks up every widget, loads
 * the tables and publishes the static Instance, which other windows use to request refreshes.
 * Player actions call GenBubble; pooled bubble sprites fly to a state-bar counter, and OnBubbleEnd
 * pulses that counter and rebuilds the counts. Sleeping animates the stamina slider with iTween,
 * then OnSleepEnd advances the calendar, pays the monthly salary and refreshes the screen. All
 * displayed values come from the PlayerData and GameManger singletons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TinyFrameWork;
using UnityEngine;

public class UIMainMenu : MonoBehaviour
{
    /// <summary>
    /// Assigned at the end of Awake, so it stays null until every field here has been looked up.
    /// </summary>
    public static UIMainMenu Instance;
    /// <summary>
    /// Pool of bubble objects. Inactive entries are free for reuse, and isExsitBubbleOnScreen
    /// treats any active entry as a bubble in flight.
    /// </summary>
    private List<GameObject> mBubbleCache = new List<GameObject>();

    private GameObject mBugObj;
    private GameObject mDesginObj;
    private GameObject mSkillObj;
    private GameObject mResearchObj;
    private TweenScale[] tweenScales;
    private GameObject mMenuUI;
    private GameObject mStateBar;
    private GameObject mUIRoot;
    private GameObject uiMainMenu;

    /// <summary>
    /// Indexed 0 to 3 as bug, design, skill, research, the same order as tweenScales and the
    /// BubbltType values.
    /// </summary>
    private UILabel[] uiStateInfo;                 //statebar 4个UI
    public UILabel uiFans;
    public UILabel uiGold;
    private UILabel uiTime;
    public UILabel uiDiamond;
    public UILabel uiRank;
    public UILabel mNameLabel;
    public UILabel mTeamLabel;
    private GameObject mFindTeamObj;
    public UISlider mPhySlider;       //体力滚动条
    /// <summary>
    /// Three money-toast slots. Slot i uses the fade tweens at indices 2i (fade-in) and 2i+1
    /// (fade-out) in mToastTweenAphas.
    /// </summary>
    GameObject[] mToast = new GameObject[3];
    List<ToastMsg> mToastMsgs = new List<ToastMsg>();  //相同时间，保存下来 
    TweenAlpha[] mToastTweenAphas = new TweenAlpha[6];
    private GameObject mMenuGrid;

    /// <summary>
    /// Real time of the last money toast; a gap of more than 5 seconds starts a new message list.
    /// </summary>
    private float mLastMsgTime;

    private GameObject mFinger;

    /// <summary>
    /// Days per month indexed by month number 1 to 12; index 0 only pads the table. February is
    /// always 28 days here.
    /// </summary>
    public static int[] sMontday = { 0, 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

    /// <summary>
    /// Each path is looked up in Awake and given OnClickBtn, which then dispatches on the clicked
    /// object's name. Both "add" paths end in a node called "add", so they share one branch.
    /// </summary>
    private static string[] sBtnPath = {"menubtn","shopbtn","rankbtn","menugrid/gamebtn",
            "menugrid/sleepbtn","menugrid/researchbtn",
        "menugrid/watchbtn",
        "menugrid/staffbtn",
        "menugrid/lifebtn",
        "menugrid/gamecenterbtn",
        "msginfo/goldanddiamond/goldbg/add",
        "msginfo/goldanddiamond/diamondbg/add"
    };

    public class ToastMsg
    {
        public long gold;
        public string text;
    }

    void Awake()
    {
        mGameToast = GameUtility.FindDeepChild(gameObject, "toastPanel/toast").gameObject;
        mUIRoot = GameObject.Find("UI Root");
        mMenuUI = GameCommon.FindUI("MainMenu");
        mStateBar = GameCommon.FindObject(mMenuUI, "statebar");
        mBugObj = GameCommon.FindObject(mStateBar, "bug");
        mDesginObj = GameCommon.FindObject(mStateBar, "design");
        mSkillObj = GameCommon.FindObject(mStateBar, "skill");
        mResearchObj = GameCommon.FindObject(mStateBar, "research");

        // The tables are initialised here in Awake, before Start and the refresh methods call
        // TableManager.GetString.
        TableManager.Instance.InitTable();

        tweenScales = new TweenScale[4];
        tweenScales[0] = GameCommon.FindComponet<TweenScale>(mBugObj, "cnt");
        tweenScales[1] = GameCommon.FindComponet<TweenScale>(mDesginObj, "cnt");
        tweenScales[2] = GameCommon.FindComponet<TweenScale>(mSkillObj, "cnt");
        tweenScales[3] = GameCommon.FindComponet<TweenScale>(mResearchObj, "cnt");

        uiMainMenu = GameCommon.FindUI("MainMenu");//主界面
        uiStateInfo = new UILabel[4];
        GameObject bug = GameCommon.FindObject(uiMainMenu, "bug");//statebar 里属性
        uiStateInfo[0] = GameCommon.FindObject(bug, "cnt").GetComponent<UILabel>();
        GameObject design = GameCommon.FindObject(uiMainMenu, "design");
        uiStateInfo[1] = GameCommon.FindObject(design, "cnt").GetComponent<UILabel>();
        GameObject skill = GameCommon.FindObject(uiMainMenu, "skill");
        uiStateInfo[2] = GameCommon.FindObject(skill, "cnt").GetComponent<UILabel>();
        GameObject research = GameCommon.FindObject(uiMainMenu, "research");
        uiStateInfo[3] = GameCommon.FindObject(research, "cnt").GetComponent<UILabel>();

        for (int i = 0; i < mToast.Length; i++)
        {
            mToast[i] = GameUtility.FindDeepChild(gameObject, "msginfo/msg" + i).gameObject;
        }

        uiTime = GameCommon.FindObject(uiMainMenu, "time").GetComponent<UILabel>();
        uiFans = GameCommon.FindObject(uiMainMenu, "fans").GetComponent<UILabel>();
        uiGold = GameCommon.FindObject(uiMainMenu, "gold").GetComponent<UILabel>();
        uiDiamond = GameUtility.FindDeepChild<UILabel>(gameObject, "msginfo/goldanddiamond/diamondbg/diamond");
        uiRank = GameUtility.FindDeepChild<UILabel>(gameObject, "msginfo/Infobar/rank");

        mPhySlider = GameUtility.FindDeepChild<UISlider>(gameObject, "progress");

        foreach (var item in sBtnPath)
        {
            Transform t = GameUtility.FindDeepChild(gameObject, item);
            if (t == null)
            {
                Debug.LogError(item + " 不存在");
            }

            // Every button gets the same handler; which action runs depends only on go.name.
            UIEventListener.Get(t.gameObject).onClick = OnClickBtn;
        }

        mMenuGrid = GameUtility.FindDeepChild(gameObject, "menugrid").gameObject;

        mNameLabel = GameUtility.FindDeepChild<UILabel>(gameObject, "name");
        mTeamLabel = GameUtility.FindDeepChild<UILabel>(gameObject, "team");
        mFindTeamObj =  GameUtility.FindDeepChild(gameObject, "findteam").gameObject;
        // The find-team button hides itself and closes the menu. FindTeam is then called by name
        // after 2 seconds, so renaming that method would silently stop the Offer window from
        // opening.
        UIEventListener.Get(mFindTeamObj).onClick = (g)=>{
            mFindTeamObj.SetActive(false);
            CloseMenu();
            Invoke("FindTeam", 2);
        };

        mFinger = GameUtility.FindDeepChild(gameObject, "menugrid/gamebtn/fig").gameObject;

        Instance = this;
    }

    void Start()
    {

        // An empty name is taken as no profile yet, so the login window is opened on top before
        // the UI is filled.
        if (string.IsNullOrEmpty(PlayerData.Instance.name))
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Login);
        }

        RefreshInfoUI();
        RefreshBubbleUI();

        // The scene is switched to the saved room after the labels are filled.
        GameManger.Instance.ChangeRoom(PlayerData.Instance.room);
    }

    void Update()
    {
        // Escape toggles the menu grid the same way the menu button does.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MenuListTrigger();
        }

    }

    private void FindTeam()
    {
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIOffer);
    }

    void OnClickBtn(GameObject go)
    {
        string btnName = go.name;
        // The if-chain and the switch below both run on every click. Their names do not overlap,
        // so at most one action fires.
        if (btnName == "menubtn")
        {
            MenuListTrigger();
        }
        else if (btnName == "shopbtn")
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIShop);
            CloseMenu();
        }
        else if (btnName == "rankbtn")
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Rank);
            CloseMenu();
        }
        else if (btnName == "add")//增加金钱
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIShop);
            CloseMenu();
        }


        switch (btnName)
        {
            case "gamebtn":
                // Opening a game needs a valid player state and enough stamina for
                // Const.PlayGamePHY. If either check fails, nothing happens and the menu stays
                // open.
                if (PlayerManger.Instance.CheckPlayerState() && GameManger.Instance.CheckPHY(Const.PlayGamePHY))
                {

                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_UISelectHero);
                    // The menu is open when these buttons are clicked, so this toggle closes it.
                    MenuListTrigger();
                }
                break;
            case "sleepbtn":
                if (PlayerManger.Instance.CheckPlayerState())
                {
                    GameManger.Instance.DoSleep();
                    CloseMenu();
                }

                break;
            case "researchbtn":
                if (PlayerManger.Instance.CheckPlayerState())
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_UISelectResearch);
                    MenuListTrigger();
                }
                break;
            case "watchbtn":
                if (PlayerManger.Instance.CheckPlayerState())
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIWatch);
                    MenuListTrigger();
                }
                break;
            case "staffbtn":
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIMe);
                MenuListTrigger();
                break;
            case "lifebtn":
                MenuListTrigger();
                // The game is saved before quitting, so progress is written even though the app
                // exits right after.
                PlayerData.SaveGameData();
                Application.Quit();
                break;
            case "gamecenterbtn":
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIGameCenter);
                MenuListTrigger();
                break;
        }
    }

    public void OpenMenu()
    {
        mMenuGrid.SetActive(true);
        // The tutorial flag is consumed the first time the menu opens, so the pointing finger
        // appears only once.
        if (PlayerData.Instance.isTutorial)
        {
            PlayerData.Instance.isTutorial = false;
            mFinger.SetActive(true);
        }
    }
    public void CloseMenu()
    {
        mMenuGrid.SetActive(false);
    }

    public void MenuListTrigger()
    {
        // Any toggle hides the tutorial finger.
        mFinger.SetActive(false);
        if (!mMenuGrid.activeSelf)
        {
            mMenuGrid.gameObject.SetActive(true);

            int offset = 0;
            // Each child replays its scale tween with a longer duration: 0.1 s, 0.2 s, 0.3 s and
            // so on in child order, so the buttons pop in one after another.
            foreach (Transform item in mMenuGrid.transform)
            {
                GameObject go = item.gameObject;
                TweenScale t = go.GetComponent<TweenScale>();
                t.ResetToBeginning();
                t.duration = 0.1f + offset * .1f;
                t.PlayForward();
                offset++;
            }
        }
        else
        {
            mMenuGrid.SetActive(false);
        }
    }

    void OnGUI_back()
    {
        if (GUILayout.Button("showMsg"))
        {
            Instance.ShowToast(TableManager.GetString("need_research_point"));
        }

        if (GUILayout.Button("bubble"))
        {
            // The random range 0 to 3 picks one of the four bubble types; a count of 1 gives a
            // bubble with no number.
            GenBubble(PlayerManger.Instance.GetPlayerPosition(), (BubbltType)UnityEngine.Random.RandomRange(0, 4), 1);
        }

        if (GUILayout.Button("time"))
        {
            GameManger.Instance.DoSleep();
        }

        if (GUILayout.Button("hero"))
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_UISelectHero);
        }

        if (GUILayout.Button("rate"))
        {
            GameManger.Instance.AddDimond(100);
            GameManger.Instance.AddGold(10000);
        }

        if (GUILayout.Button("toast"))
        {
            Localization.language = "English";
        }

        if (GUILayout.Button("zhibo"))
        {
            Localization.language = "Chinese";
        }
        
    }

    public void GenBubble(Vector3 playerPosition, BubbltType type, int cnt)
    {
        Color color = Color.white;
        Vector3 end = Vector3.zero;
        // Each type takes the colour of its state-bar counter. The target is the counter's local
        // position plus the state bar's, i.e. its place within the menu's parent space.
        if (type == BubbltType.Action)
        {
            color = mBugObj.GetComponent<UISprite>().color;
            end = mBugObj.transform.localPosition + mStateBar.transform.localPosition;
        }
        else if (type == BubbltType.Team)
        {
            color = mDesginObj.GetComponent<UISprite>().color;
            end = mDesginObj.transform.localPosition + mStateBar.transform.localPosition;
        }
        else if (type == BubbltType.Option)
        {
            color = mSkillObj.GetComponent<UISprite>().color;
            end = mSkillObj.transform.localPosition + mStateBar.transform.localPosition;
        }
        else if (type == BubbltType.Research)
        {
            color = mResearchObj.GetComponent<UISprite>().color;
            end = mResearchObj.transform.localPosition + mStateBar.transform.localPosition;
        }
        // The bubble starts at the converted player position, raised by 50 units.
        Vector3 start = GameCommon.WorldToScreenPoint(playerPosition) + new Vector3(0, 50, 0);

        GenBubbleMethod(color, type, start, end, cnt);

    }


    private void GenBubbleMethod(Color color, BubbltType type, Vector3 start, Vector3 end, int cnt)
    {
        GameObject bubbleObj = null;
        // The first inactive pooled bubble is reused and activated; a new one is made only when
        // all are busy.
        for (int i = 0; i < mBubbleCache.Count; i++)
        {
            if (!mBubbleCache[i].activeSelf)
            {
                bubbleObj = mBubbleCache[i];
                bubbleObj.SetActive(true);
                break;
            }
        }
        if (bubbleObj == null) //没有缓存
        {
            GameObject bubbleRoot = GameCommon.FindUI("Bubble");
            // The shared "Bubble" parent is created on first use under UI Root with an identity
            // transform, so local positions given to bubbles match UI Root space.
            if (bubbleRoot == null)
            {
                bubbleRoot = new GameObject("Bubble");
                bubbleRoot.transform.parent = mUIRoot.transform;
                bubbleRoot.transform.localPosition = Vector3.zero;
                bubbleRoot.transform.localScale = Vector3.one;
                bubbleRoot.transform.localRotation = Quaternion.identity;
            }
            bubbleObj = GameCommon.LoadAndInstantiatePrefabs(bubbleRoot, "circle");
            mBubbleCache.Add(bubbleObj);
            bubbleObj.transform.parent = bubbleRoot.transform;
        }

        if (bubbleObj != null)
        {
            bubbleObj.transform.localPosition = start;
            bubbleObj.GetComponent<UISprite>().color = color;
            bubbleObj.GetComponent<UISprite>().alpha = 0;
            // A number is drawn only for counts above 1; a single bubble shows no text.
            if (cnt > 1)
            {
                bubbleObj.GetComponentInChildren<UILabel>().text = cnt + string.Empty;
            }
            else
            {
                bubbleObj.GetComponentInChildren<UILabel>().text = string.Empty;
            }

            // These values ride along to OnBubbleEnd through iTween's oncompleteparams. The type
            // is stored as an int because OnBubbleEnd uses it as an array index.
            Hashtable hashTable = new Hashtable();
            hashTable.Add("obj", bubbleObj);
            hashTable.Add("type", (int)(type));
            hashTable.Add("cnt", cnt);

            //随机一个方向，往上飞
            float delay = 0;
            TweenAlpha t = bubbleObj.GetComponent<TweenAlpha>();
            t.ResetToBeginning();
            // A positive count rises about 100 units with up to 10 units of random jitter on each
            // axis over 0.7 s. It then flies to the counter, starting at 0.7 s and taking another
            // 0.7 s, while fading in.
            if (cnt > 0)
            {
                delay = 0;
                float x = UnityEngine.Random.Range(-10f, 10f);
                float y = UnityEngine.Random.Range(-10f, 10f);
                Vector3 topPosition = start + new Vector3(0 + x, 100 + y, 0);
                iTween.MoveTo(bubbleObj, iTween.Hash("position", topPosition, "delay", delay,
                                        "time", .7f, "easeType", iTween.EaseType.spring, "islocal", true
                                        , "onstart", "BubbleStart", "onstarttarget", gameObject));

                //图片往目标方向飞
                iTween.MoveTo(bubbleObj, iTween.Hash("position", end,
                                        "time", .7f, "delay", .7f + delay, "easeType", iTween.EaseType.easeInOutQuart, "islocal", true
                                        , "oncomplete", "OnBubbleEnd", "oncompletetarget", gameObject, "oncompleteparams", hashTable));
                //透明度
                t.delay = delay;
                t.PlayForward();
            }
            else
            {
                // A zero or negative count runs the other way: the bubble appears at the counter
                // at 0.8 alpha, drops 200 units over 1 s and fades out by playing the alpha tween
                // in reverse.
                bubbleObj.transform.localPosition = end;
                bubbleObj.GetComponent<UISprite>().alpha = 0.8f;
                Vector3 downPosition = end + new Vector3(0, -200, 0);
                iTween.MoveTo(bubbleObj, iTween.Hash("position", downPosition, "time", 1f, "easeType", iTween.EaseType.spring, "islocal", true, "oncomplete", "OnBubbleEnd", "oncompletetarget", gameObject, "oncompleteparams", hashTable
                    , "onstart", "BubbleStart", "onstarttarget", gameObject));
                t.delay = 0;
                t.PlayReverse();
            }
        }
    }

    void BubbleStart()
    {
        SoundManager.Instance.PlaySound("bubble");
    }

    /// <summary>
    /// Called by iTween through a message to this object once a bubble's final move ends. It pulses
    /// the matching counter, returns the bubble to the pool and recounts.
    /// </summary>
    void OnBubbleEnd(Hashtable arg)
    {
        GameObject bubbleObj = (GameObject)arg["obj"];
        int type = (int)arg["type"];
        int cnt = (int)arg["cnt"];
        tweenScales[type].ResetToBeginning();
        tweenScales[type].PlayForward();
        bubbleObj.SetActive(false);
        // Only the Research type (3) adds points here, and the count is passed on as it is, so a
        // negative count is passed unchanged.
        if (type == 3)//研究
        {
            GameManger.Instance.AddResearchPoint(type, cnt);
        }
        RefreshBubbleUI();

    }

    /// <summary>
    /// Lets other code pulse counter i (0 to 3) and refresh counts without spawning a bubble.
    /// </summary>
    public void BubbleScaleAnimation(int i)
    {
        tweenScales[i].ResetToBeginning();
        tweenScales[i].PlayForward();
        RefreshBubbleUI();
    }

    public void ShowMsgInfoToast(long gold, string text = null)
    {
        // A zero amount shows no toast.
        if (gold == 0)
        {
            return;
        }

        // Messages within 5 seconds of each other pile up. After a longer pause the list restarts,
        // so old amounts are not shown again.
        if ((Time.realtimeSinceStartup - mLastMsgTime) > 5)
        {
            mToastMsgs.Clear();
        }

        mLastMsgTime = Time.realtimeSinceStartup;

        // The newest message goes to the front, so it lands in slot 0 and older ones shift down.
        // At most the three newest are drawn.
        mToastMsgs.Insert(0, new ToastMsg()
        {
            gold = gold,
            text = text
        });

        for (int i = 0; i < mToastMsgs.Count && i < 3; i++)
        {
            // The first time a slot is used, it is activated and given its own fade-in and
            // fade-out tweens. They are started and then disabled at once, so they exist but do
            // not run until replayed below.
            if (!mToast[i].activeSelf)
            {
                mToast[i].SetActive(true);
                TweenAlpha fadeIn = mToast[i].AddComponent<TweenAlpha>();
                fadeIn.from = 0;
                fadeIn.to = 1;
                fadeIn.duration = 0.8f;
                fadeIn.PlayForward();
                fadeIn.enabled = false;

                TweenAlpha fadeOut = mToast[i].AddComponent<TweenAlpha>();
                fadeOut.from = 1;
                fadeOut.to = 0;
                fadeOut.delay = 4;
                fadeOut.duration = 2;
                fadeOut.PlayForward();
                fadeOut.enabled = false;

                mToastTweenAphas[i * 2] = fadeIn;
                mToastTweenAphas[i * 2 + 1] = fadeOut;
            }

            string goldStr = GameCommon.GetGoldString(mToastMsgs[i].gold, false);

            GameUtility.FindDeepChild<UILabel>(mToast[i], "value").text = goldStr;
            if (!string.IsNullOrEmpty(mToastMsgs[i].text))
            {
                GameUtility.FindDeepChild<UILabel>(mToast[i], "name").text = mToastMsgs[i].text;
            }

            TweenAlpha slotFadeOut = mToastTweenAphas[i * 2 + 1];

            // The slot fades back in only if it has already faded noticeably; the fade-in starts
            // from the current alpha, so there is no jump. A slot still near full opacity just has
            // its fade-out restarted.
            if (slotFadeOut.value < 0.8f)
            {
                TweenAlpha slotFadeIn = mToastTweenAphas[i * 2];
                slotFadeIn.from = slotFadeOut.value;
                slotFadeIn.ResetToBeginning();
                slotFadeIn.PlayForward();
            }

            // Each new message restarts the fade-out: 4 s of delay, then 2 s of fading.
            slotFadeOut.ResetToBeginning();
            slotFadeOut.delay = 4;
            slotFadeOut.PlayForward();
        }
    }

    public bool isExsitBubbleOnScreen()
    {
        for (int i = 0; i < mBubbleCache.Count; i++)
        {
            if (mBubbleCache[i].activeSelf)
            {
                return true;
            }
        }
        return false;
    }

    TweenAlpha mGameToastTweenShow;
    TweenAlpha mGameToastTweenHide;
    GameObject mGameToast;

    public void ShowToast(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        // The single game toast builds its show and hide tweens on first use, the same way as the
        // money-toast slots.
        if (!mGameToast.activeSelf)
        {
            mGameToast.SetActive(true);

            mGameToastTweenShow = mGameToast.AddComponent<TweenAlpha>();
            mGameToastTweenShow.from = 0;
            mGameToastTweenShow.to = 1;
            mGameToastTweenShow.duration = 0.8f;
            mGameToastTweenShow.PlayForward();
            mGameToastTweenShow.enabled = false;

            mGameToastTweenHide = mGameToast.AddComponent<TweenAlpha>();
            mGameToastTweenHide.from = 1;
            mGameToastTweenHide.to = 0;
            mGameToastTweenHide.delay = 4;
            mGameToastTweenHide.duration = 2;
            mGameToastTweenHide.PlayForward();
            mGameToastTweenHide.enabled = false;
        }

        GameCommon.SetUIText(mGameToast, text);

        // If the toast has partly faded, the fade-in starts from that alpha. The changed from
        // value stays set for later calls.
        if (mGameToastTweenHide.value < 0.8f)
        {
            mGameToastTweenShow.from = mGameToastTweenHide.value;
        }

        mGameToastTweenHide.ResetToBeginning();
        mGameToastTweenHide.delay = 4;
        mGameToastTweenHide.PlayForward();
        mGameToastTweenShow.ResetToBeginning();
        mGameToastTweenShow.PlayForward();
    }

    public void RefreshGoldInfo()
    {
        uiGold.text = GameCommon.GetGoldString(PlayerData.Instance.gold, true);
        uiDiamond.text = PlayerData.Instance.diamond + string.Empty;
    }

    public void RefreshInfoUI()
    {
        PlayerData data = PlayerData.Instance;
        uiFans.text = data.fans + string.Empty;
        uiGold.text = GameCommon.GetGoldString(data.gold, true);
        uiTime.text = string.Format(TableManager.GetString("time"), PlayerData.Instance.timeYear, PlayerData.Instance.timeMonth, PlayerData.Instance.timeDay);
        uiDiamond.text = PlayerData.Instance.diamond + string.Empty;
        // A rank of 0 is taken as unranked and shown as "?".
        uiRank.text = PlayerData.Instance.tiantiRank == 0 ? "?" : PlayerData.Instance.tiantiRank + string.Empty;

        // Stamina 0 to 100 is animated onto the slider as 0 to 1.
        DoPhyAnimation(PlayerData.Instance.phy);

        mNameLabel.text = PlayerData.Instance.name;
        // With no team, the find-team button takes the place of the team label.
        if (string.IsNullOrEmpty(PlayerData.Instance.team))
        {
            mFindTeamObj.SetActive(true);
            mTeamLabel.gameObject.SetActive(false);
        }
        else
        {
            mFindTeamObj.SetActive(false);
            mTeamLabel.gameObject.SetActive(true);
            mTeamLabel.text = PlayerData.Instance.team;
        }

        Invoke("closetoast", 3);

    }

    private void closetoast()
    {
    }

    public void RefreshBubbleUI()
    {
        int action = 0;
        // The first ten entries of each setting array are summed into counters 0 to 2. Counter 3
        // (research) is not recomputed here and shows the stored uiBubble[3] as it is.
        for (int i = 0; i < 10; i++)
        {
            action += PlayerData.Instance.skillSetting[i];
        }
        PlayerData.Instance.uiBubble[0] = action;

        int team = 0;
        for (int i = 0; i < 10; i++)
        {
            team += PlayerData.Instance.teamSetting[i];
        }
        PlayerData.Instance.uiBubble[1] = team;

        int skill = 0;
        for (int i = 0; i < 10; i++)
        {
            skill += PlayerData.Instance.BrainSetting[i];
        }
        PlayerData.Instance.uiBubble[2] = skill;

        for (int i = 0; i < 4; i++)
        {
            uiStateInfo[i].text = PlayerData.Instance.uiBubble[i] + string.Empty;
        }

    }

    /// <summary>
    /// Declaration order gives Action=0, Team=1, Option=2, Research=3, which must stay aligned with
    /// tweenScales and uiStateInfo.
    /// </summary>
    public enum BubbltType
    {
        Action,
        Team,
        Option,
        Research
    }

    public void DoSleep()
    {

        // The slider is filled from its current value to 1 over 2 s after a 0.5 s delay.
        // OnValueChange is sent to the slider object on each step, and OnSleepEnd is sent to this
        // object when the fill completes.
        Hashtable args = new Hashtable();
        args.Add("from", mPhySlider.value);
        args.Add("to", 1);
        args.Add("time", 2.0f);
        args.Add("delay", .5f);
        args.Add("onupdate", "OnValueChange");
        args.Add("onupdatetarget", mPhySlider.gameObject);
        args.Add("oncomplete", "OnSleepEnd");
        args.Add("oncompletetarget", gameObject);
        iTween.ValueTo(mPhySlider.gameObject, args);
    }

    public void DoPhyAnimation(int to)
    {
        // For example, to = 75 gives 0.75, reached over 1 s after a 0.2 s delay. There is no
        // completion callback here, unlike DoSleep.
        float value = (0.01f) * to;
        Hashtable args1 = new Hashtable();
        args1.Add("from", mPhySlider.value);
        args1.Add("to", value);
        args1.Add("time", 1f);
        args1.Add("delay", 0.2f);
        args1.Add("onupdate", "OnValueChange");
        args1.Add("onupdatetarget", mPhySlider.gameObject);
        iTween.ValueTo(mPhySlider.gameObject, args1);
    }


    /// <summary>
    /// Called when the sleep fill finishes. It advances one day, then sets full stamina and
    /// refreshes the screen, which animates the slider to 1.
    /// </summary>
    public void OnSleepEnd()
    {
        SoundManager.Instance.StopPlay();
        PlayerData.Instance.timeDay++;

        // Day overflow ends the month. On 31 January the day becomes 32, which is over 31, so the
        // salary is paid and the date becomes 1 February.
        if (PlayerData.Instance.timeDay > sMontday[PlayerData.Instance.timeMonth])
        {
            //每月领取薪资
            GameManger.Instance.AddGold(PlayerData.Instance.pay);
            // The same salary is also added to the inOffer total shown in the profile window.
            PlayerData.Instance.inOffer += PlayerData.Instance.pay;


            PlayerData.Instance.timeDay = 1;
            PlayerData.Instance.timeMonth++;
            // Month 13 wraps to January of the next year, so 31 December rolls over to 1 January.
            if (PlayerData.Instance.timeMonth > 12)
            {
                PlayerData.Instance.timeMonth = 1;
                PlayerData.Instance.timeYear++;
            }
        }

        PlayerData.Instance.phy = 100;

        Instance.RefreshInfoUI();
        PlayerManger.Instance.DoIdle();
    }
}
