/*
 * Tests the Home scene through the Game harness: each test starts Home with chosen prefs, drives
 * it with clicks, sends and waits, and reads back texts, sprites, active flags, animations and
 * prefs. Progress is set through currentLevel, a zero-based count of finished levels, and each
 * stage spans ten levels, so level index 13 falls on the fourth dot of stage two. Several tests
 * also leave Home through PlayLevel or set screen size and static level results before the Game is
 * built, since Home reads them while it loads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;
using static Game;

// Jobs 1-9: the Home scene
public class HomeJobs
{
	/// <summary>
	/// Each stage row has ten dots; the sprite of a dot's third child names its state, and "-"
	/// marks a dot with no sprite.
	/// </summary>
	static string Dots(int stage) => string.Join(" ", Enumerable.Range(0, 10).Select(j =>
		Get<StageRefs>("Stage" + stage).dotsParent.GetChild(j).GetChild(2).GetComponent<Image>().sprite?.name ?? "-"));
	/// <summary>
	/// A stage whose ten levels are all finished.
	/// </summary>
	static readonly string Done = string.Join(" ", Enumerable.Repeat("LevelState0", 10));
	static RectTransform R(string name) => Get<RectTransform>(name);

	[Fact]
	public void J01_HomeScreenShowsStagesByProgress()
	{
		// With nothing finished only the first dot is current, stage two is still locked and the
		// default ten lives show.
		using (var g = new Game("Home", "currentLevel", 0))
		{
			Assert.Equal(("LevelState1 - - - - - - - - -", "11-20", "10"), (Dots(1), Txt("LockedRange2"), Txt("LivesText")));
			Assert.Equal((true, true, false, false), (On("PlayButton"), On("LockedArea2"), On("PlayButton2"), On("LevelsArea2")));
		}
		// Index 13: stage one is done, levels 11 to 13 of stage two are finished and the fourth
		// dot is current.
		using (var g = new Game("Home", "currentLevel", 13))
		{
			Assert.Equal((Done, "LevelState0 LevelState0 LevelState0 LevelState1 - - - - - -"), (Dots(1), Dots(2)));
			Assert.Equal("Stage1", Get<Image>("StageImage2").sprite.name);
			Assert.Equal((true, true, false, false), (On("PlayButton"), On("PlayButton2"), On("LockedArea2"), On("MaxLevelWindow")));
			// 1080x1920 (ratio 0.5625): the third offsets and dot height
			Assert.Equal((new Vector2(20, 340), new Vector2(-20, -240)), (R("StageWindow2").offsetMin, R("StageWindow2").offsetMax));
			// Moving the stage-two scrollbar resizes the dots; the fourth dot's height must be 41
			// to three decimal places.
			g.Do("send LevelScrollbar2 value 0.33");
			Assert.Equal(41, R("LevelSnap2").GetChild(0).GetChild(3).GetComponent<RectTransform>().sizeDelta.y, 3);
			Assert.True(Get<AudioSource>("GameManager").isPlaying);
		}
		(UnityEngine.Screen.width, UnityEngine.Screen.height) = (1536, 2048);
		// At index 20 both stages are done, so the max-level window shows and the stage scroll
		// opens on page 1.
		using (var g = new Game("Home", "currentLevel", 20))
		{
			Assert.Equal((true, Done, 1), (On("MaxLevelWindow"), Dots(2), Get<HorizontalScrollSnap>("StagesScroll")._currentPage));
			Assert.Equal((35f, new Vector2(20, 300)), (Get<ItemSizeController>("LevelSnap1").heightValue, R("StageWindow1").offsetMin));
		}
	}

	[Fact]
	public void J02_LevelPageChangeSetsLabelAndPlayButton()
	{
		// Index 12: page 0 of stage two is level 11, finished; page 2 is the current level; page 9
		// is still locked.
		using var g = new Game("Home", "currentLevel", 12);
		(string, bool) Page(int p) { g.Do("send LevelSnap2 GoToScreen " + p); return (Txt("DifficultyText2"), Get<Button>("PlayButton2").interactable); }
		Assert.Equal(("Completed", true), Page(0));
		Assert.Equal(("<color=white>????</color>", false), Page(9));
		// The selected dot grows over the next frames, so after 0.1 s dot 9 is taller than dot 0.
		g.Wait(0.1f);
		var dots = Get<StageRefs>("Stage2").dotsParent;
		Assert.True(((RectTransform)dots.GetChild(9)).sizeDelta.y > ((RectTransform)dots.GetChild(0)).sizeDelta.y);
		Assert.Equal(("<color=yellow>Normal</color>", true), Page(2));
	}

	[Fact]
	public void J03_HomeChainAfterAWonLevel()
	{
		(LevelEngine.LevelEnded, LevelEngine.Artefacts) = (true, 3);
		using (var g = new Game("Home", "currentLevel", 3))
		{
			g.Wait(1);
			Assert.True(On("PrixieText"));
			g.Wait(2.6f);
			Assert.Equal((false, "3", true, "Enjoying the game?"), (On("PrixieText"), Txt("CoinsText"), On("RateWindow"), Txt("RateTitle")));
			Assert.Equal(0, Get<Animation>("StagesScroll").playCount);
			// Rating pays: 3 coins shown before the click, 103 stored after, and the stage
			// animations play once.
			g.Do("click RateYes", "wait 1.1");
			Assert.Equal((103, 1, 1), (Pref("coins"), Get<Animation>("StagesScroll").playCount, Get<Animation>("Stage1").playCount));
			Assert.True(g.Logged("OpenURL: market://details?id=") && g.Logged("Analytics: Rate Level=3 Response_Given=Yes"));
		}
		(LevelEngine.LevelEnded, LevelEngine.Artefacts) = (true, 0); // no coins: the chain still goes on
		using (var g = new Game("Home", "currentLevel", 3))
		{
			g.Wait(2.1f);
			Assert.True(On("RateWindow"));
		}
	}

	[Fact]
	public void J04_PlayNeedsLivesAndTakesPickedBoosters()
	{
		// No lives and 100 coins: buying lives first needs the shop, then works at 600, leaving
		// 100.
		using var g = new Game("Home", "currentLevel", 13, "LivesLeft", 0, "coins", 100, "booster1", 2);
		g.Do("click PlayButton2");
		Assert.Equal((true, false), (On("LivesWindow"), On("PlayWindow")));
		g.Do("click BuyLives");
		Assert.Equal((true, 0), (On("ShopWindow"), Pref("LivesLeft")));
		PlayerPrefs.SetInt("coins", 600);
		g.Do("click ShopClose", "click BuyLives", "wait 0.1");
		Assert.Equal((10, 100, "10", false), (Pref("LivesLeft"), Pref("coins"), Txt("LivesText"), On("LivesWindow")));
		// Page 1 of stage two is level index 11; booster 0 has no stock, so only booster 1 turns
		// on and its stock of 2 stays until the level starts.
		g.Do("send LevelSnap2 GoToScreen 1", "click PlayButton2", "click Booster0", "click Booster1");
		Assert.Equal(("Level 12", "2", false, true), (Txt("PlayWindowLevel"), Txt("BoosterStock1"), On("BoosterOn0"), On("BoosterOn1")));
		g.Do("click PlayLevel", "wait 0.1");
		Assert.Equal(("Level", 11, "70s"), (g.Scene, FirebaseDataManager.instance.currentLevel, Txt("TimerText")));
	}

	[Fact]
	public void J05_SettingsPauseQuitAndVolume()
	{
		using var g = new Game("Home", "currentLevel", 3);
		// The first Escape opens settings and pauses; the second opens the quit window over it.
		g.Do("key Escape");
		Assert.Equal((true, true, false), (On("SettingsWindow"), Settings_Controller.instance.gamePaused, On("QuitWindow")));
		g.Do("key Escape", "send Volume value 0.5", "send GameManager PlaySound 2");
		var s = Get<Interscene_Sounds_Controller>("Sounds").sounds[2];
		Assert.Equal((true, true, 0.5f), (On("QuitWindow"), s.isPlaying, s.volume));
		g.Do("click CloseSettings");
		Assert.False(On("SettingsWindow") || On("QuitWindow") || Settings_Controller.instance.gamePaused);
		g.Do("click SettingsButton", "click OpenQuit", "click QuitButton");
		Assert.True(Application.quitRequested);
		// The volume set in Home still applies to the Beam sound in the Level scene.
		g.Do("click PlayButton", "click PlayLevel", "wait 3");
		Assert.Equal(0.5f, Get<AudioSource>("Beam").volume);
	}

	[Fact]
	public void J06_SkinCollectionSelectsAndSells()
	{
		// Skin 1 costs 250 coins, so 300 leaves 50, and the 4 medals are spent.
		using var g = new Game("Home", "coins", 300, "medals", 4);
		g.Do("click OpenCollection");
		Assert.Equal((true, "Selected", "   250", false), (On("Badge2"), Txt("SkinButton0"), Txt("SkinButton1"), On("SkinButton2")));
		g.Do("click SelectSkin1");
		Assert.Equal((50, 0, 2, 1), (Pref("coins"), Pref("medals"), Pref("unlockedItems"), Pref("selectedItem")));
		Assert.Equal(("Select", "Selected", "Skin1"), (Txt("SkinButton0"), Txt("SkinButton1"), Get<Collections_Controller>("Collections").ballMat.mainTexture.name));
		Assert.Same(Get<Collections_Controller>("Collections").items_data[1].stats, FirebaseDataManager.instance.stats);
		Assert.Equal((true, "Skin1"), (On("UnlockPopup"), Get<Image>("UnlockedSkin").sprite.name));
		// Skin 2 then shows its medal progress, 0 of 8, and cannot be picked yet.
		g.Do("click UnlockNew", "wait 1");
		Assert.Equal((false, true, "   0/8", false), (On("UnlockPopup"), On("SkinButton2"), Txt("SkinButton2"), Get<Button>("SelectSkin2").interactable));
	}

	[Fact]
	public void J07_ControlsWindowStoresTheChoice()
	{
		using var g = new Game("Home");
		// Controls is 1 for touch and 0 for tilt; the picked button turns grey and stops taking
		// clicks.
		g.Do("click ControlsButton", "click TouchControls");
		Assert.Equal((1, Color.grey, "Selected", true, false), (Pref("Controls"), Get<Image>("TouchControls").color, Txt("TouchText"), On("CloseControls"), Get<Button>("TouchControls").interactable));
		g.Do("click TiltControls");
		Assert.Equal((0, Color.grey, Color.white, "Selected", "Select"), (Pref("Controls"), Get<Image>("TiltControls").color, Get<Image>("TouchControls").color, Txt("TiltText"), Txt("TouchText")));
	}

	[Fact]
	public void J08_DebugPanel()
	{
		using var g = new Game("Home");
		g.Do("send LevelInput text 9", "click DebugSetLevel");
		// CoinsInput is still empty here, so parsing it fails and Do returns the error text.
		Assert.Contains("error: FormatException", g.Do("click DebugSetCoins"));
		g.Do("send CoinsInput text 250", "click DebugSetCoins");
		Assert.Equal((9, 250), (Pref("currentLevel"), Pref("coins")));
		var data = FirebaseDataManager.instance;
		g.Do("click DebugDeleteLevel", "wait 0.1");
		// Deleting the level destroys the data manager, which Unity-style comparison then reports
		// as null.
		Assert.True(data == null);
		g.Do("click DebugReload", "wait 0.1");
		// Reloading brings it back; level index 9, the last of stage one, reads as Hard.
		Assert.Equal(("<color=red>Hard</color>", "250", true), (Txt("DifficultyText1"), Txt("CoinsText"), FirebaseDataManager.instance != null));
	}

	[Fact]
	public void J09_WindowsSoundsAdsAndDrag()
	{
		using var g = new Game("Home");
		g.Do("send GameManager ShowWindow RateWindow");
		Assert.Equal("BasicWindowIn", Get<Animation>("RateWindow").lastPlayed);
		g.Do("send GameManager HideWindow RateWindow", "send GameManager CloseActivatedWindow LivesWindow");
		Assert.Equal(("BasicWindowOut", "BasicWindowOut"), (Get<Animation>("RateWindow").lastPlayed, Get<Animation>("LivesWindow").lastPlayed));
		var sounds = Interscene_Sounds_Controller.instance;
		g.Do("click ControlsButton", "click TiltControls");
		int clicks = sounds.sounds[0].playCount;
		g.Do("click CloseControls");
		Assert.Equal((false, "BasicWindowOut", clicks + 1), (On("ControlsPanel"), Get<Animation>("ControlsPanel").lastPlayed, sounds.sounds[0].playCount));
		g.Do("click DebugReload", "wait 0.1", "send GameManager PlaySound 1");
		// After a reload the same sound controller survives and no second Sounds object appears.
		Assert.Equal((sounds, 1, true), (Interscene_Sounds_Controller.instance, EngineHost.AllObjects().Count(o => o.name == "Sounds"), sounds.sounds[1].isPlaying));
		// The first click is refused while no rewarded video is ready; the second shows one, after
		// which none is ready.
		g.Do("click WatchAd");
		AdinCube.Rewarded.SetReadyForTest(true);
		g.Do("click WatchAd");
		Assert.True(g.Logged("rewarded video not ready") && g.Logged("rewarded video shown") && !AdinCube.Rewarded.IsReady());
		Assert.Equal(12, Get<EventSystem>("EventSystem").pixelDragThreshold);
	}
}
