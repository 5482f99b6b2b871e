/*
 * Checks the game's refusal paths, state gate, research caps, offer locking, click blocking, year
 * rollover, message box timing, table parsing and save reload, each in a fresh Session. Most tests
 * set PlayerData through Session.Data, act by clicking, and then read both the toast and the data.
 * A refusal must show the right string-table toast and also leave the values unchanged, so a
 * refused action that still charged would fail.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void ShortagesRefuseAndSayWhy()
	{
		Session s = Session.Player();
		// A team is set so the game center's blocks can be used. The gold and diamond amounts are
		// below what the two blocks ask for, so both clicks are refused.
		s.Data.team = "Ace Squad";
		s.Data.gold = 999;
		s.Data.diamond = 49;
		s.Run("click MainMenu/menugrid/gamecenterbtn", "click UIGameCenter/content/block0/OKBtn0");
		Assert.Equal(s.Str("needmoney"), s.Toast);
		s.Run("click UIGameCenter/content/block2/OKBtn2");
		Assert.Equal(s.Str("needdiamond"), s.Toast);
		Assert.Equal(999, (int)s.Data.gold);
		Assert.Equal(49, (int)s.Data.diamond);
		// The solo team window must not open after a refused purchase.
		Assert.Null(s.Label("UITeamSolo/content/title"));
		s.Run("click UIGameCenter/dialog/closebtn", "click MainMenu/menubtn", "click MainMenu/menugrid/researchbtn", "click UISelectResearch/content/scrollview/Table/zhibo");
		Assert.Equal(s.Str("needep"), s.Toast);
		// Research with no EP is refused, and zhibolevel stays at 0.
		Assert.Equal(0, (int)s.Data.zhibolevel);
	}

	[Fact]
	public void OnlyAnIdlePlayerStartsSomething()
	{
		Session s = Session.Player();
		dynamic player = s.Instance("PlayerManger");
		Type state = s.Type("PlayerManger+PlayState");
		// Forces the state enum to Note through reflection. CheckPlayerState must then answer
		// false and, after a short wait, show the busynote toast.
		player.state = (dynamic)Enum.Parse(state, "Note");
		Assert.False((bool)player.CheckPlayerState());
		s.Run("wait 0.2");
		Assert.Equal(s.Str("busynote"), s.Toast);
		player.state = (dynamic)Enum.Parse(state, "Idle");
		Assert.True((bool)player.CheckPlayerState());
	}

	[Fact]
	public void ResearchStopsAtTheCapAndNeedsTheFullCost()
	{
		Session s = Session.Player();
		// The maxlevel toasts show that 10 is the cap for skill 0 and hero 0. Team setting 2 is at
		// level 3 with 24 in uiBubble[3], which is one short of its cost.
		s.Data.skillSetting[0] = 10;
		s.Data.herolevel[0] = 10;
		s.Data.teamSetting[2] = 3;
		s.Data.uiBubble[3] = 24;
		s.Run("click MainMenu/menugrid/researchbtn", "click UISelectResearch/content/scrollview/Table/texing",
			"click UIResearchImprove/content/Table/skill/Table/item0/click");
		Assert.Equal(s.Str("maxlevel"), s.Toast);
		s.Run("click UIResearchImprove/content/Table/team/Table/item2/click");
		Assert.Equal(s.Str("needep"), s.Toast);
		Assert.Equal(3, (int)s.Data.teamSetting[2]);
		s.Data.uiBubble[3] = 25;
		s.Run("click UIResearchImprove/content/Table/team/Table/item2/click");
		Assert.Equal(4, (int)s.Data.teamSetting[2]);
		// The accepted upgrade spends all 25, so level 3 to 4 costs exactly 25: 24 is refused, and
		// 25 leaves 0.
		Assert.Equal(0, (int)s.Data.uiBubble[3]);
		s.Run("click UIResearchImprove/dialog/closebtn", "click UISelectResearch/content/scrollview/Table/hero",
			"click UIReseachHero/content/scrollview/Table/1/click");
		Assert.Equal(s.Str("maxlevel"), s.Toast);
		Assert.Equal(10, (int)s.Data.herolevel[0]);
	}

	[Fact]
	public void OffersOfTeamsUnderThirtyAreLockedBelowLadderFiveThousandAndUnlockAtIt()
	{
		Session s = Session.Player();
		s.Data.tiantiRank = 3000;
		s.Run("click MainMenu/findteam", "wait 2.5");
		string offers = s.Show("UIOffer");
		MatchCollection rows = Regex.Matches(offers, @"Table/(\d+)/rank = ");
		Assert.Equal(10, rows.Count);
		foreach (Match row in rows)
		{
			// Row keys under 30 are locked and show a no label instead of an OKBtn. For example,
			// row 12 has no button and row 35 has one.
			bool locked = int.Parse(row.Groups[1].Value) < 30;
			Assert.Equal(!locked, offers.Contains("Table/" + row.Groups[1].Value + "/OKBtn "));
			Assert.Equal(locked, offers.Contains("Table/" + row.Groups[1].Value + "/no = "));
		}
		foreach (Match pay in Regex.Matches(offers, @"/pay = (\d+)"))
			Assert.InRange(int.Parse(pay.Groups[1].Value), 3400, 4300);
		// The ladder is raised to 5000 only in the last of six close-and-reopen rounds, so the
		// final list is built at 5000. RefreshInfoUI makes the menu pick up data changed behind
		// its back.
		for (int i = 0; i < 6; i++)
		{
			if (i == 5) s.Data.tiantiRank = 5000;
			s.Run("click UIOffer/content/OKBtn", "wait 0.5");
			s.Instance("UIMainMenu").RefreshInfoUI();
			s.Run("click MainMenu/findteam", "wait 2.5");
		}
		offers = s.Show("UIOffer");
		Assert.Equal(10, Regex.Matches(offers, @"Table/\d+/OKBtn ").Count);
		Assert.DoesNotContain("/no = ", offers);
	}

	[Fact]
	public void WindowsWithAColliderTakeTheClicksMeantForWhatLiesUnder()
	{
		Session s = Session.Player();
		s.Run("click MainMenu/shopbtn");
		// While the shop window is open, the host refuses a click on the menu button under it, and
		// the grid stays closed.
		Assert.Equal("cannot click MainMenu/menubtn", s.Run("click MainMenu/menubtn").Trim());
		Assert.Null(s.Label("MainMenu/menugrid/sleepbtn/Label"));
		s.Run("click UIShop/dialog/closebtn", "wait 0.5", "click MainMenu/menubtn");
		Assert.NotNull(s.Label("MainMenu/menugrid/sleepbtn/Label"));
		s.Data.phy = 100;
		// After 35 seconds the match is running, so a second press of the game button is refused
		// with busyplay while the match clock stays shown.
		s.Run("click MainMenu/menugrid/gamebtn", "wait 35", "click MainMenu/menubtn", "click MainMenu/menugrid/gamebtn");
		Assert.NotNull(s.Label("UIMiniGame/content/timeM"));
		Assert.Equal(s.Str("busyplay"), s.Toast);
	}

	[Fact]
	public void SleepOnNewYearsEveStartsTheNextYearWithoutPayWhenTeamless()
	{
		Session s = Session.Player();
		// December 31 plus one sleep must give the time label formatted with 2, 1, 1, where a new
		// game shows 1, 1, 1. With no team, gold stays at 5 and inOffer stays 0.
		s.Data.timeMonth = 12;
		s.Data.timeDay = 31;
		s.Data.gold = 5;
		s.Run("click MainMenu/menugrid/sleepbtn", "wait 3");
		Assert.Equal(string.Format(s.Str("time"), 2, 1, 1), s.Label("MainMenu/msginfo/Infobar/time"));
		Assert.Equal(5, (int)s.Data.gold);
		Assert.Equal(0, (int)s.Data.inOffer);
	}

	[Fact]
	public void MessageBoxIsLockedDuringItsEntryAndShowsCloseWithoutButtons()
	{
		Session s = new Session();
		// A plain Session is used so the tutorial can be stepped by hand. The centerBtn click 0.05
		// seconds after the box appears falls within its entry and is ignored. The click after it
		// settles closes the box.
		s.Run("type UILogin/content/name/Label Ace", "click UILogin/content/OKBtn", "wait 2.5", "click UIRank/content/OKBtn",
			"wait 0.05", "click UIMessageBox/content/centerBtn", "wait 0.4");
		Assert.NotNull(s.Label("UIMessageBox/content/scrollview/Label"));
		s.Run("click UIMessageBox/content/centerBtn", "wait 0.4");
		Assert.Null(s.Label("UIMessageBox/content/scrollview/Label"));
		dynamic ui = s.CallStatic("TinyFrameWork.UIManager", "GetInstance");
		// A box shown with only a title and text has no left button and offers its close button
		// instead.
		ui.ShowMessageBox("Title", "Plain");
		s.Run("wait 0.3");
		string box = s.Show("UIMessageBox");
		Assert.Contains("UIMessageBox/dialog/closebtn/Label", box);
		Assert.DoesNotContain("leftBtn", box);
		s.Run("click UIMessageBox/dialog/closebtn", "wait 0.3");
		Assert.Null(s.Label("UIMessageBox/content/scrollview/Label"));
	}

	[Fact]
	public void TablesParseIntoRowsByKeyWithDefaults()
	{
		Session s = new Session();
		dynamic tables = s.Instance("TableManager");
		// Table sizes are 30 heroes, 20 ladder rivals and at least 40 teams.
		Assert.Equal(30, (int)tables.mHeroConfig.Count);
		Assert.Equal(20, (int)tables.mRankConfig.Count);
		Assert.True((int)tables.mTeamConfig.Count >= 40);
		string team = (string)s.CallStatic("TableManager", "GetTeamName", 1);
		// The expected rate is the table value parsed with the invariant culture, multiplied by
		// 1000 and truncated; for example, "0.5" gives 500.
		int rate = (int)(float.Parse((string)tables.mTeamConfig["1"]["rate"], CultureInfo.InvariantCulture) * 1000);
		Assert.Equal(rate, s.CallStatic("TableManager", "GetTeamWinRate", team));
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE uses a comma as its decimal separator, so this checks that GetTeamWinRate parses
		// the same under it. The finally block restores the culture for later tests.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Assert.Equal(rate, s.CallStatic("TableManager", "GetTeamWinRate", team));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		// An unknown team falls back to a rate of 500, and an unknown string key gives null.
		Assert.Equal(500, s.CallStatic("TableManager", "GetTeamWinRate", "No Such Team"));
		Assert.Null(s.Str("no such key"));
	}

	[Fact]
	public void SavedRivalsReplaceTheSeededOnes()
	{
		Session s = Session.Player();
		// The edited score must survive a quit and a new Session on the same prefs file. The count
		// staying at 20 shows that saved rivals replace the seeded list and are not appended to
		// it.
		s.Data.mRankCompany[0].score = 12345;
		s.Run("quit");
		Session next = new Session(s.PrefsFile);
		Assert.Equal(20, (int)next.Data.mRankCompany.Count);
		Assert.Equal(12345, (int)next.Data.mRankCompany[0].score);
	}
}
