/*
 * Runs a timed hero ban-and-pick screen. Each time it is shown, it refills a pool of hero codes
 * and bans ten of them at random into the two ban rows. Bot picks then fill nine seats while the
 * player has a countdown to click one hero in the scrolling table. A click, or the random choice
 * made when time runs out, records the code in seat 0, moves a copy of the icon to the first left
 * seat with iTween and speeds up the remaining bot picks. When that move ends, any open bot seats
 * are filled at once, and two seconds later the ten-seat pick array goes to the mini-game window.
 * mHeroPool, mBotPick and mPick are shared by every step, and each code leaves the pool as soon as
 * it is banned or picked, so no code is used twice.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace TinyFrameWork
{
    public class UISelectHero: UIBaseWindow
    {
        /// <summary>
        /// Row keys of the hero config. Each key becomes a table item named after it, and
        /// OnItemClick parses that name back as the hero code.
        /// </summary>
        List<string> heroes;
        /// <summary>
        /// Ban slots, five per side. Each one has "icon" and "mask" children that are looked up by
        /// name.
        /// </summary>
        GameObject[] mBanLeft = new GameObject[5];
        GameObject[] mBanRight = new GameObject[5];
        /// <summary>
        /// Pick seats. Left seats map to mPick indices 0–4, where index 0 is the player, and right
        /// seats map to indices 5–9.
        /// </summary>
        GameObject[] mHeroPickLeft = new GameObject[5];
        GameObject[] mHeroPickRight = new GameObject[5];
        /// <summary>
        /// Codes banned this round. OnItemClick checks this set first, so a banned hero gets its
        /// own toast.
        /// </summary>
        HashSet<int> mBansSet = new HashSet<int>();
        GameObject mTickObj;
        /// <summary>
        /// Seconds left on the countdown. ShowWindow sets it to 30 and TickTime decrements it.
        /// </summary>
        int mTime;
        /// <summary>
        /// Codes still free to ban or pick, rebuilt as 1..heroes.Count in ShowWindow. Every ban and
        /// every pick removes its code.
        /// </summary>
        List<int> mHeroPool ;
        /// <summary>
        /// Hero code per seat, or -1 while the seat is empty. Only a value above zero counts as
        /// picked, which works because pool codes start at 1.
        /// </summary>
        int[] mPick = new int[10];
        /// <summary>
        /// Seat indices 1 to 9 still waiting for a bot pick. Seat 0 is never in this list, so bots
        /// cannot take the player's seat.
        /// </summary>
        List<int> mBotPick;
        UILabel[] mVSNum = new UILabel[2];
        /// <summary>
        /// Copy of the icon that iTween moves from the clicked item to the player's seat.
        /// </summary>
        GameObject mDragItem;
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_UISelectHero;
            base.InitWindowOnAwake ();

            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.Normal;


           // One clickable item is cloned from the "item" template for each hero key, and the key
           // sets both its name and its sprite.
           heroes = TableManager.Instance.mHeroConfig.GetRowKeys();
            GameObject table = GameUtility.FindDeepChild(gameObject, "content/scrollview/Table").gameObject;
            GameObject theHero = GameCommon.FindObject(table, "item");
            
            for(int i = 0 ;i < heroes.Count;i ++)
            {
                GameObject node = GameCommon.Instantiate(table,theHero);
                node.SetActive(true);
                node.name = heroes[i];
                UISprite sprite = GameUtility.FindDeepChild<UISprite>(node, "icon");
                sprite.spriteName = node.name;

                UIEventListener.Get(node).onClick = OnItemClick;
            }
            // Reposition runs once, after every clone exists, so the table lays all of them out
            // together.
            table.GetComponent<UITable>().Reposition();

            mTickObj = GameUtility.FindDeepChild(gameObject, "tick").gameObject;
            mDragItem = GameUtility.FindDeepChild(gameObject, "drag/dragitem").gameObject;

            // The four seat rows use the same child names, hero0 to hero4, under different
            // parents, so one loop fills all four arrays at the same index.
            for(int i = 0;i < 5;i ++)
            {
                mBanLeft[i] = GameUtility.FindDeepChild(gameObject,"heropanel/ban0/hero" +  i).gameObject;
                mBanRight[i] = GameUtility.FindDeepChild(gameObject,"heropanel/ban1/hero" +  i).gameObject;
                mHeroPickLeft[i] = GameUtility.FindDeepChild(gameObject,"heropanel/myhero/hero" +  i).gameObject;
                mHeroPickRight[i] = GameUtility.FindDeepChild(gameObject,"heropanel/otherhero/hero" +  i).gameObject;

            }

            GameObject closeBtn = GameUtility.FindDeepChild(gameObject,"dialog/closebtn").gameObject;
            UIEventListener.Get(closeBtn).onClick = CloseBtn;

            mVSNum[0] = GameUtility.FindDeepChild<UILabel>(gameObject,"heropanel/vs/p1");
            mVSNum[1] = GameUtility.FindDeepChild<UILabel>(gameObject,"heropanel/vs/p2");
        }

        /// <summary>
        /// Fills all ten ban slots, left row first, each with a random code removed from the pool.
        /// The ten bans are therefore distinct and cannot be drawn by any later pick.
        /// </summary>
        void BanHeroLogic()
        {
            foreach(GameObject go in mBanLeft)
            {
               GameObject heroObj =  go.transform.Find("icon").gameObject;
                UISprite sprite = heroObj.GetComponent<UISprite>();
                
                int ind = UnityEngine.Random.Range(0, mHeroPool.Count);
                int code = mHeroPool[ind];
                mHeroPool.RemoveAt(ind);
                sprite.spriteName = code + "";
                heroObj.SetActive(true);
                go.transform.Find("mask").gameObject.SetActive(true);
                mBansSet.Add(code);
            }
            foreach(GameObject go in mBanRight)
            {
                GameObject heroObj =  go.transform.Find("icon").gameObject;
                UISprite sprite = heroObj.GetComponent<UISprite>();
                int ind = UnityEngine.Random.Range(0, mHeroPool.Count);
                int code = mHeroPool[ind];
                mHeroPool.RemoveAt(ind);
                sprite.spriteName = code + "";
                heroObj.SetActive(true);
                go.transform.Find("mask").gameObject.SetActive(true);
                mBansSet.Add(code);
            }
        }

        /// <summary>
        /// Sorts a click into three cases. A banned code gives the hero_ban toast, a code still in
        /// the pool becomes the player's pick, and any other code (already taken by a bot or by the
        /// player) gives the hero_pick toast.
        /// </summary>
        void OnItemClick(GameObject go)
        {
            Debug.Log("click go " + go.name);
            int code = int.Parse(go.name);
            if(mBansSet.Contains(code))
            {
                UIMainMenu.Instance.ShowToast(TableManager.GetString("hero_ban"));
            }else if(mHeroPool.Contains(code))
            {
                // The player picks once: another free hero clicked before the window closes
                // changes nothing.
                if(mPick[0] > 0)
                {
                    return;
                }
                mPick[0] = code;
                // The start point and the end point are each the sum of three local positions (the
                // item, its parent and its grandparent) and feed the islocal move. Any scale or
                // rotation on those ancestors is not applied.
                mDragItem.transform.localPosition = go.transform.localPosition + go.transform.parent.localPosition+ go.transform.parent.parent.localPosition;
                mDragItem.SetActive(true);
                mDragItem.GetComponent<UISprite>().spriteName = code + "";

                Vector3 toPos =  mHeroPickLeft[0].transform.localPosition + mHeroPickLeft[0].transform.parent.localPosition + mHeroPickLeft[0].transform.parent.parent.localPosition;

                // A one-second move. iTween calls OnDragStart and OnDragEnd on this window's
                // gameObject by name, so those method names must not change.
                iTween.MoveTo(mDragItem,iTween.Hash("position",toPos,"time",1.0f,"easeType",iTween.EaseType.easeInOutQuart,"islocal", true, "onstart", "OnDragStart", "onstarttarget", gameObject, "oncomplete", "OnDragEnd", "oncompletetarget", gameObject));

                // The seat's sprite is set now, but its icon stays hidden until OnDragEnd
                // activates it after the move.
                mHeroPickLeft[0].transform.FindChild("icon").GetComponent<UISprite>().spriteName = code + "";
              
                int ind = mHeroPool.FindIndex(delegate(int param) {
                   return param == code;
                });
                // FindIndex finds the code here because the pool was just checked to contain it.
                mHeroPool.RemoveAt(ind);

                // If bot seats remain, PickBotHero restarts at once with a 0.15 s interval instead
                // of 0.8 s. Calling CancelInvoke first keeps two repeats from running together.
                if(mBotPick.Count > 0)
                {
                    CancelInvoke("PickBotHero");
                    InvokeRepeating("PickBotHero",0f,0.15f);
                }

            }else
            {
                UIMainMenu.Instance.ShowToast(TableManager.GetString("hero_pick"));
            }
        }

        /// <summary>
        /// Runs when the countdown reaches zero. If the player has not picked, it takes a random
        /// free code, finds the table item named with that code and sends it through OnItemClick,
        /// so a timeout gets the same move and bot speed-up as a click.
        /// </summary>
        void CheckIfPickHero()
        {
          
            if(mPick[0] <= 0)
            {
                int choseHero = mHeroPool[UnityEngine.Random.Range(0, mHeroPool.Count)];

                GameObject go = GameUtility.FindDeepChild(gameObject, "content/scrollview/Table/" + choseHero).gameObject;
               
                OnItemClick(go);

            }
        }
        //确保机器选择完成
        void FinishBotPick()
        {
            // Stopping the repeat first and then calling PickBotHero directly until mBotPick is
            // empty leaves every seat of mPick filled before CloseWindow hands it on.
            CancelInvoke("PickBotHero");
            while(mBotPick.Count > 0)
            {
                PickBotHero();
            }
        }
        
        /// <summary>
        /// Runs as the move starts. It hides the countdown and stops TickTime once a pick is on its
        /// way.
        /// </summary>
        void OnDragStart()
        {
            mDragItem.SetActive(true);
            mTickObj.SetActive(false);
            CancelInvoke("TickTime");
        }

        /// <summary>
        /// Runs as the move ends. It reveals the seat icon set in OnItemClick, writes the hero's
        /// name, fills any open bot seats, then waits two seconds before CloseWindow.
        /// </summary>
        void OnDragEnd()
        {
            mDragItem.SetActive(false);
            mHeroPickLeft[0].transform.FindChild("icon").gameObject.SetActive(true);
            GameCommon.SetUIText( mHeroPickLeft[0].transform.Find("name").gameObject,TableManager.GetHeroName(mPick[0]));

            FinishBotPick();
            //关闭窗口
            Invoke("CloseWindow",2f);

        }

        void CloseWindow()
        {
            UIManager.GetInstance().HideWindow(windowID);
            ShowWindowData data = new ShowWindowData();

            // The mPick array itself is stored, holding seat 0 for the player and seats 1–9 for
            // the bots. ShowWindow later refills this same array in place.
            data.data.Add("list", mPick);
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIMiniGame,data);

        }

        /// <summary>
        /// Acts only before the player has picked; after a pick, the window closes itself through
        /// CloseWindow. CancelInvoke with no name stops every pending invoke on this component,
        /// including TickTime and PickBotHero.
        /// </summary>
        void CloseBtn(GameObject go)
        {
            if(mPick[0] <= 0)
            {
                CancelInvoke();
                UIManager.GetInstance().ShowMessageBox(TableManager.GetString("message"),TableManager.GetString("quitgame"));
                UIManager.GetInstance().HideWindow(windowID);
                if(GameManger.sIsZhibo)
                {
                    GameManger.sIsZhibo = false;
                }
            }
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            // A tiantiRank of 0 leaves both numbers blank.
            if(PlayerData.Instance.tiantiRank == 0)
            {
                mVSNum[0].text = mVSNum[1].text = "";

            }else
            {
                // Each number is tiantiRank plus a random offset from -300 to 299, clamped between
                // a low bound of 780–879 and a high bound of 9000–9199. For example, rank 1000
                // with offset 150 shows 1150, while rank 500 with offset -200 gives 300, which is
                // raised to the low bound.
                int v1 = Mathf.Clamp(UnityEngine.Random.Range(0, 600) - 300 + PlayerData.Instance.tiantiRank,780 + UnityEngine.Random.Range(0,100),9000 + UnityEngine.Random.Range(0,200));
                int v2 = Mathf.Clamp(UnityEngine.Random.Range(0, 600) - 300 + PlayerData.Instance.tiantiRank,780 + UnityEngine.Random.Range(0,100),9000 + UnityEngine.Random.Range(0,200));

                mVSNum[0].text = "" + v1;
                mVSNum[1].text = "" + v2;

            }

            // Pool codes run from 1 to heroes.Count; for example, 30 keys give codes 1..30. This
            // keeps every code above zero for the mPick checks.
            mHeroPool = new List<int>(heroes.Count);
            for(int i = 0;i< heroes.Count;i ++)
            {
                mHeroPool.Add(i+1);
            }
            mBotPick = new List<int>(9);
            for(int i = 0;i < 9;i ++)
            {
                mBotPick.Add(i+1);
            }

            mBansSet.Clear();
            // Setting every seat to -1 makes mPick[0] <= 0 mean that the player has not picked.
            // The loops below also hide every icon and mask and clear the names left from the
            // previous round.
            for(int i = 0 ;i < mPick.Length;i ++)
            {
                mPick[i] = -1;
            }


            //reset

            foreach(GameObject go in mBanLeft)
            {
                go.transform.Find("icon").gameObject.SetActive(false);
                 go.transform.Find("mask").gameObject.SetActive(false);
            }
              foreach(GameObject go in mBanRight)
            {
                go.transform.Find("icon").gameObject.SetActive(false);
                 go.transform.Find("mask").gameObject.SetActive(false);
            }

            foreach(GameObject go in mHeroPickLeft)
            {
                go.transform.Find("icon").gameObject.SetActive(false);
                go.transform.Find("mask").gameObject.SetActive(false);
                 GameCommon.SetUIText( go.transform.Find("name").gameObject,"");
            }

            foreach(GameObject go in mHeroPickRight)
            {
                go.transform.Find("icon").gameObject.SetActive(false);
                  go.transform.Find("mask").gameObject.SetActive(false);
              GameCommon.SetUIText( go.transform.Find("name").gameObject,"");
            }

            // The label starts at 30. TickTime first runs 1.5 s later and then every second, so
            // the label reaches 0 about 30.5 s after the window is shown.
            mTime = 30;
            GameCommon.SetUIText(mTickObj,mTime + "");
            mTickObj.SetActive(true);
            InvokeRepeating("TickTime",1.5f,1f);

            DoBanPickHeroLogic();
           
        }

        /// <summary>
        /// Bans run at once, so the ten banned codes are already out of the pool before the first
        /// bot pick 1.5 s later. Bots then pick every 0.8 s until OnItemClick speeds them up.
        /// </summary>
        void DoBanPickHeroLogic()
        {
            BanHeroLogic();

            InvokeRepeating("PickBotHero",1.5f,0.8f);
           
        }

        //与ban英雄相同的逻辑
        void PickBotHero()
        {
            // Does nothing once all nine bot seats are filled.
            if(mBotPick.Count == 0)
            {
                return;
            }
            // A random remaining seat is taken and removed from the list. If it was the last one,
            // the repeat is cancelled here.
            int ind1 = UnityEngine.Random.Range(0, mBotPick.Count);
            int pickPos = mBotPick[ind1];
            mBotPick.RemoveAt(ind1);
            if(mBotPick.Count <= 0)
            {
                CancelInvoke("PickBotHero");
            }
            int ind2 = UnityEngine.Random.Range(0, mHeroPool.Count);
            int code = mHeroPool[ind2];
            mHeroPool.RemoveAt(ind2);
            mPick[pickPos] = code;

            

            GameObject heroObj;
           
            GameObject posobj;
            // Seats 1–4 map to mHeroPickLeft[1..4] and seats 5–9 to mHeroPickRight[0..4]; for
            // example, pickPos 7 uses mHeroPickRight[2].
            if(pickPos > 4)
            {
                 posobj = mHeroPickRight[pickPos - 5];
            }else
            {
                posobj = mHeroPickLeft[pickPos];
            }
            heroObj = posobj.transform.Find("icon").gameObject;

            UISprite sprite = heroObj.GetComponent<UISprite>();
                
            sprite.spriteName = code + "";

            heroObj.SetActive(true);
            GameCommon.SetUIText( posobj.transform.Find("name").gameObject,TableManager.GetHeroName(code));

        }

        /// <summary>
        /// Counts down once per repeat and replays the label's scale tween from the start each
        /// time. At zero it auto-picks if needed, then hides the label and stops itself.
        /// </summary>
        void TickTime()
        {
			mTime--;
            GameCommon.SetUIText(mTickObj,mTime + ""); 
            TweenScale scale = mTickObj.GetComponent<TweenScale>();
            scale.ResetToBeginning();
            scale.PlayForward();

            if(mTime <= 0)
            {
                CheckIfPickHero();
                mTickObj.SetActive(false);
                CancelInvoke("TickTime");
            }
        }
        

    }
}
