/*
 * Runs a simulated match between two teams of five heroes, driven entirely by Unity Invoke timers
 * on this window. ShowWindow reads hero codes from the show data, resets scores and KDA, and
 * reshuffles the per-team hero orders. It then fetches a preset outcome from GameManger and starts
 * three timers: TickTime advances the match clock, UpdateKDA hands out random kills each round,
 * and EndGame stops everything after a random delay. Kills pass through AddScore, which credits
 * killers, assistants and victims in mHeroKDA and refreshes the labels. EndGame applies rank, fans
 * or gold, then shows a result panel that closes itself after a countdown.
 */
namespace TinyFrameWork
{
	public class UIMiniGame : UIBaseWindow
	{
		public static UIMiniGame Instance;

		/// <summary>
		/// Team kill totals: index 0 is the left team, index 1 the right.
		/// </summary>
		private int[] mScore = new int[2];

		private int mMinute;

		private int mSecond;

		private UILabel[] mScoreLabel = new UILabel[2];

		private UISprite[] mHeroIcon = new UISprite[10];

		private UILabel[] mHeroKDALabel = new UILabel[10];

		private UILabel[] mTimeLabel = new UILabel[2];

		private int[] mHeroCode = new int[10];

		/// <summary>
		/// Per-hero counts of kills, deaths and assists. The inner arrays are created in
		/// InitWindowOnAwake. Rows 0-4 are the left team and rows 5-9 the right.
		/// </summary>
		private int[][] mHeroKDA = new int[10][];

		/// <summary>
		/// Kills per UpdateKDA round for each side before minute 10, drawn uniformly by index. Zero
		/// is 3 of the 13 entries, so a side scores nothing in about 23% of rounds.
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
		/// Used from minute 10 on: 2 zeros among 12 entries and up to 5 kills per round.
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

		/// <summary>
		/// Outcome from GameManger.GetSimGameResult. Element 0 decides the winner here, and 1 means
		/// the left team wins.
		/// </summary>
		private int[] mResult;

		/// <summary>
		/// Counts scoring rounds since ShowWindow. Only the value zero is tested, in AddScore.
		/// </summary>
		private int mTurn;

		private UnityEngine.GameObject[] mToast = new UnityEngine.GameObject[3];

		private System.Collections.Generic.List<string> mToastMsgs = new System.Collections.Generic.List<string>();

		/// <summary>
		/// Two tweens per toast row: index 2*i fades row i in, and index 2*i+1 fades it out.
		/// </summary>
		private TweenAlpha[] mToastTweenAphas = new TweenAlpha[6];

		/// <summary>
		/// Maps a rolled slot 0-4 to a hero within the team. It is reshuffled each match, so which
		/// hero gets the frequent low slots changes.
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
		/// Slot weights for killers. Slot 0 holds 4 of the 11 entries and slot 4 only 1, so the
		/// hero mapped to slot 0 kills most often.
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

		/// <summary>
		/// Number of assistants per kill from minute 9 on, 0 to 4.
		/// </summary>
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
		/// Seconds left on the result panel's OK countdown.
		/// </summary>
		private int mTikeHideWindowCnt;

		private float mLastMsgTime;

		/// <summary>
		/// Set when a first ranked score has just been assigned. HideResultWindow reads it and
		/// clears it after showing the intro message once.
		/// </summary>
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
			// Items 0-4 come from Table0 and items 5-9 from Table1, matching the left/right split
			// of mHeroKDA.
			for (int i = 0; i < 10; i++)
			{
				string itemPath;
				if (i < 5)
				{
					itemPath = "content/Table0/item" + i;
				}
				else
				{
					itemPath = "content/Table1/item" + (i - 5);
				}
				this.mHeroKDALabel[i] = GameUtility.FindDeepChild<UILabel>(base.gameObject, itemPath + "/kda");
				this.mHeroIcon[i] = GameUtility.FindDeepChild<UISprite>(base.gameObject, itemPath + "/icon");
			}
			for (int j = 0; j < 10; j++)
			{
				this.mHeroKDA[j] = new int[3];
			}
			for (int k = 0; k < this.mToast.Length; k++)
			{
				this.mToast[k] = GameUtility.FindDeepChild(base.gameObject, "content/Table/msg" + k).gameObject;
			}
			// The window fade tween is added at runtime. PlayForward followed by disabling leaves
			// it set up but stopped until ShowWindow resets and replays it.
			this.mWinTweenAlpha = base.gameObject.AddComponent<TweenAlpha>();
			this.mWinTweenAlpha.from = 0f;
			this.mWinTweenAlpha.to = 1f;
			this.mWinTweenAlpha.duration = 0.8f;
			this.mWinTweenAlpha.PlayForward();
			this.mWinTweenAlpha.enabled = false;
			this.mResultWindow = GameUtility.FindDeepChild(base.gameObject, "content/result").gameObject;
			this.hideResultWindowBtn = GameUtility.FindDeepChild(base.gameObject, "content/result/OKBtn").gameObject;
			UIEventListener.Get(this.hideResultWindowBtn).onClick = this.HideResultWindow;
			UIMiniGame.Instance = this;
		}

		public override void ShowWindow()
		{
			base.ShowWindow();
			// A "list" entry in the show data supplies the hero codes as int[]. Indexes 0-9 are
			// read, so it needs at least ten entries. Without the entry, the previous array is
			// kept.
			if (base.showData != null && base.showData.data != null)
			{
				System.Collections.Hashtable data = base.showData.data;
				if (data.ContainsKey("list"))
				{
					this.mHeroCode = (int[])data["list"];
				}
			}
			// Returning here happens before any timer starts, so no match runs.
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
				// Sprite names are the hero codes as text, so code 12 selects sprite "12".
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
			// The winner is fixed up front from the base win rate for the current rank, plus 0.01
			// per luck point. For example, luck 5 adds 0.05.
			this.mResult = GameManger.GetSimGameResult(GameManger.GetBaseWinRate(PlayerData.Instance.tiantiRank) + 0.01f * PlayerData.Instance.luck);
			// Clearing old invokes first keeps a second ShowWindow from running two clocks at
			// once.
			base.CancelInvoke();
			// Each tick advances one match second every 1/90 s, so a match minute takes about 0.67
			// s.
			base.InvokeRepeating("TickTime", 0f, 0.011111111f);
			// EndGame fires after 20 to 39 whole seconds, because the int Range excludes its
			// maximum. At the tick rate that is about 30 to 58 match minutes.
			base.Invoke("EndGame", 20 + UnityEngine.Random.Range(0, 20));
			// The first KDA update comes 1.0 to 2.6 s in, from 0 to 8 steps of 0.2.
			base.Invoke("UpdateKDA", 1f + UnityEngine.Random.Range(0, 9) * 0.2f);
			UnityEngine.Debug.Log("game result " + this.mResult[0] + " " + this.mResult[1]);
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
			// Stops the clock, the KDA updates and any other pending invokes before the result is
			// applied.
			base.CancelInvoke();
			// A final burst of 2 to 5 kills goes entirely to the winning side.
			int finalKills = UnityEngine.Random.Range(2, 6);
			if (this.mResult[0] == 1)
			{
				this.AddScore(finalKills, 0);
			}
			else
			{
				this.AddScore(0, finalKills);
			}
			// The win badge goes on label 0 when mResult[0] is 1, and on label 1 otherwise.
			this.mScoreLabel[(this.mResult[0] != 1) ? 1 : 0].gameObject.transform.Find("win").gameObject.SetActive(true);
			PlayerManger.Instance.DoStopGame();
			if (GameManger.sIsZhibo)
			{
				// Example: a rank of ZhiboScoreLimit + 40 gives Range(0, 50)/10, so 0 to 4 fans.
				// Integer division and Max keep the result at 0 or above.
				int fans = UnityEngine.Mathf.Max(0, UnityEngine.Random.Range(0, PlayerData.Instance.tiantiRank - Const.ZhiboScoreLimit + 10) / 10);
				this.ShowGameResultWindow(0, 0, fans);
				PlayerManger.Instance.StopZhibo();
				GameManger.Instance.AddFans(fans);
				GameManger.sIsZhibo = false;
				// Gold is a random share of fans, up to 0.1 times fans times a factor from 0.1 to
				// 0.7. So 1000 fans give at most 70.
				int gold = (int)UnityEngine.Random.Range(0f, PlayerData.Instance.fans * 0.1f * UnityEngine.Random.Range(0.1f, 0.7f));
				GameManger.Instance.AddGold(gold);
				PlayerData.Instance.inLive += gold;
			}
			else if (PlayerData.Instance.tiantiRank == 0)
			{
				// A rank of 0 marks the first ranked match. A win assigns a starting rank of
				// 2800-3199 and a loss 2400-2799. Score 0 is passed so the panel shows the win or
				// fail text.
				int firstScore = UnityEngine.Random.Range(2800, 3200);
				if (this.mResult[0] == 0)
				{
					firstScore = UnityEngine.Random.Range(2400, 2800);
				}
				PlayerData.Instance.tiantiRank = firstScore;
				this.ShowGameResultWindow(0, 0, 0);
				this.mFistGame = true;
			}
			else
			{
				// The rank change is 23 to 25, negated on a loss. A win where the shuffle put hero
				// 0 on the most frequent killer slot gives a fixed 26.
				int diff = UnityEngine.Random.Range(23, 26);
				if (this.mResult[0] == 0)
				{
					diff = -diff;
				}
				else if (this.mShuffleKillLeft[0] == 0)
				{
					diff = 26;
				}
				this.ShowGameResultWindow(PlayerData.Instance.tiantiRank, diff, 0);
				GameManger.Instance.AddTiantiScore(diff);
			}
		}

		private void ShowGameResultWindow(int score, int diff, int fans)
		{
			SoundManager.Instance.PlaySound("win");
			this.mResultWindow.SetActive(true);
			// The widgets are looked up on every call. The panel always shows hero 0's icon and
			// KDA.
			UISprite resultSprite = GameUtility.FindDeepChild<UISprite>(base.gameObject, "content/result");
			UISprite heroIcon = GameUtility.FindDeepChild<UISprite>(base.gameObject, "content/result/item/icon");
			UILabel kdaLabel = GameUtility.FindDeepChild<UILabel>(base.gameObject, "content/result/item/kda");
			UILabel tiantiLabel = GameUtility.FindDeepChild<UILabel>(base.gameObject, "content/result/tianti/Label");
			UILabel fansLabel = GameUtility.FindDeepChild<UILabel>(base.gameObject, "content/result/fanstitle/Label");
			resultSprite.spriteName = ((this.mResult[0] != 1) ? "fail" : "wins");
			heroIcon.spriteName = this.mHeroCode[0] + string.Empty;
			kdaLabel.text = UIMiniGame.FormatKdaString(this.mHeroKDA[0]);
			// Example: score 3000 with diff 25 gives "3000(+25)", and with diff -24 gives
			// "3000(-24)". Score 0, from the first-match and sIsZhibo paths, swaps in the
			// localized win or fail string.
			string scoreText = score + "(" + ((diff <= 0) ? string.Empty : "+") + diff + ")";
			if (score == 0)
			{
				scoreText = ((this.mResult[0] != 1) ? TableManager.GetString("fail") : TableManager.GetString("win"));
			}
			if (this.mResult[0] == 1)
			{
				// The colour tags are NGUI markup, and [-] ends the colour.
				tiantiLabel.text = "[2aa516]" + scoreText + "[-]";
			}
			else
			{
				tiantiLabel.text = "[ff0e0e]" + scoreText + "[-]";
			}
			// Fans always show a sign: 3 gives "+3" and 0 gives "+0".
			fansLabel.text = ((fans < 0) ? (string.Empty + fans) : ("+" + fans));
			// The panel starts at local x -310. iTween then moves it to x -642 with a spring ease
			// after a 0.2 s delay.
			UnityEngine.Vector3 position = new UnityEngine.Vector3(-642f, 11f, 0f);
			this.mResultWindow.transform.localPosition = new UnityEngine.Vector3(-310f, 11f, 0f);
			System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
			hashtable.Add("position", position);
			hashtable.Add("time", 0.5f);
			hashtable.Add("easeType", iTween.EaseType.spring);
			hashtable.Add("islocal", true);
			hashtable.Add("delay", 0.2f);
			iTween.MoveTo(this.mResultWindow, hashtable);
			// The fade tween is added once and reused for later results.
			if (this.mResultWindTweenAlpha == null)
			{
				this.mResultWindTweenAlpha = this.mResultWindow.AddComponent<TweenAlpha>();
				this.mResultWindTweenAlpha.from = 0f;
				this.mResultWindTweenAlpha.to = 1f;
				this.mResultWindTweenAlpha.duration = 0.5f;
			}
			this.mResultWindTweenAlpha.ResetToBeginning();
			this.mResultWindTweenAlpha.PlayForward();
			// The countdown starts on the next frame, and its first tick drops the count to 9.
			// Ticks then follow each second, so the panel closes about 10 s after showing unless
			// OK is pressed first.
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
			// Pressing OK does not stop the countdown. When the countdown later reaches 0 it calls
			// back in here and stops at this check.
			if (!this.mResultWindow.active)
			{
				return;
			}
			this.mResultWindow.SetActive(false);
			// Fades the whole window back out after half a second.
			this.mWinTweenAlpha.delay = 0.5f;
			this.mWinTweenAlpha.PlayReverse();
			// After a first ranked match, a message box with the new rank opens before RateApp is
			// called. Otherwise RateApp is called straight away.
			if (this.mFistGame)
			{
				this.mFistGame = false;
				string msg = string.Format(TableManager.GetString("tiantifirst"), PlayerData.Instance.tiantiRank);
				UIManager.GetInstance().ShowMessageBox(TableManager.GetString("message"), msg, TableManager.GetString("ok"), delegate(UnityEngine.GameObject a)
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
			// Reschedules itself first, every 0.8 to 2.4 s, so the early return below still keeps
			// updates running until EndGame cancels them.
			base.Invoke("UpdateKDA", 0.8f + UnityEngine.Random.Range(0, 9) * 0.2f);
			int winKills = 0;
			int loseKills = 0;
			if (this.mMinute < 10)
			{
				// Two independent draws: winKills goes to the side set to win, loseKills to the
				// other side.
				winKills = this.mKillSet0[UnityEngine.Random.Range(0, this.mKillSet0.Length)];
				loseKills = this.mKillSet0[UnityEngine.Random.Range(0, this.mKillSet0.Length)];
			}
			else
			{
				winKills = this.mKillSet1[UnityEngine.Random.Range(0, this.mKillSet1.Length)];
				loseKills = this.mKillSet1[UnityEngine.Random.Range(0, this.mKillSet1.Length)];
			}
			// A round with no kills on either side changes nothing, not even mTurn.
			if (winKills == 0 && loseKills == 0)
			{
				return;
			}
			// After minute 20, in half the rounds where the winning side rolled fewer kills, the
			// counts swap. For example, 1 vs 3 becomes 3 vs 1.
			if (this.mMinute > 20 && UnityEngine.Random.Range(0, 2) == 0 && winKills < loseKills)
			{
				int temp = winKills;
				winKills = loseKills;
				loseKills = temp;
			}
			if (this.mResult[0] == 1)
			{
				this.AddScore(winKills, loseKills);
			}
			else
			{
				this.AddScore(loseKills, winKills);
			}
		}

		private void AddScore(int x, int y)
		{
			// In the first scoring round only one side may score. If both rolled kills, a coin
			// flip zeroes one of them, so (2,1) becomes (0,1) or (2,0).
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
		/// For each of n left-team kills, picks a weighted killer slot and maps it through
		/// mShuffleKillLeft to a left hero. It then credits assists and gives a death to a right
		/// hero chosen through mShuffleDeadRight, offset by 5.
		/// </summary>
		private void AddTeamHeroKDA(int n)
		{
			for (int i = 0; i < n; i++)
			{
				int killer = this.mKillSeed[UnityEngine.Random.Range(0, this.mKillSeed.Length)];
				killer = this.mShuffleKillLeft[killer];
				this.mHeroKDA[killer][0]++;
				if (this.mMinute < 9)
				{
					// Before minute 9, one assistant is drawn from the weights directly, without
					// the shuffle. It is skipped when it equals the killer's hero index.
					int assist = this.mKillSeed[UnityEngine.Random.Range(0, this.mKillSeed.Length)];
					if (assist != killer)
					{
						this.mHeroKDA[assist][2]++;
					}
				}
				else
				{
					int assistCnt = this.mAssitSeed[UnityEngine.Random.Range(0, this.mAssitSeed.Length)];
					// From minute 9, assistCnt heroes come from GameCommon.RandomList over 0-4,
					// and any that equal the killer are skipped.
					System.Collections.Generic.List<int> assists = GameCommon.RandomList(assistCnt, 0, 5);
					for (int j = 0; j < assists.Count; j++)
					{
						if (assists[j] != killer)
						{
							this.mHeroKDA[assists[j]][2]++;
						}
					}
				}
				int dead = this.mDeadSeed[UnityEngine.Random.Range(0, this.mDeadSeed.Length)];
				dead = this.mShuffleDeadRight[dead];
				this.mHeroKDA[dead + 5][1]++;
			}
			this.SyncKDAToUI();
		}

		/// <summary>
		/// Mirrors AddTeamHeroKDA for right-team kills. Killers and assistants are offset by 5, and
		/// victims come from the left team through mShuffleDeadLeft.
		/// </summary>
		private void AddAmyHeroKDA(int n)
		{
			for (int i = 0; i < n; i++)
			{
				int killer = this.mKillSeed[UnityEngine.Random.Range(0, this.mKillSeed.Length)];
				killer = this.mShuffleKillRight[killer];
				this.mHeroKDA[killer + 5][0]++;
				if (this.mMinute < 9)
				{
					int assist = this.mKillSeed[UnityEngine.Random.Range(0, this.mKillSeed.Length)];
					if (assist != killer)
					{
						this.mHeroKDA[assist + 5][2]++;
					}
				}
				else
				{
					int assistCnt = this.mAssitSeed[UnityEngine.Random.Range(0, this.mAssitSeed.Length)];
					System.Collections.Generic.List<int> assists = GameCommon.RandomList(assistCnt, 0, 5);
					for (int j = 0; j < assists.Count; j++)
					{
						if (assists[j] != killer)
						{
							this.mHeroKDA[assists[j] + 5][2]++;
						}
					}
				}
				int dead = this.mDeadSeed[UnityEngine.Random.Range(0, this.mDeadSeed.Length)];
				dead = this.mShuffleDeadLeft[dead];
				this.mHeroKDA[dead][1]++;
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

		/// <summary>
		/// Pads single-digit values with one leading space so the columns line up. For example,
		/// {3,12,0} gives " 3/12/ 0". The array needs at least three elements.
		/// </summary>
		public static string FormatKdaString(int[] kda)
		{
			string kills = (kda[0] <= 9) ? (" " + kda[0]) : (string.Empty + kda[0]);
			string deaths = (kda[1] <= 9) ? (" " + kda[1]) : (string.Empty + kda[1]);
			string assists = (kda[2] <= 9) ? (" " + kda[2]) : (string.Empty + kda[2]);
			return kills + "/" + deaths + "/" + assists;
		}

		private void TickTime()
		{
			this.mSecond++;
			if (this.mSecond >= 60)
			{
				this.mSecond = 0;
				this.mMinute++;
			}
			// The labels refresh only on seconds divisible by 3, so the display steps 00, 03, 06
			// and so on. At a rollover the second is 0, so the new minute shows at once.
			if (this.mSecond % 3 != 0)
			{
				return;
			}
			// Zero padding: minute 7 shows as "07".
			string minute = (this.mMinute <= 9) ? ("0" + this.mMinute) : this.mMinute.ToString();
			string second = (this.mSecond <= 9) ? ("0" + this.mSecond) : this.mSecond.ToString();
			this.mTimeLabel[0].text = minute;
			this.mTimeLabel[1].text = second;
		}

		public void ShowBattleToast(string text = null)
		{
			// Messages are kept newest first, and a gap of more than 3 s of real time clears them.
			// Each of up to three rows shows mToastMsgs[i], so a new message pushes older ones
			// down a row.
			if (UnityEngine.Time.realtimeSinceStartup - this.mLastMsgTime > 3f)
			{
				this.mToastMsgs.Clear();
			}
			this.mLastMsgTime = UnityEngine.Time.realtimeSinceStartup;
			this.mToastMsgs.Insert(0, text);
			for (int i = 0; i < this.mToastMsgs.Count && i < 3; i++)
			{
				// The first time a row is shown, it gets its own fade-in and fade-out tweens, set
				// up but stopped, and stored for reuse. Nothing here deactivates the row
				// afterwards.
				if (!this.mToast[i].activeSelf)
				{
					this.mToast[i].SetActive(true);
					TweenAlpha fadeIn = this.mToast[i].AddComponent<TweenAlpha>();
					fadeIn.from = 0f;
					fadeIn.to = 1f;
					fadeIn.duration = 0.8f;
					fadeIn.PlayForward();
					fadeIn.enabled = false;
					TweenAlpha fadeOut = this.mToast[i].AddComponent<TweenAlpha>();
					fadeOut.from = 1f;
					fadeOut.to = 0f;
					fadeOut.delay = 2f;
					fadeOut.duration = 1f;
					fadeOut.PlayForward();
					fadeOut.enabled = false;
					this.mToastTweenAphas[i * 2] = fadeIn;
					this.mToastTweenAphas[i * 2 + 1] = fadeOut;
				}
				GameUtility.FindDeepChild<UILabel>(this.mToast[i], "name").text = this.mToastMsgs[i];
				TweenAlpha rowFadeOut = this.mToastTweenAphas[i * 2 + 1];
				// If the row has faded below 0.8 alpha, it fades in again from its current alpha
				// rather than from 0.
				if (rowFadeOut.value < 0.8f)
				{
					TweenAlpha rowFadeIn = this.mToastTweenAphas[i * 2];
					rowFadeIn.from = rowFadeOut.value;
					rowFadeIn.ResetToBeginning();
					rowFadeIn.PlayForward();
				}
				// Every update restarts the fade-out with a 4 s delay. A row therefore stays
				// visible 4 s after its last message before its 1 s fade.
				rowFadeOut.ResetToBeginning();
				rowFadeOut.delay = 4f;
				rowFadeOut.PlayForward();
			}
		}
	}
}
