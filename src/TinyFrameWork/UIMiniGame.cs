namespace TinyFrameWork
{
	/// <summary>
	/// Fake match screen. The outcome is fixed when the match starts, and kills, clock and score
	/// are generated to fit it. Index 0 is the player's team and index 1 the other team.
	/// </summary>
	public class UIMiniGame : UIBaseWindow
	{
		public static UIMiniGame Instance;

		private int[] mScore = new int[2];

		private int mMinute;

		private int mSecond;

		private UILabel[] mScoreLabel = new UILabel[2];

		/// <summary>
		/// Ten slots: 0 to 4 are the player's team (Table0) and 5 to 9 the other team (Table1).
		/// </summary>
		private UISprite[] mHeroIcon = new UISprite[10];

		private UILabel[] mHeroKDALabel = new UILabel[10];

		private UILabel[] mTimeLabel = new UILabel[2];

		private int[] mHeroCode = new int[10];

		/// <summary>
		/// Per hero: [0] kills, [1] deaths, [2] assists.
		/// </summary>
		private int[][] mHeroKDA = new int[10][];

		/// <summary>
		/// Kills per update before minute 10. Repeated values weight the random pick, so 0 comes up
		/// 3 times in 13.
		/// </summary>
		private int[] mKillSet0 = new int[]
		{
			0,
			0,
			0,
			1,
			1,
			1,
			1,
			1,
			1,
			2,
			2,
			2,
			3
		};

		/// <summary>
		/// Kills per update from minute 10 on, weighted toward larger bursts.
		/// </summary>
		private int[] mKillSet1 = new int[]
		{
			0,
			0,
			1,
			1,
			1,
			2,
			2,
			2,
			3,
			3,
			4,
			5
		};

		private int[] mResult;

		private int mTurn;

		private UnityEngine.GameObject[] mToast = new UnityEngine.GameObject[3];

		private System.Collections.Generic.List<string> mToastMsgs = new System.Collections.Generic.List<string>();

		private TweenAlpha[] mToastTweenAphas = new TweenAlpha[6];

		/// <summary>
		/// Maps a weighted seed (0 to 4) to a hero slot. Shuffling these each match changes which
		/// heroes get the most kills and deaths.
		/// </summary>
		private int[] mShuffleKillLeft = new int[]
		{
			0,
			1,
			2,
			3,
			4
		};

		private int[] mShuffleKillRight = new int[]
		{
			0,
			1,
			2,
			3,
			4
		};

		private int[] mShuffleDeadLeft = new int[]
		{
			0,
			1,
			2,
			3,
			4
		};

		private int[] mShuffleDeadRight = new int[]
		{
			0,
			1,
			2,
			3,
			4
		};

		/// <summary>
		/// Seed 0 is the most likely, so whichever slot the shuffle puts first gets the most kills.
		/// </summary>
		private int[] mKillSeed = new int[]
		{
			0,
			0,
			0,
			0,
			1,
			1,
			1,
			2,
			2,
			3,
			4
		};

		private int[] mDeadSeed = new int[]
		{
			0,
			0,
			0,
			0,
			1,
			1,
			2,
			2,
			3,
			3,
			4
		};

		private int[] mAssitSeed = new int[]
		{
			0,
			0,
			0,
			1,
			1,
			2,
			2,
			3,
			3,
			4
		};

		private TweenAlpha mWinTweenAlpha;

		private UnityEngine.GameObject mResultWindow;

		private TweenAlpha mResultWindTweenAlpha;

		/// <summary>
		/// Seconds left before the result panel hides itself.
		/// </summary>
		private int mTikeHideWindowCnt;

		private float mLastMsgTime;

		private bool mFistGame;

		private UnityEngine.GameObject hideResultWindowBtn;

		public UIMiniGame()
		{
		}

		public override void InitWindowOnAwake()
		{
			this.windowID = WindowID.WindowID_UIMiniGame;
			base.InitWindowOnAwake();
			this.windowData.windowType = UIWindowType.Normal;
			this.windowData.showMode = UIWindowShowMode.InDie;
			this.windowData.colliderMode = UIWindowColliderMode.None;
			this.mTimeLabel[0] = GameUtility.FindDeepChild<UILabel>(base.gameObject, "content/timeM");
			this.mTimeLabel[1] = GameUtility.FindDeepChild<UILabel>(base.gameObject, "content/timeS");
			this.mScoreLabel[0] = GameUtility.FindDeepChild<UILabel>(base.gameObject, "content/p1");
			this.mScoreLabel[1] = GameUtility.FindDeepChild<UILabel>(base.gameObject, "content/p2");
			for (int i = 0; i < 10; i++)
			{
				string text;
				if (i < 5)
				{
					text = "content/Table0/item" + i;
				}
				else
				{
					text = "content/Table1/item" + (i - 5);
				}
				this.mHeroKDALabel[i] = GameUtility.FindDeepChild<UILabel>(base.gameObject, text + "/kda");
				this.mHeroIcon[i] = GameUtility.FindDeepChild<UISprite>(base.gameObject, text + "/icon");
			}
			for (int j = 0; j < 10; j++)
			{
				this.mHeroKDA[j] = new int[3];
			}
			for (int k = 0; k < this.mToast.Length; k++)
			{
				this.mToast[k] = GameUtility.FindDeepChild(base.gameObject, "content/Table/msg" + k).gameObject;
			}
			// Fades the whole window in over 0.8 s. It is created disabled here and restarted in
			// ShowWindow.
			this.mWinTweenAlpha = base.gameObject.AddComponent<TweenAlpha>();
			this.mWinTweenAlpha.from = 0f;
			this.mWinTweenAlpha.to = 1f;
			this.mWinTweenAlpha.duration = 0.8f;
			this.mWinTweenAlpha.PlayForward();
			this.mWinTweenAlpha.enabled = false;
			this.mResultWindow = GameUtility.FindDeepChild(base.gameObject, "content/result").gameObject;
			this.hideResultWindowBtn = GameUtility.FindDeepChild(base.gameObject, "content/result/OKBtn").gameObject;
			UIEventListener.Get(this.hideResultWindowBtn).onClick = new UIEventListener.VoidDelegate(this.HideResultWindow);
			UIMiniGame.Instance = this;
		}

		public override void ShowWindow()
		{
			base.ShowWindow();
			if (base.showData != null && base.showData.data != null)
			{
				System.Collections.Hashtable data = base.showData.data;
				if (data.ContainsKey("list"))
				{
					this.mHeroCode = (int[])data["list"];
				}
			}
			// With no hero list the window stays open but no match runs.
			if (this.mHeroCode == null)
			{
				UnityEngine.Debug.Log("minigame data null");
				return;
			}
			this.mResultWindow.SetActive(false);
			this.mTurn = 0;
			this.mScore[0] = (this.mScore[1] = 0);
			this.mMinute = 0;
			this.mSecond = 0;
			this.mScoreLabel[0].text = "0";
			this.mScoreLabel[1].text = "0";
			this.mScoreLabel[0].gameObject.transform.Find("win").gameObject.SetActive(false);
			this.mScoreLabel[1].gameObject.transform.Find("win").gameObject.SetActive(false);
			for (int i = 0; i < 10; i++)
			{
				// Hero icon sprites are named by hero code.
				this.mHeroIcon[i].spriteName = this.mHeroCode[i] + string.Empty;
				for (int j = 0; j < 3; j++)
				{
					this.mHeroKDA[i][j] = 0;
				}
				this.mHeroKDALabel[i].text = UIMiniGame.FormatKdaString(this.mHeroKDA[i]);
			}
			GameCommon.Shuffle(this.mShuffleKillLeft);
			GameCommon.Shuffle(this.mShuffleKillRight);
			GameCommon.Shuffle(this.mShuffleDeadLeft);
			GameCommon.Shuffle(this.mShuffleDeadRight);
			// Decides the outcome before any score is shown. mResult[0] == 1 means the player
			// wins. Each point of luck adds 0.01 to the win rate.
			this.mResult = GameManger.GetSimGameResult(GameManger.GetBaseWinRate(PlayerData.Instance.tiantiRank) + 0.01f * PlayerData.Instance.luck);
			// Clears timers left from an earlier match before new ones start.
			base.CancelInvoke();
			// Calls TickTime about 90 times a second (1/90 s), so one displayed minute takes about
			// 0.67 real seconds.
			base.InvokeRepeating("TickTime", 0f, 0.011111111f);
			// The match ends after 20 to 39 real seconds; Random.Range with ints excludes the
			// upper bound.
			base.Invoke("EndGame", (float)(20 + UnityEngine.Random.Range(0, 20)));
			base.Invoke("UpdateKDA", 1f + (float)UnityEngine.Random.Range(0, 9) * 0.2f);
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"game result ",
				this.mResult[0],
				" ",
				this.mResult[1]
			}));
			if (GameManger.sIsZhibo)
			{
				PlayerManger.Instance.DoZhibo();
			}
			else
			{
				PlayerManger.Instance.DoPlayGame();
			}
			this.mWinTweenAlpha.ResetToBeginning();
			this.mWinTweenAlpha.PlayForward();
			GameManger.Instance.UsePHY(Const.PlayGamePHY);
			GameManger.Instance.StartRandomCreatBubble(UnityEngine.Random.Range(2, 5) * GameManger.Instance.GetBubbleRate());
		}

		private void EndGame()
		{
			base.CancelInvoke();
			// Final push of 2 to 5 kills for the side that wins, so the winner gets the last
			// points.
			int num = UnityEngine.Random.Range(2, 6);
			if (this.mResult[0] == 1)
			{
				this.AddScore(num, 0);
			}
			else
			{
				this.AddScore(0, num);
			}
			this.mScoreLabel[(this.mResult[0] != 1) ? 1 : 0].gameObject.transform.Find("win").gameObject.SetActive(true);
			PlayerManger.Instance.DoStopGame();
			if (GameManger.sIsZhibo)
			{
				// Live stream: fans gained = random(0, rank − limit + 10) / 10, floored at 0. For
				// example, 40 over the limit gives up to 4 fans.
				int num2 = UnityEngine.Mathf.Max(0, UnityEngine.Random.Range(0, (int)(PlayerData.Instance.tiantiRank - Const.ZhiboScoreLimit + 10)) / 10);
				this.ShowGameResultWindow(0, 0, num2);
				PlayerManger.Instance.StopZhibo();
				GameManger.Instance.AddFans(num2);
				GameManger.sIsZhibo = false;
				// Stream gold is between 0 and 7% of the fan count: fans × 0.1 × a random 0.1 to
				// 0.7.
				int num3 = (int)UnityEngine.Random.Range(0f, (float)PlayerData.Instance.fans * 0.1f * UnityEngine.Random.Range(0.1f, 0.7f));
				GameManger.Instance.AddGold(num3);
				PlayerData.Instance.inLive += num3;
			}
			else if (PlayerData.Instance.tiantiRank == 0)
			{
				int num4 = UnityEngine.Random.Range(2800, 3200);
				if (this.mResult[0] == 0)
				{
					num4 = UnityEngine.Random.Range(2400, 2800);
				}
				PlayerData.Instance.tiantiRank = num4;
				this.ShowGameResultWindow(0, 0, 0);
				this.mFistGame = true;
			}
			else
			{
				// A normal ranked match moves the rank by ±23 to 25. A win gets 26 when the
				// shuffle gave slot 0 the top kill seed.
				int num5 = UnityEngine.Random.Range(23, 26);
				if (this.mResult[0] == 0)
				{
					num5 = -num5;
				}
				else if (this.mShuffleKillLeft[0] == 0)
				{
					num5 = 26;
				}
				this.ShowGameResultWindow(PlayerData.Instance.tiantiRank, num5, 0);
				GameManger.Instance.AddTiantiScore(num5);
			}
		}

		private void ShowGameResultWindow(int score, int diff, int fans)
		{
			SoundManager.Instance.PlaySound("win");
			this.mResultWindow.SetActive(true);
			UISprite component = GameUtility.FindDeepChild<UISprite>(base.gameObject, "content/result");
			UISprite component2 = GameUtility.FindDeepChild<UISprite>(base.gameObject, "content/result/item/icon");
			UILabel component3 = GameUtility.FindDeepChild<UILabel>(base.gameObject, "content/result/item/kda");
			UILabel component4 = GameUtility.FindDeepChild<UILabel>(base.gameObject, "content/result/tianti/Label");
			UILabel component5 = GameUtility.FindDeepChild<UILabel>(base.gameObject, "content/result/fanstitle/Label");
			component.spriteName = ((this.mResult[0] != 1) ? "fail" : "wins");
			component2.spriteName = this.mHeroCode[0] + string.Empty;
			component3.text = UIMiniGame.FormatKdaString(this.mHeroKDA[0]);
			// Shows e.g. "3024(+25)". A loss shows "3024(-25)" because the minus comes from the
			// number itself.
			string text = score + "(" + ((diff <= 0) ? string.Empty : "+") + diff + ")";
			// A score of 0 means a first match or a live stream, so plain win/fail text is shown
			// instead of a rank.
			if (score == 0)
			{
				text = ((this.mResult[0] != 1) ? TableManager.GetString("fail") : TableManager.GetString("win"));
			}
			if (this.mResult[0] == 1)
			{
				component4.text = "[2aa516]" + text + "[-]";
			}
			else
			{
				component4.text = "[ff0e0e]" + text + "[-]";
			}
			component5.text = ((fans < 0) ? (string.Empty + fans) : ("+" + fans));
			// The panel is placed at x −310, then moved to x −642 with a spring ease after 0.2 s.
			UnityEngine.Vector3 position = new UnityEngine.Vector3(-642f, 11f, 0f);
			UnityEngine.Vector3 vector = new UnityEngine.Vector3(-310f, 11f, 0f);
			this.mResultWindow.transform.localPosition = vector;
			System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
			hashtable.Add("position", position);
			hashtable.Add("time", 0.5f);
			hashtable.Add("easeType", iTween.EaseType.spring);
			hashtable.Add("islocal", true);
			hashtable.Add("delay", 0.2f);
			iTween.MoveTo(this.mResultWindow, hashtable);
			if (this.mResultWindTweenAlpha == null)
			{
				this.mResultWindTweenAlpha = this.mResultWindow.AddComponent<TweenAlpha>();
				this.mResultWindTweenAlpha.from = 0f;
				this.mResultWindTweenAlpha.to = 1f;
				this.mResultWindTweenAlpha.duration = 0.5f;
			}
			this.mResultWindTweenAlpha.ResetToBeginning();
			this.mResultWindTweenAlpha.PlayForward();
			// Starts a 10-second countdown on the OK button; the panel closes when it reaches 0.
			base.Invoke("TikeHideWindow", 0f);
			this.mTikeHideWindowCnt = 10;
		}

		private void TikeHideWindow()
		{
			if (this.mTikeHideWindowCnt <= 0)
			{
				base.CancelInvoke("TikeHideWindow");
				this.HideResultWindow(null);
				return;
			}
			this.mTikeHideWindowCnt--;
			GameCommon.SetUIText(this.hideResultWindowBtn, "OK(" + this.mTikeHideWindowCnt + ")");
			base.Invoke("TikeHideWindow", 1f);
		}

		private void HideResultWindow(UnityEngine.GameObject go)
		{
			// Both the countdown and the OK button call this, so the active check stops the second
			// call from running the follow-up twice.
			if (!this.mResultWindow.active)
			{
				return;
			}
			this.mResultWindow.SetActive(false);
			this.mWinTweenAlpha.delay = 0.5f;
			this.mWinTweenAlpha.PlayReverse();
			if (this.mFistGame)
			{
				this.mFistGame = false;
				string text = string.Format(TableManager.GetString("tiantifirst"), PlayerData.Instance.tiantiRank);
				UIManager.GetInstance().ShowMessageBox(TableManager.GetString("message"), text, TableManager.GetString("ok"), delegate(UnityEngine.GameObject a)
				{
					UIManager.GetInstance().CloseMessageBox(null);
					UIMainMenu.Instance.RefreshInfoUI();
					GameManger.RateApp();
				});
			}
			else
			{
				GameManger.RateApp();
			}
		}

		public void UpdateKDA()
		{
			// Schedules the next update first, so an early return below still keeps updates going
			// every 0.8 to 2.4 s.
			base.Invoke("UpdateKDA", 0.8f + (float)UnityEngine.Random.Range(0, 9) * 0.2f);
			int num = 0;
			int num2 = 0;
			if (this.mMinute < 10)
			{
				num = this.mKillSet0[UnityEngine.Random.Range(0, this.mKillSet0.Length)];
				num2 = this.mKillSet0[UnityEngine.Random.Range(0, this.mKillSet0.Length)];
			}
			else
			{
				num = this.mKillSet1[UnityEngine.Random.Range(0, this.mKillSet1.Length)];
				num2 = this.mKillSet1[UnityEngine.Random.Range(0, this.mKillSet1.Length)];
			}
			if (num == 0 && num2 == 0)
			{
				return;
			}
			// After minute 20, half the time the bigger burst goes to the first number, which
			// helps the winning side late.
			if (this.mMinute > 20 && UnityEngine.Random.Range(0, 2) == 0 && num < num2)
			{
				int num3 = num;
				num = num2;
				num2 = num3;
			}
			// The first number goes to the side that wins the match.
			if (this.mResult[0] == 1)
			{
				this.AddScore(num, num2);
			}
			else
			{
				this.AddScore(num2, num);
			}
		}

		private void AddScore(int x, int y)
		{
			// Before the first scoring update, a double kill is cut to one side, so the first
			// score never changes both teams at once.
			if (this.mTurn == 0 && x != 0 && y != 0)
			{
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					x = 0;
				}
				else
				{
					y = 0;
				}
			}
			this.mTurn++;
			this.mScore[0] += x;
			this.mScore[1] += y;
			this.mScoreLabel[0].text = this.mScore[0] + string.Empty;
			this.mScoreLabel[1].text = this.mScore[1] + string.Empty;
			this.AddTeamHeroKDA(x);
			this.AddAmyHeroKDA(y);
		}

		/// <summary>
		/// Each kill by the player's team gives one kill, some assists, and one death to a player
		/// on the other team.
		/// </summary>
		private void AddTeamHeroKDA(int n)
		{
			for (int i = 0; i < n; i++)
			{
				int num = this.mKillSeed[UnityEngine.Random.Range(0, this.mKillSeed.Length)];
				num = this.mShuffleKillLeft[num];
				this.mHeroKDA[num][0]++;
				if (this.mMinute < 9)
				{
					int num2 = this.mKillSeed[UnityEngine.Random.Range(0, this.mKillSeed.Length)];
					// Before minute 9 there is at most one assist, drawn by seed without a
					// shuffle; any draw matching the killer's slot gives no assist.
					if (num2 != num)
					{
						this.mHeroKDA[num2][2]++;
					}
				}
				else
				{
					int num3 = this.mAssitSeed[UnityEngine.Random.Range(0, this.mAssitSeed.Length)];
					// From minute 9 on, the number of assists comes from mAssitSeed and the
					// assisting players are drawn from slots 0 to 4.
					System.Collections.Generic.List<int> list = GameCommon.RandomList(num3, 0, 5);
					for (int j = 0; j < list.Count; j++)
					{
						if (list[j] != num)
						{
							this.mHeroKDA[list[j]][2]++;
						}
					}
				}
				int num4 = this.mDeadSeed[UnityEngine.Random.Range(0, this.mDeadSeed.Length)];
				num4 = this.mShuffleDeadRight[num4];
				this.mHeroKDA[num4 + 5][1]++;
			}
			this.SyncKDAToUI();
		}

		/// <summary>
		/// Mirror of AddTeamHeroKDA for the other team: slots are offset by 5 and the player's team
		/// takes the deaths.
		/// </summary>
		private void AddAmyHeroKDA(int n)
		{
			for (int i = 0; i < n; i++)
			{
				int num = this.mKillSeed[UnityEngine.Random.Range(0, this.mKillSeed.Length)];
				num = this.mShuffleKillRight[num];
				this.mHeroKDA[num + 5][0]++;
				if (this.mMinute < 9)
				{
					int num2 = this.mKillSeed[UnityEngine.Random.Range(0, this.mKillSeed.Length)];
					if (num2 != num)
					{
						this.mHeroKDA[num2 + 5][2]++;
					}
				}
				else
				{
					int num3 = this.mAssitSeed[UnityEngine.Random.Range(0, this.mAssitSeed.Length)];
					System.Collections.Generic.List<int> list = GameCommon.RandomList(num3, 0, 5);
					for (int j = 0; j < list.Count; j++)
					{
						if (list[j] != num)
						{
							this.mHeroKDA[list[j] + 5][2]++;
						}
					}
				}
				int num4 = this.mDeadSeed[UnityEngine.Random.Range(0, this.mDeadSeed.Length)];
				num4 = this.mShuffleDeadLeft[num4];
				this.mHeroKDA[num4][1]++;
			}
			this.SyncKDAToUI();
		}

		private void SyncKDAToUI()
		{
			for (int i = 0; i < 10; i++)
			{
				this.mHeroKDALabel[i].text = UIMiniGame.FormatKdaString(this.mHeroKDA[i]);
			}
		}

		public static string FormatKdaString(int[] kda)
		{
			// Pads values below 10 with a space so the columns line up, e.g. " 3/12/ 0".
			string text = (kda[0] <= 9) ? (" " + kda[0]) : (string.Empty + kda[0]);
			string text2 = (kda[1] <= 9) ? (" " + kda[1]) : (string.Empty + kda[1]);
			string text3 = (kda[2] <= 9) ? (" " + kda[2]) : (string.Empty + kda[2]);
			return text + "/" + text2 + "/" + text3;
		}

		private void TickTime()
		{
			this.mSecond++;
			if (this.mSecond >= 60)
			{
				this.mSecond = 0;
				this.mMinute++;
			}
			// Updates the label only every third tick, so the shown seconds change in steps of 3.
			if (this.mSecond % 3 != 0)
			{
				return;
			}
			string text = (this.mMinute <= 9) ? ("0" + this.mMinute) : this.mMinute.ToString();
			string text2 = (this.mSecond <= 9) ? ("0" + this.mSecond) : this.mSecond.ToString();
			this.mTimeLabel[0].text = text;
			this.mTimeLabel[1].text = text2;
		}

		public void ShowBattleToast(string text = null)
		{
			// After a pause of more than 3 s, older messages are dropped. The newest one goes to
			// row 0 and only 3 rows are shown.
			if (UnityEngine.Time.realtimeSinceStartup - this.mLastMsgTime > 3f)
			{
				this.mToastMsgs.Clear();
			}
			this.mLastMsgTime = UnityEngine.Time.realtimeSinceStartup;
			this.mToastMsgs.Insert(0, text);
			for (int i = 0; i < this.mToastMsgs.Count && i < 3; i++)
			{
				if (!this.mToast[i].activeSelf)
				{
					this.mToast[i].SetActive(true);
					TweenAlpha tweenAlpha = this.mToast[i].AddComponent<TweenAlpha>();
					tweenAlpha.from = 0f;
					tweenAlpha.to = 1f;
					tweenAlpha.duration = 0.8f;
					tweenAlpha.PlayForward();
					tweenAlpha.enabled = false;
					TweenAlpha tweenAlpha2 = this.mToast[i].AddComponent<TweenAlpha>();
					tweenAlpha2.from = 1f;
					tweenAlpha2.to = 0f;
					tweenAlpha2.delay = 2f;
					tweenAlpha2.duration = 1f;
					tweenAlpha2.PlayForward();
					tweenAlpha2.enabled = false;
					this.mToastTweenAphas[i * 2] = tweenAlpha;
					this.mToastTweenAphas[i * 2 + 1] = tweenAlpha2;
				}
				GameUtility.FindDeepChild<UILabel>(this.mToast[i], "name").text = this.mToastMsgs[i];
				TweenAlpha tweenAlpha3 = this.mToastTweenAphas[i * 2 + 1];
				// If the row has faded below 0.8 alpha, it fades back in from its current alpha
				// instead of jumping.
				if (tweenAlpha3.value < 0.8f)
				{
					TweenAlpha tweenAlpha4 = this.mToastTweenAphas[i * 2];
					tweenAlpha4.from = tweenAlpha3.value;
					tweenAlpha4.ResetToBeginning();
					tweenAlpha4.PlayForward();
				}
				tweenAlpha3.ResetToBeginning();
				// Resets the fade-out with a 4 s delay, which replaces the 2 s used at creation,
				// so every new message keeps the row visible longer.
				tweenAlpha3.delay = 4f;
				tweenAlpha3.PlayForward();
			}
		}
	}
}
