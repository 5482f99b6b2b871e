/*
 * Takes a new player from the login through the tutorial, then checks the main screen, the shop's
 * boosts and rooms, the store's paid and unpaid answers, and the ad rotation. Tests that need
 * store or prefs state set it in beforeStart, which runs before the host is created and reads the
 * prefs file. The checks combine labels from the show output, PlayerData values and lines from the
 * game's log, which Session collects from standard error.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Jobs 1 to 6: first start, privacy policy, main screen, shop, store and ads.</summary>
public class StartAndShopTests
{
	[Fact]
	public void NewPlayerLogsInThroughTheTutorial()
	{
		Session s = new Session();
		Assert.Contains("UILogin/content/title", s.Show());
		s.Run("click UILogin/content/OKBtn");
		// An empty name is refused with the nameempty toast.
		Assert.Equal(s.Str("nameempty"), s.Toast);
		s.Run("type UILogin/content/name/Label Ace", "click UILogin/content/OKBtn", "wait 0.5");
		// Two rank reads half a second apart must differ, because the placement rank is still
		// animating. The OK button's label is absent until the animation ends.
		string first = s.Label("UIRank/content/myinfo/rank");
		s.Run("wait 0.5");
		Assert.NotEqual(first, s.Label("UIRank/content/myinfo/rank"));
		Assert.Null(s.Label("UIRank/content/OKBtn/Label"));
		s.Run("wait 1.1");
		s.Run("click UIRank/content/OKBtn", "wait 0.5");
		Assert.Equal(s.Str("firstgame"), s.Label("UIMessageBox/dialog/dialogName"));
		s.Run("click UIMessageBox/content/centerBtn", "wait 0.5");
		string menu = s.Show("MainMenu");
		// The finger sprite on the game button marks the tutorial's next step.
		Assert.Contains("MainMenu/menugrid/gamebtn/fig [finger]", menu);
		Assert.Contains("MainMenu/name = Ace", menu);
		Assert.DoesNotContain("UIMessageBox", s.Show());
		Assert.False(s.Data.isTutorial);
	}

	[Fact]
	public void PolicyButtonOpensThePolicyAddress()
	{
		Assert.Contains("open https://", new Session().Run("click UILogin/content/policy"));
	}

	[Fact]
	public void MainScreenShowsTheBarsAndTogglesTheMenu()
	{
		Session s = Session.Player();
		s.Data.team = "Iron Tide";
		// bug/cnt reflects skillSetting[4], and research/cnt reflects uiBubble[3]. Both labels
		// only update after the two refresh calls.
		s.Data.uiBubble[3] = 7;
		s.Data.skillSetting[4] = 2;
		s.Instance("UIMainMenu").RefreshInfoUI();
		s.Instance("UIMainMenu").RefreshBubbleUI();
		string screen = s.Show("MainMenu");
		Assert.Contains("MainMenu/team = Iron Tide", screen);
		Assert.DoesNotContain("findteam", screen);
		Assert.Contains("time = " + string.Format(s.Str("time"), 1, 1, 1), screen);
		// Until a first ranked match, the rank shows "?".
		Assert.Contains("Infobar/rank = ?", screen);
		Assert.Contains("goldbg/gold = 999999999", screen);
		Assert.Contains("bug/cnt = 2", screen);
		Assert.Contains("research/cnt = 7", screen);
		s.Run("click MainMenu/menubtn");
		Assert.Null(s.Label("MainMenu/menugrid/sleepbtn/Label"));
		// The menu button closed the grid. Escape reopens it, and a second escape closes it again.
		s.Run("key escape");
		Assert.NotNull(s.Label("MainMenu/menugrid/sleepbtn/Label"));
		s.Run("key escape");
		Assert.Null(s.Label("MainMenu/menugrid/sleepbtn/Label"));
	}

	[Fact]
	public void ShopSellsBoostsAndRooms()
	{
		Session s = Session.Player();
		s.Run("click MainMenu/shopbtn", "click UIShop/content/btn1");
		// Luck is priced at 10, and the ad panel is absent on the first shop day.
		Assert.Equal("10", s.Label("UIShop/content/pannel0/luck/buyluck/Label"));
		Assert.Null(s.Label("UIShop/content/pannel0/ad"));
		s.Run("click UIShop/content/pannel0/luck/buyluck", "click UIShop/content/pannel0/luck/buyluck");
		// Two luck buys take 30 diamonds in all, though the first was priced at 10, and the bonus
		// reads +3%.
		Assert.Equal(999999999 - 30, (int)s.Data.diamond);
		Assert.Equal("+3%", s.Label("UIShop/content/pannel0/luck/num"));
		s.Run("click UIShop/content/pannel0/ep/buyresearch", "click UIShop/content/pannel0/fans/buyfans", "click UIShop/content/pannel0/gold/buygold");
		Assert.Equal(20, (int)s.Data.uiBubble[3]);
		Assert.Equal(100, (int)s.Data.fans);
		// The three buys leave gold 3000 higher in net, while uiBubble[3] reaches 20 and fans
		// reach 100.
		Assert.Equal(999999999 - 2000 + 5000, (int)s.Data.gold);
		s.Run("wait 0.75");
		// The fans label tweens: 0.75 seconds in, it reads strictly between 0 and 100, and one
		// second later it reads 100.
		int shown = int.Parse(s.Label("MainMenu/msginfo/Infobar/fans"));
		Assert.InRange(shown, 1, 99);
		s.Run("wait 1");
		Assert.Equal("100", s.Label("MainMenu/msginfo/Infobar/fans"));

		s.Run("click UIShop/content/btn2", "click UIShop/content/pannel1/room0/buyroom0");
		Assert.Equal(1, (int)s.Data.room);
		// Buying room1 and then room0 again takes 25000 more gold, and the level's room1 object
		// becomes active.
		s.Run("click UIShop/content/pannel1/room1/buyroom1", "click UIShop/content/pannel1/room0/buyroom0");
		Assert.Equal(999999999 - 2000 + 5000 - 5000 - 20000, (int)s.Data.gold);
		Assert.Contains("level/room1", ActiveRooms(s));
		s.Run("click UIShop/content/pannel1/room2/buyroom2");
		// Room2 is refused with the noclub toast.
		Assert.Equal(s.Str("noclub"), s.Toast);
	}

	/// <summary>
	/// Joins "level/" plus the name of each active child of the level object with no separator, so
	/// Contains can test for one room.
	/// </summary>
	private static string ActiveRooms(Session s)
	{
		dynamic level = s.CallStatic("UnityEngine.GameObject", "Find", "level");
		string rooms = "";
		foreach (dynamic room in level.transform)
			if (room.gameObject.activeSelf) rooms += "level/" + room.name;
		return rooms;
	}

	[Fact]
	public void DiamondPackGoesThroughTheStoreWhichAnswersUnpaid()
	{
		Session s = Session.Player();
		s.Run("click MainMenu/shopbtn", "click UIShop/content/scrollview0/Table/item1/buy1");
		// An unpaid answer shows buyfail with the reason. A retry a second later only shows the
		// waiting toast, and the diamonds stay unchanged.
		Assert.Equal(s.Str("buyfail") + " not paid", s.Toast);
		s.Run("wait 1", "click UIShop/content/scrollview0/Table/item1/buy1");
		Assert.Equal("Waitting...", s.Toast);
		Assert.Equal(999999999, (int)s.Data.diamond);
	}

	[Fact]
	public void PaidStoreAddsTwiceThePack()
	{
		// answersPaid is set before the host starts so the store answers paid. Pack 1 then takes
		// diamonds from 0 to 500, and the label follows.
		Session s = Session.Player(beforeStart: t => t.SetStatic("InAppStore", "answersPaid", true));
		s.Data.diamond = 0;
		s.Run("click MainMenu/shopbtn", "click UIShop/content/scrollview0/Table/item1/buy1", "wait 2");
		Assert.Equal(500, (int)s.Data.diamond);
		Assert.Equal("500", s.Label("MainMenu/msginfo/goldanddiamond/diamondbg/diamond"));
	}

	[Fact]
	public void AdsFallBackThroughEverySdkEvery420Seconds()
	{
		Session s = new Session();
		string log = s.Log.ToString();
		// Startup alone logs a load failure from each of the three ad SDKs.
		Assert.Contains("admob onAdFailedToLoad", log);
		Assert.Contains("didFailToLoadInterstitial", log);
		Assert.Contains("Vungle No ad is available", log);
		// One interstitial attempt is logged by 419 seconds and a second by 421, which puts the
		// attempts 420 seconds apart.
		s.Run("wait 419");
		Assert.Single(Lines(s, "enter show Admob Full"));
		s.Run("wait 2");
		Assert.Equal(2, Lines(s, "enter show Admob Full").Length);
		dynamic ads = s.Instance("AdUtil");
		ads.DoAdReward();
		// The reward adds 999999999 gold here, giving 1999999998.
		Assert.Equal(1999999998, (int)s.Data.gold);
	}

	private static string[] Lines(Session s, string text)
	{
		return s.Log.ToString().Split('\n').Where(l => l.Contains(text)).ToArray();
	}

	[Fact]
	public void AdPanelShowsOnALaterDayAndRemovingAdsStopsInterstitials()
	{
		DateTime before = DateTime.Now.AddDays(-1);
		// firstshop is set to yesterday as month-day, so the ad panel shows in the shop.
		Session s = Session.Player(beforeStart: t => File.WriteAllText(t.PrefsFile, "{\"firstshop\":\"" + before.Month + "-" + before.Day + "\"}"));
		s.Run("click MainMenu/shopbtn", "click UIShop/content/btn1", "click UIShop/content/pannel0/ad/removead");
		// Removing ads costs 100 diamonds.
		Assert.Equal(999999999 - 100, (int)s.Data.diamond);
		s.Run("wait 420");
		Assert.Contains("RMB player", s.Log.ToString());
		// After 420 seconds the log marks a paying player and no new interstitial is tried. A
		// rewarded ad watched from the shop still logs one.
		Assert.Single(Lines(s, "enter show Admob Full"));
		s.Run("click UIShop/content/btn0", "click UIShop/content/scrollview0/Table/ad/watchad");
		Assert.Equal(2, Lines(s, "enter show Admob Full").Length);
	}
}
