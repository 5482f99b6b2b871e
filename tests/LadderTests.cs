/*
 * Drives the leaderboard and ranked-match screens through a Session by typing host commands, then
 * reads back labels, sprites and the player's data to check where the player is placed and how the
 * ladder moves. Every test starts from Session.Player, so the login and tutorial have already run
 * and the main menu is open. Scores takes a snapshot of the rival scores so they can be compared
 * across a refresh. Sprite pulls out the bracketed sprite name that show prints after a path. The
 * waits set the game clock, so their lengths are part of each check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs 7 and 8: the leaderboard and ranked matches.</summary>
public class LadderTests
{
	/// <summary>
	/// Copies each rival's score into a plain list, so later comparisons use a snapshot and not the
	/// live data that a refresh rewrites.
	/// </summary>
	private static List<int> Scores(Session s)
	{
		List<int> scores = new List<int>();
		foreach (dynamic c in s.Data.mRankCompany) scores.Add((int)c.score);
		return scores;
	}

	[Fact]
	public void LeaderboardListsTwentyRivalsAndPlacesThePlayer()
	{
		Session s = Session.Player();
		List<int> before = Scores(s);
		// Storing an hour other than the current one as the last refresh hour makes opening the
		// board reroll the rivals, which the next assertions expect. At 23:00 the modulo wraps the
		// stored hour to 0.
		s.SetStatic("TinyFrameWork.UIRank", "mLastRefreshRankHour", (DateTime.Now.Hour + 1) % 24);
		s.Run("click MainMenu/rankbtn", "wait 0.3");
		List<int> after = Scores(s);
		// Sorting both lists compares the scores as sets, so only changed values pass the
		// inequality and a mere reordering does not.
		Assert.NotEqual(before.OrderBy(x => x), after.OrderBy(x => x));
		// Twenty rivals each moved by -500 to 499 bound the total change; for example, all twenty
		// at +499 sum to +9980.
		Assert.InRange(after.Sum() - before.Sum(), -500 * 20, 499 * 20);
		string board = s.Show("UIRank");
		// Exactly twenty name rows are shown. A fresh player ranked 21 or lower sits below all of
		// them, and the first name path printed is row 1.
		Assert.Equal(20, Regex.Matches(board, @"Table/\d+/name = ").Count);
		Assert.InRange(int.Parse(s.Label("UIRank/content/myinfo/rank")), 21, int.MaxValue);
		Assert.Equal("UIRank/content/scrollview/Table/1/name", Regex.Match(board, @"\S+/name").Value);

		s.Run("click UIRank/dialog/closebtn", "wait 0.3");
		// A ladder value one below the fifth listed score puts the player at row 6. The cash
		// checks show that rows 5 and 7 hold after[4] and after[5], so mRankCompany is kept in
		// board order.
		s.Data.tiantiRank = after[4] - 1;
		s.Run("click MainMenu/rankbtn", "wait 0.3");
		Assert.Equal("Ace", s.Label("UIRank/content/scrollview/Table/6/name"));
		Assert.Equal("6", s.Label("UIRank/content/myinfo/rank"));
		Assert.Equal(after[4].ToString(), s.Label("UIRank/content/scrollview/Table/5/cash"));
		Assert.Equal(after[5].ToString(), s.Label("UIRank/content/scrollview/Table/7/cash"));
		s.Run("click UIRank/dialog/closebtn", "wait 0.3");
		// Label returns null once the board is closed, because its time label is no longer shown.
		Assert.Null(s.Label("UIRank/content/time"));
	}

	/// <summary>
	/// Returns the word inside the square brackets after the exact path, or an empty string when
	/// the path is absent. Regex.Escape keeps any regex characters in the path literal.
	/// </summary>
	private static string Sprite(string screen, string path)
	{
		return Regex.Match(screen, Regex.Escape(path) + @" \[(\w*)\]").Groups[1].Value;
	}

	[Fact]
	public void FirstRankedMatchPlacesThePlayer()
	{
		Session s = Session.Player();
		// The later check expects 80 after one ranked match, so starting a match costs 20 energy.
		s.Data.phy = 100;
		s.Run("click MainMenu/menugrid/gamebtn", "wait 1");
		string draft = s.Show("UISelectHero/content/heropanel");
		string banned = Sprite(draft, "heropanel/ban1/hero2/icon");
		s.Run("click UISelectHero/content/scrollview/Table/" + banned);
		Assert.Equal(s.Str("hero_ban"), s.Toast);
		// Takes the two lowest ids from 1 to 30 that appear in no bracket on the draft panel. For
		// example, if [1] and [3] are shown, free is {2, 4}. The closing bracket stops [1] from
		// matching [12].
		int[] free = Enumerable.Range(1, 30).Where(h => !draft.Contains("[" + h + "]")).Take(2).ToArray();
		s.Run("click UISelectHero/content/scrollview/Table/" + free[0], "click UISelectHero/content/scrollview/Table/" + free[1], "wait 3.2");
		Assert.Equal(80, (int)s.Data.phy);
		Assert.Equal(free[0].ToString(), Sprite(s.Show("UIMiniGame"), "Table0/item0/icon"));
		s.Run("wait 20");
		Assert.NotEqual("00", s.Label("UIMiniGame/content/timeM"));
		// Lets the clock run for up to 20 more seconds until the result's OK label appears.
		Session.WaitFor(s, "UIMiniGame/content/result/OKBtn/Label", 20);
		string result = Sprite(s.Show("UIMiniGame"), "UIMiniGame/content/result");
		Assert.Contains(result, new[] { "wins", "fail" });
		s.Run("click UIMiniGame/content/result/OKBtn", "wait 0.5");
		int rank = s.Data.tiantiRank;
		// The first ranked match sets the ladder from its result: 2800 to 3199 after a win, or
		// 2400 to 2799 after a loss.
		Assert.InRange(rank, result == "wins" ? 2800 : 2400, result == "wins" ? 3199 : 2799);
		Assert.Equal(string.Format(s.Str("tiantifirst"), rank), s.Label("UIMessageBox/content/scrollview/Label"));
		s.Run("click UIMessageBox/content/centerBtn", "wait 0.5");
		// Closing the placement box leads straight to the rate prompt.
		Assert.Equal(s.Str("rate_content"), s.Label("UIMessageBox/content/scrollview/Label"));
		Assert.Equal(rank.ToString(), s.Label("MainMenu/msginfo/Infobar/rank"));
		// With both boxes handled, the player is back in Idle, the only state in which new
		// activities start.
		Assert.Equal("Idle", s.Instance("PlayerManger").state.ToString());
	}

	[Fact]
	public void RankedMatchOnTimeOutMovesTheLadder()
	{
		// The prefs file is written before the host starts and reads it. Storing today's day as
		// rateday is what the later null check relies on to expect no rate box.
		Session s = Session.Player(beforeStart: t => System.IO.File.WriteAllText(t.PrefsFile, "{\"rateday\":\"" + DateTime.Now.Day + "\"}"));
		s.Data.phy = 100;
		s.Data.tiantiRank = 3000;
		// No hero is picked, so the draft runs out on its own. The next check still expects an
		// icon in the first slot.
		s.Run("click MainMenu/menugrid/gamebtn", "wait 31", "wait 3");
		Assert.NotEqual("", Sprite(s.Show("UIMiniGame"), "Table0/item0/icon"));
		Session.WaitFor(s, "UIMiniGame/content/result/OKBtn/Label", 40);
		s.Run("wait 11");
		// Reads the result from the game's log. A win moves the ladder from 3000 up by 23 to 26,
		// and a loss moves it down by 23 to 25.
		bool won = s.Log.ToString().Contains("game result 1");
		int diff = (int)s.Data.tiantiRank - 3000;
		if (won) Assert.InRange(diff, 23, 26);
		else Assert.InRange(diff, -25, -23);
		Assert.Null(s.Label("UIMessageBox/content/scrollview/Label"));

		s.Data.phy = 100;
		// Reopening the game button with fresh energy must show the draft tick again and not the
		// match clock.
		s.Run("click MainMenu/menubtn", "click MainMenu/menugrid/gamebtn", "wait 1");
		Assert.NotNull(s.Label("UISelectHero/content/tick"));
		Assert.Null(s.Label("UIMiniGame/content/timeM"));
	}

	[Fact]
	public void ClosingTheDraftBeforeAPickGivesTheQuitBox()
	{
		Session s = Session.Player();
		s.Data.phy = 100;
		s.Run("click MainMenu/menugrid/gamebtn", "wait 3");
		string draft = s.Show("UISelectHero/content/heropanel");
		// Finds the first hero id on either side's slots 1 to 4; Groups[2] is the digits inside
		// the brackets.
		string taken = Regex.Match(draft, @"(my|other)hero/hero[1-4]/icon \[(\d+)\]").Groups[2].Value;
		s.Run("click UISelectHero/content/scrollview/Table/" + taken);
		Assert.Equal(s.Str("hero_pick"), s.Toast);
		s.Run("click UISelectHero/dialog/closebtn", "wait 0.5");
		Assert.Equal(s.Str("quitgame"), s.Label("UIMessageBox/content/scrollview/Label"));
		Assert.Null(s.Label("UISelectHero/content/tick"));
		// Leaving before any pick costs no energy and shows the quit box instead of the tick.
		Assert.Equal(100, (int)s.Data.phy);
		s.Run("click UIMessageBox/dialog/closebtn", "wait 0.5", "click MainMenu/menubtn", "click MainMenu/menugrid/gamebtn", "wait 2");
		int tick = int.Parse(s.Label("UISelectHero/content/tick"));
		s.Run("wait 5");
		// Five seconds of waiting lower the tick by exactly five, so it counts down in whole
		// seconds.
		Assert.Equal(tick - 5, int.Parse(s.Label("UISelectHero/content/tick")));
	}
}
