/*
 * Checks language selection, sound playback, notice toasts, tween receivers, the viewport camera,
 * and the GameCommon and Helpers utilities by calling the game's types directly through reflection
 * and dynamic. Types come from Session.Type, so objects built with Activator.CreateInstance live
 * in the game's own load context and share its statics. Each test either reads labels after waits
 * or compares helper results against table data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs 18 to 23: language, sound, notices, tween receivers, viewport camera and helpers.</summary>
public class SystemTests
{
	[Fact]
	public void ChineseSystemLanguageGivesChineseTextsAndNames()
	{
		Session s = new Session(lang: "zh_CN.UTF-8");
		// The first click with an empty name produces the toast that is checked in Chinese.
		s.Run("click UILogin/content/OKBtn", "type UILogin/content/name/Label Ace", "click UILogin/content/OKBtn");
		dynamic table = s.Instance("TableManager").mStringConfig;
		Assert.Equal((string)table["nameempty"]["cn"], s.Toast);
		// The toast must contain at least one character from the CJK Unified Ideographs range.
		Assert.Matches("[\u4e00-\u9fff]", s.Toast);
		dynamic rivals = s.Instance("TableManager").mRankConfig;
		string first = s.Label("UIRank/content/scrollview/Table/1/name");
		// The first rival's name must be one of the rank table's cn_name values.
		Assert.Contains(first, ((IEnumerable)rivals.Values).Cast<dynamic>().Select(r => (string)r["cn_name"]));
		Assert.Equal("Chinese", (string)s.Static("Localization", "language"));
	}

	[Fact]
	public void SoundsPlayByNameAndBackgroundMusicMovesOn()
	{
		Session s = new Session();
		Assert.Contains("audio: play notificationTyping", s.Log.ToString());
		// An unknown sound name leaves no play line in the log.
		s.Instance("SoundManager").PlaySound("nosuchsound");
		s.Run("wait 7");
		string log = s.Log.ToString();
		Assert.DoesNotContain("nosuchsound", log);
		// Over startup plus 7 seconds, exactly three background tracks start.
		Assert.InRange(Regex.Matches(log, "audio: play bg[01]").Count, 3, 3);
	}

	[Fact]
	public void NoticesShowTheNewestFirstAndFade()
	{
		Session s = Session.Player();
		dynamic menu = s.Instance("UIMainMenu");
		// A zero amount is not listed. The newest notice takes msg0 and pushes the previous one to
		// msg1, and negative and positive amounts get different color tags.
		menu.ShowMsgInfoToast(0L, "Nothing");
		menu.ShowMsgInfoToast(500L, "Salary");
		menu.ShowMsgInfoToast(-20L, "Fee");
		s.Run("wait 1");
		Assert.Equal("[ff0e0e]-20[-]", s.Label("MainMenu/msginfo/msg0/value"));
		Assert.Equal("Fee", s.Label("MainMenu/msginfo/msg0/name"));
		Assert.Equal("[2aa516]500[-]", s.Label("MainMenu/msginfo/msg1/value"));
		Assert.Null(s.Label("MainMenu/msginfo/msg2/value"));
		// Six seconds later the notices have faded, and a new one starts alone at msg0.
		s.Run("wait 6");
		Assert.Null(s.Label("MainMenu/msginfo/msg0/value"));
		menu.ShowMsgInfoToast(7L, "Bonus");
		s.Run("wait 1");
		Assert.Equal("[2aa516]7[-]", s.Label("MainMenu/msginfo/msg0/value"));
		Assert.Null(s.Label("MainMenu/msginfo/msg1/value"));

		s.Data.phy = 100;
		s.Run("click MainMenu/menugrid/gamebtn", "wait 35");
		dynamic game = s.Static("TinyFrameWork.UIMiniGame", "Instance");
		// Battle toasts also put the newest first, and they are gone within 5.5 seconds.
		game.ShowBattleToast("First blood");
		game.ShowBattleToast("Tower down");
		s.Run("wait 1");
		Assert.Equal("Tower down", s.Label("UIMiniGame/content/Table/msg0/name"));
		Assert.Equal("First blood", s.Label("UIMiniGame/content/Table/msg1/name"));
		s.Run("wait 5.5");
		Assert.Null(s.Label("UIMiniGame/content/Table/msg0/name"));
	}

	[Fact]
	public void TweenReceiversPassTheValueOn()
	{
		Session s = Session.Player();
		dynamic gold = s.CallStatic("GameCommon", "FindObject", s.CallStatic("GameCommon", "FindUI", "MainMenu"), "gold");
		// Sending 2.9 writes "2" to the label, so the value is truncated and not rounded.
		gold.SendMessage("OnValueChange", 2.9f);
		Assert.Equal("2", (string)s.Component(gold, "UILabel").text);
		// DoPhyAnimation(60) moves the slider to 0.6, which maps a 0 to 100 value onto 0 to 1.
		s.Instance("UIMainMenu").DoPhyAnimation(60);
		s.Run("wait 1.3");
		Assert.Equal(0.6f, (float)s.Instance("UIMainMenu").mPhySlider.value, 3);
		dynamic mask = Activator.CreateInstance(s.Type("UnityEngine.GameObject"), "mask");
		mask.AddComponent(s.Type("UISprite"));
		mask.AddComponent(s.Type("OnMaskVauleChange"));
		mask.SendMessage("OnValueChange", 0.25f);
		Assert.Equal(0.25f, (float)s.Component(mask, "UISprite").fillAmount);
	}

	[Fact]
	public void ViewportFitsTheCameraBetweenTwoCorners()
	{
		Session s = new Session();
		Type gameObject = s.Type("UnityEngine.GameObject"), vector = s.Type("UnityEngine.Vector3");
		dynamic cam = Activator.CreateInstance(gameObject, "viewport");
		dynamic camera = cam.AddComponent(s.Type("UnityEngine.Camera"));
		dynamic viewport = cam.AddComponent(s.Type("UIViewport"));
		dynamic topLeft = Activator.CreateInstance(gameObject, "topLeft");
		dynamic bottomRight = Activator.CreateInstance(gameObject, "bottomRight");
		topLeft.transform.position = (dynamic)Activator.CreateInstance(vector, -2f, 1f, 0f);
		bottomRight.transform.position = (dynamic)Activator.CreateInstance(vector, 2f, -1f, 0f);
		viewport.topLeft = topLeft.transform;
		viewport.bottomRight = bottomRight.transform;
		viewport.fullSize = 10f;
		s.Run("wait 0.1");
		// With corners at (-2, 1) and (2, -1) and a fullSize of 10, the camera rect is expected at
		// 0.375, 0.4 with a size of 0.25 by 0.2, and the orthographic size at 2.
		Assert.Equal(Activator.CreateInstance(s.Type("UnityEngine.Rect"), 0.375f, 0.4f, 0.25f, 0.2f), camera.rect);
		Assert.Equal(2f, (float)camera.orthographicSize, 3);
		// Deactivating a corner disables the camera.
		topLeft.SetActive(false);
		s.Run("wait 0.1");
		Assert.False((bool)camera.enabled);
	}

	[Fact]
	public void HelpersFindFormatAndDraw()
	{
		Session s = Session.Player();
		Type helpers = s.Type("Helpers");
		object heroes = s.Instance("TableManager").mHeroConfig;
		// Finds the overload that takes the table type plus the argument types, then passes the
		// table as the first argument.
		object Call(string name, params object[] args) =>
			helpers.GetMethod(name, new[] { heroes.GetType() }.Concat(args.Select(a => a.GetType())).ToArray()).Invoke(null, new[] { heroes }.Concat(args).ToArray());
		Assert.Equal(30, ((List<string>)Call("GetRowKeys")).Count);
		Assert.Equal(new List<string> { "name", "name_cn", "kezhi" }, (List<string>)Call("GetCloumnKeys"));
		// GetValue with row 2 gives hero 3's name, so row indexes count from 0 over keys that
		// start at "1".
		Assert.Equal(s.CallStatic("TableManager", "GetHeroName", 3), Call("GetValue", 2, 0));
		Assert.Equal(((dynamic)heroes)["3"]["kezhi"], Call("GetValue", "3", 2));
		Assert.Equal("3", Call("GetRow", 2));
		Assert.Equal("kezhi", Call("GetColumn", 2));
		// Key "5" is at index 4, and an unknown key gives -1.
		Assert.Equal(4, Call("GetRowIndex", "5"));
		Assert.Equal(-1, Call("GetRowIndex", "none"));

		dynamic menu = s.CallStatic("GameCommon", "FindUI", "MainMenu");
		Assert.Null(s.CallStatic("GameCommon", "FindUI", "none"));
		// FindObject searches by name under the given root, and the first "cnt" it finds sits
		// under bug.
		Assert.Equal("bug", (string)((dynamic)s.CallStatic("GameCommon", "FindObject", menu, "cnt")).transform.parent.name);
		MethodInfo findComponent = s.Type("GameCommon").GetMethod("FindComponet").MakeGenericMethod(s.Type("UILabel"));
		Assert.Equal("0", (string)((dynamic)findComponent.Invoke(null, new object[] { menu, "fans" })).text);
		// SetUIText returns true when the named object exists and false otherwise.
		Assert.True((bool)s.CallStatic("GameCommon", "SetUIText", menu, "findteam", "Join"));
		Assert.False((bool)s.CallStatic("GameCommon", "SetUIText", menu, "none", "Join"));
		Assert.Equal("Join", s.CallStatic("GameCommon", "GetUIText", (object)menu.transform.Find("findteam").gameObject));
		// A hidden shop button cannot be clicked. After it is shown again, SetButtonEnable with
		// false also blocks clicks, and it returns false for an object that has no button.
		s.CallStatic("GameCommon", "SetUIVisiable", menu, false, new[] { "shopbtn" });
		Assert.Contains("cannot click", s.Run("click MainMenu/shopbtn"));
		s.CallStatic("GameCommon", "SetUIVisiable", menu, true, new[] { "shopbtn" });
		Assert.True((bool)s.CallStatic("GameCommon", "SetButtonEnable", (object)menu.transform.Find("shopbtn").gameObject, false));
		Assert.Contains("cannot click", s.Run("click MainMenu/shopbtn"));
		Assert.False((bool)s.CallStatic("GameCommon", "SetButtonEnable", (object)menu.transform.Find("name").gameObject, false));

		Assert.Null(s.CallStatic("GameCommon", "LoadPrefabs", "none"));
		dynamic bubble = s.CallStatic("GameCommon", "LoadAndInstantiatePrefabs", menu, "circle");
		Assert.Equal("MainMenu", (string)bubble.transform.parent.name);

		// With the flag set to true, the text has no color tags; with false, positive and negative
		// amounts are wrapped in tags. 2500000000 shortens to 2500M, and -1500 with true shortens
		// to -1.5K.
		Assert.Equal("1500", s.CallStatic("GameCommon", "GetGoldString", 1500L, true));
		Assert.Equal("[ff0e0e]-20[-]", s.CallStatic("GameCommon", "GetGoldString", -20L, false));
		Assert.Equal("-1.5K", s.CallStatic("GameCommon", "GetGoldString", -1500L, true));
		Assert.Equal("[2aa516]2500M[-]", s.CallStatic("GameCommon", "GetGoldString", 2500000000L, false));
		// Float2string(1.2345, 3) keeps three digits in all, giving "1.23".
		Assert.Equal("1.23", s.CallStatic("GameCommon", "Float2string", 1.2345f, 3));

		// Asking for 5 values from 1 to 4 exclusive returns each of 1, 2 and 3 once, in any order.
		List<int> drawn = (List<int>)s.CallStatic("GameCommon", "RandomList", 5, 1, 4);
		Assert.Equal(new[] { 1, 2, 3 }, drawn.OrderBy(x => x));
		Assert.InRange((int)s.CallStatic("GameCommon", "CreateRandom", 100, 0.1f, 0.2f), 106, 122);
		int[] deck = { 1, 2, 3, 4, 5 };
		// Shuffle reorders the array in place and keeps the same elements.
		s.CallStatic("GameCommon", "Shuffle", deck);
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, deck.OrderBy(x => x));

		s.Data.gold = 0;
		s.Data.pay = 29;
		s.Instance("GameManger").AddDayMoney();
		s.Data.pay = 3000;
		s.Instance("GameManger").AddDayMoney();
		// One AddDayMoney call with pay 29 and one with pay 3000, starting from 0, leave gold at
		// 100.
		Assert.Equal(100, (int)s.Data.gold);
	}
}
