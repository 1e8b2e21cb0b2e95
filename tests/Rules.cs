/*
 * Tests for the game rules: difficulty scoring, home-screen popup order, continue prices and the
 * video continue, shields and respawns, the time cap, the skin collection shop, lives, maze
 * generation and editor JSON. Each test starts a Game with pref name and value pairs, then moves
 * time forward with Wait or "wait" commands. Assertions read prefs, UI text and which objects are
 * active.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;
using static Game;

// The rules the jobs rest on
public class Rules
{
	[Theory] // level, stored skill, time left, restarts, obstacle hits, laser hits -> skill scored, stored after
	[InlineData(19, 0, 90, 0, 0, 0, 3, 1)]   // 12 of 12 points: one step up only
	[InlineData(19, 2, 90, 0, 0, 0, 3, 2)]   // held at 2
	[InlineData(19, 2, 0, 5, 9, 10, 0, 1)]   // hits clamped to the totals, restarts below zero: one step down
	[InlineData(0, 0, 20, 3, 0, 0, 1, 1)]    // no obstacles or lasers: out of 6 points
	public void DifficultyScoresAndMovesOneStep(int level, int stored, float time, int restarts, int obstacles, int lasers, int skill, int after)
	{
		// The prefs come as name and value pairs after the scene name.
		using var g = new Game("Level", "currentLevel", level, "skillLevel", stored, "restarts", restarts);
		var d = Engine.difficulty;
		(d.currentTime, d.currentObstacles, d.currentLaserHits) = (time, obstacles, lasers);
		d.SetSkillLevel();
		// skillLevel is the scored value; the stored pref moves at most one step toward it, as the
		// first two rows show.
		Assert.Equal((skill, after), (d.skillLevel, Pref("skillLevel")));
	}

	/// <summary>
	/// The assertion compares the active state of all four popups, so any extra popup fails the
	/// test as well as a missing one.
	/// </summary>
	static readonly string[] Popups = { "BoosterRewardWindow", "DailyCollect", "UnlimitedLivesWindow", "RateWindow" };

	[Theory] // level, back from a won level, prefs -> popup, its button, popup on the next visit, a pref after
	[InlineData(5, false, new object[] { "lastDay", 0 }, "BoosterRewardWindow", "CollectBoosterReward", "DailyCollect", "booster1", 3)]
	[InlineData(5, false, new object[] { "lastReward", 5, "lastDay", 0, "daysPassed", 7 }, "DailyCollect", "DailyCollect", null, "coins", 100)]
	[InlineData(2, false, new object[] { "lastReward", 2, "lastDay", 0, "daysPassed", 1 }, "DailyCollect", "DailyCollect", null, "booster0", 1)]
	[InlineData(1, false, new object[0], "UnlimitedLivesWindow", "CloseUnlimited", null, "LivesLeft", 10)]
	[InlineData(4, false, new object[] { "lastDayInfi", 0 }, "Friday", "CloseUnlimited", null, null, 0)]
	[InlineData(3, true, new object[0], "RateWindow", "RateNo", null, "coins", 102)]
	[InlineData(10, true, new object[] { "lastRateLevel", 3 }, "RateWindow", "RateNo", null, "lastRateLevel", 10)]
	[InlineData(3, false, new object[0], null, null, null, null, 0)]
	public void HomePopupsComeByPriorityEachOnce(int level, bool won, object[] prefs, string popup, string button, string next, string key, int value)
	{
		// The "Friday" row is resolved at run time: the unlimited-lives window is expected only on
		// a Friday.
		if (popup == "Friday") popup = DateTime.Now.DayOfWeek == DayOfWeek.Friday ? "UnlimitedLivesWindow" : null;
		using var g = new Game(null, prefs.Concat(new object[] { "currentLevel", level }).ToArray());
		// Home is visited twice, first expecting popup and then next; null means no popup, and the
		// scroll animation is expected to play instead.
		foreach (var shown in new[] { popup, next })
		{
			(LevelEngine.LevelEnded, LevelEngine.Artefacts) = (won, 1);
			EngineHost.Load("Home");
			g.Wait(7);
			Assert.Equal(Popups.Select(p => p == shown), Popups.Select(On));
			Assert.Equal(shown == null, Get<Animation>("StagesScroll").playCount > 0);
			if (shown != null) g.Do("click " + button, "wait 3.5");
		}
		// The pref is checked after both visits. For example, collecting the booster reward leaves
		// booster1 at 3.
		if (key != null) Assert.Equal(value, Pref(key));
	}

	[Fact]
	public void ContinuePriceGrowsAndBarGoesGreenYellowRed()
	{
		using var g = Play(1, "coins", 2000);
		var (bar, handle) = (Get<Scrollbar>("ContinueBar"), Get<Image>("ContinueHandle"));
		// The wait of 45.1 seconds runs to the first continue offer.
		g.Wait(45.1f);
		foreach (var price in new[] { "300", "600", "900" })
		{
			Assert.Equal(price, Txt("ContinueCost"));
			// Select is lazy, so the waits run only when ToArray drives them. Each 1.5-second step
			// shrinks the bar by 0.2, from 0.8 green through yellow to 0.2 red.
			var seen = new[] { 1, 2, 3, 4 }.Select(_ => { g.Wait(1.5f); return (Math.Round(bar.size, 2), handle.color); });
			Assert.Equal(new[] { (0.8, Color.green), (0.6, Color.yellow), (0.4, Color.yellow), (0.2, Color.red) }, seen.ToArray());
			g.Do("click ContinueYes");
			Assert.Equal((1f, Color.green), (bar.size, handle.color));
			g.Wait(14.1f);
		}
		// The three purchases cost 300 + 600 + 900, so coins drop from 2000 to 200 and the next
		// price is 1200.
		Assert.Equal((200, "14", "1200"), (Pref("coins"), Txt("RespawnsText"), Txt("ContinueCost")));
	}

	[Theory] // ad ready, lucky draw, ads bought off -> video offered
	[InlineData(true, true, false, true)]
	[InlineData(false, true, false, false)]
	[InlineData(true, false, false, false)]
	[InlineData(true, true, true, false)]
	public void VideoContinueOnlyWithAnAdOnceALevel(bool ready, bool lucky, bool adsOff, bool video)
	{
		// Comparison binds before equality, so the search finds the first seed whose draw from 0
		// to 9 is above 5 exactly when lucky is true. Reseeding with it makes the draw
		// predictable.
		int seed = Enumerable.Range(0, 100).First(s => { Random.InitState(s); return Random.Range(0, 10) > 5 == lucky; });
		using var g = Play(1, adsOff ? new object[] { "ADS", 1 } : new object[0]);
		AdinCube.Rewarded.SetReadyForTest(ready);
		Random.InitState(seed);
		g.Wait(45.1f);
		// The video and coin buttons are never offered together.
		Assert.Equal((video, !video), (On("ContinueVideo"), On("ContinueYes")));
		if (!video) return;
		Assert.Equal("Watch a video to get 10 more seconds!", Txt("ContinueMessage"));
		g.Do("click ContinueVideo");
		Assert.True(g.Logged("rewarded video shown"));
		AdinCubeRewardedEventManager.CompleteForTest();
		AdinCube.Rewarded.SetReadyForTest(true);
		// Reseeding gives the same lucky draw again, so the coins-only offer 10 seconds later
		// shows that the video is refused for the rest of the level.
		Random.InitState(seed);
		g.Wait(4.1f);
		Assert.Equal(("10s", "5"), (Txt("TimerText"), Txt("RespawnsText")));
		g.Wait(10);
		Assert.Equal((true, false), (On("ContinueYes"), On("ContinueVideo")));
	}

	[Fact]
	public void ShieldsTakeFourHitsThenEachHitCostsARespawn()
	{
		// The booster switch is static, so it is set before the game starts, along with one
		// booster1 in the prefs.
		BoostersScript.enabledBoosters[1] = true;
		using var g = Play(19, "booster1", 1);
		var image = Get<Image>("DamageImage");
		string Played() => string.Join("", Enumerable.Range(0, 4).Select(k => Get<Animation>("Shield" + k).playCount));
		Assert.Equal(new Color(1, 0.9f, 0, 1), image.color);
		// Two touches with no pause between them play only one shield, so the next hits are spaced
		// 1.3 seconds apart.
		g.Do("touch NormalObstacle", "touch NormalObstacle");
		Assert.Equal(("0001", "Shield!"), (Played(), Txt("DamageText")));
		for (int i = 0; i < 3; i++) g.Do("wait 1.3", "touch NormalObstacle");
		Assert.Equal(("1111", "5"), (Played(), Txt("RespawnsText")));
		Obj("Player").transform.position = new Vector3(5, 1, 5);
		g.Do("wait 1.3", "touch NormalObstacle", "wait 1");
		// Once the shields are gone, a hit costs one respawn, turns the image red and moves the
		// player from (5, 1, 5) back to (1, 1, -2).
		Assert.Equal(("4", Color.red, "(1.0, 1.0, -2.0)"), (Txt("RespawnsText"), image.color, Obj("Player").transform.position.ToString()));
		// Staying in the laser for 3.2 seconds takes the respawns from 4 down to 1.
		g.Do("wait 0.3", "touch Laser", "wait 3.2", "leave Laser");
		Assert.Equal("1", Txt("RespawnsText"));
	}

	[Fact]
	public void AddedTimeNeverPassesTheLevelTime()
	{
		using var g = Play(3);
		g.Do("touch Energy", "wait 0.02");
		Assert.Equal("50s", Txt("TimerText"));
		// After about 20.3 seconds of a 50-second level, adding 5 seconds gives 35s.
		g.Do("wait 20.3", "send LevelEngine AddGameTime 5", "wait 0.02");
		Assert.Equal("35s", Txt("TimerText"));
		g.Do("send LevelEngine AddGameTime 100", "wait 0.02");
		Assert.Equal("50s", Txt("TimerText"));
	}

	[Fact]
	public void CollectionShowsUnlockedAndNextAndSellsForCoinsOnly()
	{
		using (var g = new Game("Home", "unlockedItems", 3, "selectedItem", 2, "medals", 5, "coins", 700))
		{
			g.Do("click OpenCollection");
			// With unlockedItems 3, buttons 0 to 3 show, and skin 3 stays locked while only 5 of
			// its 12 medals are held.
			Assert.Equal((false, true, false, false), (On("Badge2"), On("SkinButton3"), On("SkinButton4"), Get<Button>("SelectSkin3").interactable));
			Assert.Equal(("Select", "Select", "Selected", "   5/12"), (Txt("SkinButton0"), Txt("SkinButton1"), Txt("SkinButton2"), Txt("SkinButton3")));
			Assert.Equal(("20s", "6", "20%"), (Txt("Skin3Stat0"), Txt("Skin3Stat1"), Txt("Skin3Stat2")));
			PlayerPrefs.SetInt("medals", 12);
			g.Do("click CloseCollection", "click OpenCollection");
			Assert.Equal("   750", Txt("SkinButton3"));
			g.Do("click SelectSkin3");
			// A price of 750 with only 700 coins leaves every pref unchanged and no unlock popup.
			Assert.Equal((3, 700, 12, false), (Pref("unlockedItems"), Pref("coins"), Pref("medals"), On("UnlockPopup")));
			PlayerPrefs.SetInt("coins", 800);
			g.Do("click SelectSkin3");
			// The purchase takes 750 of the 800 coins and resets medals to 0.
			Assert.Equal((4, 50, 0, 3), (Pref("unlockedItems"), Pref("coins"), Pref("medals"), Pref("selectedItem")));
			Assert.Equal(("20s", "6", "20%"), (Txt("UnlockStat0"), Txt("UnlockStat1"), Txt("UnlockStat2")));
			g.Do("click SelectSkin0");
			Assert.Equal(("Selected", "Select", 0, "Skin0"), (Txt("SkinButton0"), Txt("SkinButton3"), Pref("selectedItem"), Get<Collections_Controller>("Collections").ballMat.mainTexture.name));
		}
		using (var g = new Game("Home", "unlockedItems", 6, "medals", 99))
		{
			g.Do("click OpenCollection", "click UnlockNew", "wait 1");
			// UnlockNew opens every button from 0 to 5 when unlockedItems is 6.
			Assert.All(Enumerable.Range(0, 6), i => Assert.True(On("SkinButton" + i)));
			Assert.Equal(("Selected", "Select", false), (Txt("SkinButton0"), Txt("SkinButton5"), On("Badge2")));
		}
		using (var g = new Game("Home", "unlockedItems", 2))
		{
			SmartLocalization.LanguageManager.Instance.ChangeLanguage("es-ES"); // as a level in Spanish leaves it
			g.Do("click OpenCollection", "click SelectSkin1", "click CloseCollection", "click OpenCollection");
			Assert.Equal(("Elegir", "Elegido"), (Txt("SkinButton0"), Txt("SkinButton1")));
		}
	}

	[Fact]
	public void LivesTakenAndGivenBackUnlessUnlimited()
	{
		using (var g = Play(1, "LivesLeft", 2, "UnlimitedLivesEnd", DateTime.Now.AddMinutes(5).Ticks.ToString()))
		{
			// While UnlimitedLivesEnd lies in the future, no life is taken and the counter shows
			// the infinity sign.
			Assert.Equal((2, "\u221e"), (Pref("LivesLeft"), Txt("LivesText")));
			g.Do("click Pause", "click OpenQuit", "click QuitButton", "wait 1.2");
			Assert.Equal(("Unlimited lives: no life lost", "InfiniteHeart"), (Txt("LostLifeText"), Get<Image>("BrokenHeart").sprite.name));
			PlayerPrefs.SetInt("LivesLeft", 0);
			g.Do("click Restart");
			Assert.True(On("PlayWindow"));
		}
		using (var g = Play(2, "LivesLeft", 1, "UnlimitedLivesEnd", DateTime.Now.AddMinutes(-1).Ticks.ToString()))
		{
			// With expired unlimited lives, one life is spent on start, leaving 0. A second play
			// then opens LivesWindow.
			Assert.Equal("0", Txt("LivesText"));
			g.Do("click Pause", "click OpenQuit", "click QuitButton", "click Restart", "wait 0.4", "click PlayButton");
			Assert.Equal((true, false), (On("LivesWindow"), On("PlayWindow")));
		}
		using (var g = Play(1, "LivesLeft", 10))
		{
			Assert.Equal("9", Txt("LivesText"));
			PlayerPrefs.SetInt("currentLevel", 5); // a replay: progress stays
			g.Do("touch End", "send LevelEngine refillOneLife false");
			// Reaching End gives the life back without lowering currentLevel.
			Assert.Equal((10, 5), (Pref("LivesLeft"), Pref("currentLevel")));
		}
	}

	[Fact]
	public void MazeIsAPerfectMazeFixedByItsSeed()
	{
		string first;
		using (new Game("Level", "currentLevel", 5)) first = Walls();
		using var g = new Game("Level", "currentLevel", 5);
		Assert.Equal(first, Walls());
		var walls = Tagged("mazeElement").Select(w => (Mathf.RoundToInt(w.transform.position.x), Mathf.RoundToInt(w.transform.position.z))).ToHashSet();
		// The first-visit check covers the layout: 117 grid squares minus 47 openings minus the
		// entrance and exit leaves 68 walls.
		Assert.Equal(9 * 13 - (2 * 24 - 1) - 2, walls.Count); // 4 x 6 cells: 23 openings, entrance and exit
		var seen = new System.Collections.Generic.HashSet<(int, int)> { (1, 0) };
		// A breadth-first flood from the entrance at (1, 0) over non-wall squares checks that
		// every open square is reached, which shows there are no closed-off pockets and the exit
		// at (7, 12) can be reached.
		for (var todo = seen.ToList(); todo.Count > 0; todo.RemoveAt(0))
		{
			var (x, z) = todo[0];
			foreach (var n in new[] { (x + 1, z), (x - 1, z), (x, z + 1), (x, z - 1) })
				if (n.Item1 >= 0 && n.Item1 < 9 && n.Item2 >= 0 && n.Item2 < 13 && !walls.Contains(n) && seen.Add(n)) todo.Add(n);
		}
		Assert.Equal((9 * 13 - walls.Count, true), (seen.Count, seen.Contains((7, 12))));
		var maze = FirebaseDataManager.instance.levelReference;
		maze.mazeSetup.seed++;
		// Changing the seed changes the walls; restoring it rebuilds the first layout and its five
		// artefacts.
		maze.createMaze(0, true);
		Assert.NotEqual(first, Walls());
		maze.mazeSetup.seed--;
		maze.createMaze(0, true);
		Assert.Equal((first, 5), (Walls(), Tagged("Artefact").Length));
	}

	[Fact]
	public void EditorJsonRoundTripsAndWrapsForFirebase()
	{
		using var g = new Game("Level", "currentLevel", 0);
		var data = FirebaseDataManager.instance;
		string json = JsonUtility.ToJson(data.allData), dir = Application.persistentDataPath;
		// Tokens are compared as parsed JSON, so key order and spacing in the resource file do not
		// matter.
		Assert.True(JToken.DeepEquals(JToken.Parse(File.ReadAllText(AppContext.BaseDirectory + "Resources/LevelsRes.json")), JToken.Parse(json)));
		g.Do("send CurrentLevel versionNumber 3", "send CurrentLevel SaveLevelsToJson");
		var fb = JObject.Parse(File.ReadAllText(dir + "/LevelsFirebase3.json"));
		// The Firebase file wraps the level data in a single "V1" object that also holds the
		// version number.
		Assert.Equal((json, "V1", 3), (File.ReadAllText(dir + "/LevelsRes.json"), fb.Properties().Single().Name, (int)fb["V1"]["version"]));
		Assert.True(JToken.DeepEquals(JObject.Parse(json)["allLevels"], fb["V1"]["allLevels"]));
		g.Do("send CurrentLevel ResetAllLevels", "send CurrentLevel LoadLevelsFromJson");
		Assert.Equal(json, JsonUtility.ToJson(data.allData));
	}
}
