/*
 * Tests the career features from the player's side through a Session. Each test starts a player,
 * writes fields of the save data directly, and works the interface with "click" and "wait"
 * commands. It then checks labels, toasts, the window dump and the data. The assertions use a null
 * label to mean the window holding it is expected to be closed. Random outcomes such as the watch
 * list, offers and brackets are checked against ranges, or retried within a bound.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs 9 to 17: sleep, research, streams, bubbles, profile, offers, tournaments, saving.</summary>
public class CareerTests
{
	/// <summary>
	/// Day 31 with pay 3000 makes sleep roll over to month 2, day 1, and pay once, so gold goes
	/// from 0 to 3000 and inOffer also reads 3000. Stamina 9 is too low for the own stream, so its
	/// button raises the needphy box while the watch window stays open.
	/// </summary>
	[Fact]
	public void SleepRestoresStaminaClosesWindowsAndPaysAtMonthEnd()
	{
		Session s = Session.Player();
		s.Data.timeDay = 31;
		s.Data.pay = 3000;
		s.Data.gold = 0;
		s.Data.phy = 9;
		s.Run("click MainMenu/menugrid/watchbtn");
		s.Run("click UIWatch/content/zhibo/OKBtn", "wait 0.5");
		Assert.Equal(s.Str("needphy"), s.Label("UIMessageBox/content/scrollview/Label"));
		Assert.NotNull(s.Label("UIWatch/dialog/closebtn/Label"));
		Assert.Equal(9, (int)s.Data.phy);
		Assert.Equal("Idle", s.Instance("PlayerManger").state.ToString());
		// The box's left button is expected to start sleep: stamina refills to 100 and the watch
		// window closes.
		s.Run("click UIMessageBox/content/leftBtn");
		Assert.Equal(100, (int)s.Data.phy);
		Assert.Null(s.Label("UIWatch/dialog/closebtn/Label"));
		Assert.Equal(s.Str("busysleep"), CheckState(s));
		// Three seconds are expected to cover the whole sleep, with the player Idle again and the
		// box gone.
		s.Run("wait 3");
		Assert.Equal(2, (int)s.Data.timeMonth);
		Assert.Equal(1, (int)s.Data.timeDay);
		Assert.Equal(3000, (int)s.Data.gold);
		Assert.Equal(3000, (int)s.Data.inOffer);
		Assert.Equal("100%", s.Label("MainMenu/progress"));
		Assert.Null(s.Label("UIMessageBox/content/scrollview/Label"));
		Assert.Equal("Idle", s.Instance("PlayerManger").state.ToString());
	}

	/// <summary>
	/// Asserts that the player is busy, then lets 0.2 s pass before the toast text is read back.
	/// </summary>
	private static string CheckState(Session s)
	{
		Assert.False((bool)s.Instance("PlayerManger").CheckPlayerState());
		s.Run("wait 0.2");
		return s.Toast;
	}

	/// <summary>
	/// With 100 points, zhibo level 1 costs 20 (100 to 80) and the next level shows a cost of 40.
	/// Brain item 3 costs 10 (80 to 70), and hero row 2 raises herolevel[1] for another 10 (70 to
	/// 60). The club row is expected to refuse with nolimit.
	/// </summary>
	[Fact]
	public void ResearchSpendsPointsOnLevels()
	{
		Session s = Session.Player();
		s.Data.uiBubble[3] = 100;
		s.Run("click MainMenu/menugrid/researchbtn", "click UISelectResearch/content/scrollview/Table/zhibo");
		Assert.Equal(1, (int)s.Data.zhibolevel);
		Assert.Equal(80, (int)s.Data.uiBubble[3]);
		Assert.Equal("40", s.Label("UISelectResearch/content/scrollview/Table/zhibo/cost"));
		s.Run("click UISelectResearch/content/scrollview/Table/club");
		Assert.Equal(s.Str("nolimit"), s.Toast);
		s.Run("click UISelectResearch/content/scrollview/Table/texing", "click UIResearchImprove/content/Table/brain/Table/item3/click");
		Assert.Equal(1, (int)s.Data.BrainSetting[3]);
		Assert.Equal(70, (int)s.Data.uiBubble[3]);
		s.Run("wait 1.5");
		Assert.Equal("1", s.Label("MainMenu/statebar/skill/cnt"));
		s.Run("click UIResearchImprove/dialog/closebtn", "wait 0.3", "click UISelectResearch/content/scrollview/Table/hero");
		s.Run("click UIReseachHero/content/scrollview/Table/2/click");
		Assert.Equal(1, (int)s.Data.herolevel[1]);
		Assert.Equal(60, (int)s.Data.uiBubble[3]);
		s.Run("click UIReseachHero/dialog/closebtn", "wait 0.3");
		// Closing the hero window is expected to leave the research list open and the hero rows
		// gone.
		Assert.NotNull(s.Label("UISelectResearch/content/scrollview/Table/zhibo/lv"));
		Assert.Null(s.Label("UIReseachHero/content/scrollview/Table/2/name"));
	}

	[Fact]
	public void WatchingAStreamCostsStaminaAndEarnsResearchPoints()
	{
		Session s = Session.Player();
		s.Data.phy = 100;
		s.Run("click MainMenu/menugrid/watchbtn");
		string list = s.Show("UIWatch");
		// The dump lists each row's OKBtn path followed by a space; five rows are expected, and
		// the first row's number is taken from it.
		Assert.Equal(5, Regex.Matches(list, @"Table/\d+/OKBtn ").Count);
		string row = Regex.Match(list, @"Table/(\d+)/OKBtn ").Groups[1].Value;
		s.Run("click UIWatch/content/scrollview/Table/" + row + "/OKBtn", "wait 4");
		// Watching costs 10 stamina. Four seconds in, the bar should read 40 to 60 percent and
		// reach 100% five seconds later. The bar is gone a second after that, with research points
		// earned and shown on the status bar.
		Assert.Equal(90, (int)s.Data.phy);
		Assert.Equal("Watch", s.Instance("PlayerManger").state.ToString());
		Assert.Equal(s.Str("busywatch"), CheckState(s));
		Assert.InRange(int.Parse(s.Label("progressbar/Label").TrimEnd('%')), 40, 60);
		s.Run("wait 5");
		Assert.Equal("100%", s.Label("progressbar/Label"));
		s.Run("wait 1");
		Assert.Null(s.Label("progressbar/Label"));
		Assert.Equal("Idle", s.Instance("PlayerManger").state.ToString());
		Assert.True((int)s.Data.uiBubble[3] > 0);
		Assert.Equal(s.Data.uiBubble[3].ToString(), s.Label("MainMenu/statebar/research/cnt"));
	}

	[Fact]
	public void WatchListStaysForTheDayAndIsDrawnAgainAfterSleep()
	{
		Session s = Session.Player();
		s.Run("click MainMenu/menugrid/watchbtn");
		string first = s.Show("UIWatch/content/scrollview");
		s.Run("click UIWatch/dialog/closebtn", "click MainMenu/menubtn", "click MainMenu/menugrid/watchbtn");
		Assert.Equal(first, s.Show("UIWatch/content/scrollview"));
		// Up to three sleeps are allowed, so a redraw that happens to match the old list does not
		// fail the test.
		bool redrawn = false;
		for (int day = 0; day < 3 && !redrawn; day++)
		{
			s.Run("click UIWatch/dialog/closebtn", "click MainMenu/menubtn", "click MainMenu/menugrid/sleepbtn", "wait 3",
				"click MainMenu/menubtn", "click MainMenu/menugrid/watchbtn");
			redrawn = first != s.Show("UIWatch/content/scrollview");
		}
		Assert.True(redrawn);
	}

	[Fact]
	public void OwnStreamNeedsLadderScoreThenPlaysAMatchForFans()
	{
		Session s = Session.Player();
		s.Data.phy = 100;
		s.Run("click MainMenu/menugrid/watchbtn", "click UIWatch/content/zhibo/OKBtn");
		// The own stream needs a ladder score of 3500, which the toast formats in; 4000 is then
		// enough to start it.
		Assert.Equal(string.Format(s.Str("zhibolimit"), 3500), s.Toast);
		s.Data.tiantiRank = 4000;
		s.Data.fans = 0;
		s.Data.gold = 0;
		s.Run("click UIWatch/content/zhibo/OKBtn", "wait 35");
		Assert.Equal("Zhibo", s.Instance("PlayerManger").state.ToString());
		Assert.Equal(s.Str("busyzhibo"), CheckState(s));
		// The match ends on its own; WaitFor allows up to 40 s for the result label.
		Session.WaitFor(s, "UIMiniGame/content/result/fanstitle/Label", 40);
		s.Run("wait 2");
		int fans = s.Data.fans;
		Assert.InRange(fans, 0, 50);
		Assert.Equal("+" + fans, s.Label("UIMiniGame/content/result/fanstitle/Label"));
		Assert.Equal((int)s.Data.inLive, (int)s.Data.gold);
		// Gold earned equals inLive and is at most 7% of the new fans plus one; for 50 fans, 50 *
		// 7 / 100 + 1 = 4 by integer division. The ladder score is unchanged and the static
		// sIsZhibo flag is off again.
		Assert.InRange((int)s.Data.gold, 0, fans * 7 / 100 + 1);
		Assert.Equal(4000, (int)s.Data.tiantiRank);
		Assert.False((bool)s.Static("GameManger", "sIsZhibo"));
	}

	[Fact]
	public void BubbleFliesToTheResearchCounter()
	{
		Session s = Session.Player();
		// Bubble type 3 should show a circle clone after 0.3 s, then add one research point after
		// 1.5 s more. The clone is then gone, and the bubble sound has been logged.
		s.Instance("GameManger").CreateBubble(3);
		s.Run("wait 0.3");
		Assert.NotNull(s.Label("Bubble/circle(Clone)/Label"));
		s.Run("wait 1.5");
		Assert.Equal(1, (int)s.Data.uiBubble[3]);
		Assert.Equal("1", s.Label("MainMenu/statebar/research/cnt"));
		Assert.Null(s.Label("Bubble/circle(Clone)/Label"));
		Assert.Contains("audio: play bubble", s.Log.ToString());
	}

	[Fact]
	public void ProfileShowsThePlayerAndQuitsTheTeam()
	{
		Session s = Session.Player();
		s.Data.team = "Iron Tide";
		s.Data.pay = 2500;
		s.Data.cup[2] = 1;
		s.Run("click MainMenu/menugrid/staffbtn");
		// The dump has one "path = text" entry per label, so the profile is checked by substring.
		string me = s.Show("UIMe");
		Assert.Contains("block0/name = Ace", me);
		Assert.Contains("block0/team = Iron Tide", me);
		Assert.Contains("block1/cup2 = 1", me);
		Assert.Contains("block2/offer = " + string.Format(s.Str("offerpay"), 2500), me);
		Assert.Contains("block3/home = " + s.Str("room0"), me);
		// Quitting the team is expected to show "?", clear pay and bring back the find-team
		// button. The luck button is expected to swap the profile for the shop.
		s.Run("click UIMe/block0/team/quitBtn");
		Assert.Equal("?", s.Label("UIMe/block0/team"));
		Assert.Equal(0, (int)s.Data.pay);
		Assert.NotNull(s.Label("MainMenu/findteam/Label"));
		s.Run("click UIMe/block1/luck/updateBtn");
		Assert.Null(s.Label("UIMe/block0/name"));
		Assert.NotNull(s.Label("UIShop/content/pannel0/luck/num"));
	}

	[Fact]
	public void OffersComeAfterTwoSecondsAndAcceptingSetsTeamAndPay()
	{
		Session s = Session.Player();
		s.Data.tiantiRank = 5000;
		// No offer is expected at 1.5 s and ten open ones at 2.5 s. With a ladder score of 5000,
		// the last row's pay lies between 5000 and 5900.
		s.Run("click MainMenu/findteam", "wait 1.5");
		Assert.Null(s.Label("UIOffer/content/OKBtn/Label"));
		s.Run("wait 1");
		string offers = s.Show("UIOffer");
		MatchCollection open = Regex.Matches(offers, @"Table/(\d+)/OKBtn ");
		Assert.Equal(10, open.Count);
		string row = "UIOffer/content/scrollview/Table/" + open[9].Groups[1].Value;
		string team = s.Label(row + "/name");
		int pay = int.Parse(s.Label(row + "/pay"));
		Assert.InRange(pay, 5000, 5900);
		s.Run("click " + row + "/OKBtn");
		Assert.Equal(pay, (int)s.Data.pay);
		Assert.Equal(team, (string)s.Data.team);
		Assert.Equal(team, s.Label("MainMenu/team"));
	}

	[Fact]
	public void TournamentBracketPaysTheChampion()
	{
		Session s = Session.Player();
		// Block 3 answers with wintejin before anything else is checked, and block 0 needs a team.
		s.Run("click MainMenu/menugrid/gamecenterbtn", "click UIGameCenter/content/block3/OKBtn3");
		Assert.Equal(s.Str("wintejin"), s.Toast);
		s.Run("click UIGameCenter/content/block0/OKBtn0");
		Assert.Equal(s.Str("needteam"), s.Toast);
		// The table's strongest team wins most matches, so the player is soon champion.
		s.Data.team = "Crimson Owls";
		EnterUntilChampion(s, "block0/OKBtn0", "UITeamSolo", "Crimson Owls", 1000, 40);
		// Gold was spent to 0 on entry, so 5000 is the prize alone, along with 100 fans and 50
		// ladder points.
		Assert.Equal(1, (int)s.Data.cup[0]);
		Assert.Equal(5000, (int)s.Data.gold);
		Assert.Equal(100, (int)s.Data.fans);
		Assert.Equal(50, (int)s.Data.tiantiRank);
	}

	/// <summary>
	/// Pays the entry and plays the bracket from the open tournament window, again and again within
	/// the bound, until the player is champion; the tournament window is open again at the end.
	/// </summary>
	private static void EnterUntilChampion(Session s, string entry, string bracket, string player, int gold, int bound)
	{
		for (int i = 0; i < bound; i++)
		{
			// Gold is reset each round so the entry fee is expected to leave exactly 0, whatever
			// earlier rounds paid.
			s.Data.gold = gold;
			s.Run("click UIGameCenter/content/" + entry, "wait 2");
			Assert.Equal(0, (int)s.Data.gold);
			// The player takes slot p8. After the first round p4 is filled and p7 is still empty,
			// and 12 s more are allowed for the rest of the bracket.
			Assert.Equal(player, s.Label(bracket + "/content/p8"));
			s.Run("click " + bracket + "/content/OKBtn", "wait 1");
			Assert.NotEqual("", s.Label(bracket + "/content/p4"));
			Assert.Equal("", s.Label(bracket + "/content/p7"));
			s.Run("wait 12");
			// Both the winner label and the champion message must name the player.
			bool champion = s.Label(bracket + "/content/win/Label") == player
				&& s.Label(bracket + "/content/msg3") == string.Format(s.Str("guanjun"), player);
			// The tournament window is reopened before deciding, so the next entry and the caller
			// start from the same screen.
			s.Run("click " + bracket + "/content/endBtn", "wait 2", "click MainMenu/menubtn", "click MainMenu/menugrid/gamecenterbtn");
			if (champion) return;
		}
		Assert.Fail("never champion in " + bound + " entries");
	}

	[Fact]
	public void SoloLeagueNeedsNoTeamAndChampionshipCupOpensTi()
	{
		Session s = Session.Player();
		s.Run("click MainMenu/menugrid/gamecenterbtn");
		// "Ace" is the player's own name, since the solo league takes no team. The league cup adds
		// 2000 to inReward.
		EnterUntilChampion(s, "block1/OKBtn1", "UILeague", "Ace", 500, 400);
		Assert.Equal(1, (int)s.Data.cup[1]);
		Assert.Equal(2000, (int)s.Data.inReward);

		s.Data.team = "Ace Squad";
		s.Data.diamond = 50;
		// The championship costs exactly 50 diamonds; TI, entered once cup[2] is set, costs
		// exactly 200.
		s.Run("click UIGameCenter/content/block2/OKBtn2", "wait 2");
		Assert.Equal(0, (int)s.Data.diamond);
		Assert.Equal(s.Str("championship"), s.Label("UITeamSolo/content/title"));
		s.Run("click UITeamSolo/content/OKBtn", "wait 13", "click UITeamSolo/content/endBtn", "wait 2", "click MainMenu/menubtn", "click MainMenu/menugrid/gamecenterbtn");
		s.Data.cup[2] = 1;
		s.Data.diamond = 200;
		s.Run("click UIGameCenter/content/block3/OKBtn3", "wait 2");
		Assert.Equal(0, (int)s.Data.diamond);
		Assert.Equal(s.Str("ti"), s.Label("UITeamSolo/content/title"));
	}

	[Fact]
	public void SaveAndQuitThenTheNextStartLoadsThePlayer()
	{
		Session s = Session.Player();
		s.Data.gold = 1234;
		// The life button saves and ends the session. A new session on the same prefs file skips
		// login and shows the saved name and gold. A third session then reads 77, so "quit" saves
		// as well.
		s.Run("click MainMenu/menugrid/lifebtn");
		Assert.True(s.Ended);
		Session next = new Session(s.PrefsFile);
		Assert.DoesNotContain("UILogin", next.Show());
		Assert.Equal("Ace", next.Label("MainMenu/name"));
		Assert.Equal("1234", next.Label("MainMenu/msginfo/goldanddiamond/goldbg/gold"));
		next.Data.gold = 77;
		next.Run("quit");
		Assert.Equal(77, (int)new Session(s.PrefsFile).Data.gold);
	}
}
