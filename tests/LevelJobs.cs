/*
 * Tests the Level scene through the Game harness: a level is loaded directly or through Play,
 * which waits past its intro and count-down, then the player is driven by touch, leave, drag and
 * click commands. Asserts read the timer, respawn and coin texts, the level engine's state, tagged
 * objects and the prefs and analytics lines written on win, loss, restart and exit. Static booster
 * flags and ad readiness are set before the Game is built, and Dispose resets them afterwards.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

// Jobs 10-15: the Level scene
public class LevelJobs
{
	[Fact]
	public void J10_LevelStartBuildsCountsDownAndUsesBoosters()
	{
		// All three boosters are picked before the level loads, as Home would leave them.
		BoostersScript.enabledBoosters = new[] { true, true, true };
		// Level index 3 shows as Level 4 with a 50 s timer; one life is taken when the intro ends,
		// 10 to 9.
		using (var g = new Game("Level", "currentLevel", 3, "booster0", 1, "booster1", 1, "booster2", 2))
		{
			Assert.Equal(("50s", "Level 4", "10", 4, 1, 1), (Txt("TimerText"), Txt("LevelIntroTitle"), Txt("LivesText"), Tagged("Artefact").Length, Tagged("Energy").Length, Tagged("LaserObject").Length));
			Assert.True(Tagged("mazeElement").Length > 20);
			Assert.Equal((11, 11, "(7.0, 0.0, 12.0)"), (Obj("Start").transform.childCount, Obj("End").transform.childCount, Obj("End").transform.position.ToString()));
			g.Do("click SkipIntro", "click SkipIntro", "wait 2.1");
			Assert.Equal((false, "9", "3"), (On("LevelIntro"), Txt("LivesText"), Txt("GetReadyCountdown")));
			g.Wait(1);
			Assert.Equal("2", Txt("GetReadyCountdown"));
			g.Wait(2);
			// The timer only starts 1.6 s after Go!, when the boosters take effect.
			Assert.Equal(("Go!", false), (Txt("GetReadyCountdown"), Engine.timerOn));
			g.Wait(1.6f);
			Assert.Equal((true, true, true, true, true), (Engine.timerOn, Engine.playerMovement.enabled, On("FrozenUi"), On("Shields"), On("MagnetEffect")));
			// Each enabled booster uses one stock: 1 to 0, 1 to 0, 2 to 1, and the flags are
			// cleared.
			Assert.Equal((0, 0, 1, false), (Pref("booster0"), Pref("booster1"), Pref("booster2"), BoostersScript.enabledBoosters.Contains(true)));
			g.Wait(3);
			// The freeze booster holds the timer at 50 s for these 3 s.
			Assert.Equal("50s", Txt("TimerText"));
		}
		using (var g = new Game("Level", "currentLevel", 0))
		{
			g.Do("wait 4.1", "click SkipWait", "wait 0.55");
			Assert.Equal("2", Txt("GetReadyCountdown"));
			g.Wait(5);
			// On level index 0 the tutorial window stops the timer and movement until it is
			// closed.
			Assert.Equal((true, false, false), (On("TutorialWindow"), Engine.timerOn, Engine.playerMovement.enabled));
			g.Do("click TutorialOk");
			Assert.True(Engine.timerOn && Engine.playerMovement.enabled);
		}
	}

	[Fact]
	public void J11_PlayingPicksUpOpensLocksAndTakesHits()
	{
		using (var g = Play(0))
		{
			g.Do("touch Start", "leave Start", "touch GroundArrow");
			Assert.Equal((true, "ArrowOn"), (Engine.timerOn, Get<SpriteRenderer>("Arrow").sprite.name));
		}
		using (var g = Play(19))
		{
			// A drag of 100 to the right moves the player past x 1; the lock without a key only
			// shows a hint.
			g.Do("drag 100 0", "release", "touch Lock");
			Assert.Equal((true, true), (Obj("Player").transform.position.x > 1, On("KeyHint")));
			g.Do("touch Key", "touch Lock");
			Assert.Equal((0, "LockOutAnim"), (Engine.keys, Tagged("Lock")[0].GetComponent<Animation>().lastPlayed));
			// The energy pickup adds 5 s, so the timer reads 85 s.
			g.Do("wait 9.8", "touch Energy", "wait 0.02");
			Assert.Equal(("85s", "+5 sec"), (Txt("TimerText"), Txt("DamageText")));
			var tile = Tagged("LosaTimer")[0].transform;
			g.Do("touch Artefact#0", "touch Artefact#1", "touch CheckPoint", "touch LosaTimer", "wait 1.55");
			// After 1.55 s the stepped-on tile has dropped below y 0; 0.5 s later it is gone.
			Assert.Equal(("2", 1, "CheckPoint0", true), (Txt("LevelCoinsText"), Tagged("Key").Length, Get<SpriteRenderer>("Flag").sprite.name, tile.position.y < 0));
			g.Wait(0.5f);
			Assert.Empty(Tagged("LosaTimer"));
			var beam = Obj("Beam").transform;
			float len = beam.localScale.y;
			g.Do("touch Laser");
			// Touching the laser lengthens the beam by 0.25.
			Assert.Equal(len + 0.25f, beam.localScale.y, 3);
			// Waits of 1.3 s separate hits, so the laser and the obstacle each count once.
			g.Do("leave Laser", "wait 1.3", "touch NormalObstacle", "wait 0.6");
			Assert.Equal(("3", 1f, 1f), (Txt("RespawnsText"), Engine.difficulty.currentLaserHits, Engine.difficulty.currentObstacles));
		}
		using (var g = Play(5)) // the beam first ends at a coin, which is picked up
		{
			var beam = Obj("Beam").transform;
			float len = beam.localScale.y;
			g.Do("touch Artefact#1", "touch Laser", "leave Laser", "wait 0.1");
			Assert.Equal(len, beam.localScale.y);
		}
	}

	[Fact]
	public void J12_HitsRespawnAtTheCheckpointUntilNoneLeft()
	{
		using var g = Play(19, "coins", 300);
		// The second touch comes at once and costs nothing more, so respawns go down by one only.
		g.Do("touch CheckPoint", "touch NormalObstacle", "touch NormalObstacle", "wait 0.6");
		Assert.Equal(("4", false), (Txt("RespawnsText"), Engine.playerMovement.enabled));
		g.Wait(0.5f);
		// After 1.1 s the player is back at the checkpoint, (1, 0, 11), and can move again.
		Assert.Equal(("(1.0, 0.0, 11.0)", true), (Obj("Player").transform.position.ToString(), Engine.playerMovement.enabled));
		Assert.True(g.Logged("Player_Respawned Level=19 CheckPoint=0"));
		// Four more hits, 1.3 s apart, use up the respawns before any continue window opens.
		for (int i = 0; i < 4; i++) g.Do("wait 1.3", "touch NormalObstacle");
		g.Wait(1.3f);
		Assert.Equal(("0", false), (Txt("RespawnsText"), On("ContinueWindow")));
		g.Do("touch NormalObstacle", "wait 0.6");
		Assert.Equal("Out of respawns", Txt("ContinueTitle"));
		g.Do("click ContinueYes", "wait 4.1", "touch NormalObstacle", "wait 0.6"); // continued within the hit's grace time
		// Continue gives 3 respawns, and the later hit leaves 2.
		Assert.Equal("2", Txt("RespawnsText"));
	}

	[Fact]
	public void J13_ContinueBuysTimeOrTheLevelEnds()
	{
		using var g = Play(1, "coins", 400);
		// Play already waited 9 s, so the timer runs out only after about 45 more seconds.
		g.Wait(44);
		Assert.False(On("ContinueWindow"));
		g.Wait(1.1f);
		Assert.Equal(("Out of time", "0s", "300", false), (Txt("ContinueTitle"), Txt("TimerText"), Txt("ContinueCost"), On("ContinueVideo")));
		Assert.Equal("Get 10 more seconds and 3 respawns!", Txt("ContinueMessage"));
		// 400 coins pay the 300 cost, leaving 100, and give 10 s more.
		g.Do("click ContinueYes", "wait 4.1");
		Assert.Equal((100, "100", "8", "10s"), (Pref("coins"), Txt("TotalCoinsText"), Txt("RespawnsText"), Txt("TimerText")));
		g.Do("wait 10.1", "click ContinueYes");
		// The second continue costs 600, more than the 100 left, so the shop opens.
		Assert.Equal(("600", true), (Txt("ContinueCost"), On("ShopWindow")));
		g.Wait(9);
		Assert.False(On("FailedWindow"));
		// The 9 s with the shop open do not count; the failed window comes about 9.3 s after it
		// closes.
		g.Do("click ShopClose", "wait 7.9");
		Assert.False(On("FailedWindow"));
		g.Do("wait 1.4");
		Assert.Equal((true, false, "You lost a life", "BrokenHeart", 100), (On("FailedWindow"), On("ContinueWindow"), Txt("LostLifeText"), Get<Image>("BrokenHeart").sprite.name, Pref("coins")));
		Assert.True(g.Logged("Analytics: Level_Quit Level=1"));
	}

	[Fact]
	public void J14_LevelWonSavesProgressAndCountsBonusCoins()
	{
		AdinCube.Interstitial.SetReadyForTest(true);
		// Level index 6 with skin 5 selected; five coins picked up and the end reached win the
		// level.
		using var g = new Game("Home", "currentLevel", 6, "selectedItem", 5, "unlockedItems", 6);
		g.Do("click PlayButton", "click PlayLevel", "wait 9");
		Assert.Equal(("85s", "7"), (Txt("TimerText"), Txt("RespawnsText")));
		for (int i = 0; i < 5; i++) g.Do("touch Artefact#" + i);
		g.Do("touch End");
		Assert.Equal(("Level 7 Completed", "10", true), (Txt("LevelDoneText"), Txt("LivesText"), LevelEngine.LevelEnded));
		// Progress is saved at once, but the coins are not credited yet.
		Assert.Equal((7, 0, 1, 0), (Pref("currentLevel"), Pref("coins"), Pref("skillLevel"), Pref("restarts")));
		Assert.True(g.Logged("Level_Done Level=6 Time_Left=85 Collected_Coins=5"));
		g.Do("click LoadHome", "wait 4.5");
		Assert.Equal((true, "5"), (On("LevelDoneWindow"), Txt("EndLevelCoinsText")));
		g.Wait(1.1f);
		// The bonus turns 5 coins into 6, 5 times 1.2.
		Assert.Equal(("6", "+20% coins bonus", 6, true), (Txt("EndLevelCoinsText"), Txt("CoinsBonusText"), LevelEngine.Artefacts, On("TapToContinue")));
		g.Do("click LoadHome", "wait 0.4");
		Assert.Equal(("Home", true), (g.Scene, g.Logged("interstitial shown")));
		g.Wait(4); // the home chain credits the coins with the bonus, once
		Assert.Equal(6, Pref("coins"));
	}

	[Fact]
	public void J15_PauseRestartQuitAndExit()
	{
		using var g = Play(3, "LivesLeft", 5);
		// Paused, the timer stays at 49 s for 2 s; after closing it runs on to 47 s.
		g.Do("click Pause", "wait 2", "send Volume value 0.3");
		Assert.Equal((true, "49s", 0.3f), (Settings_Controller.instance.gamePaused, Txt("TimerText"), Get<AudioSource>("Beam").volume));
		g.Do("click CloseSettings", "wait 2");
		Assert.Equal("47s", Txt("TimerText"));
		// Quitting inside a level shows the failed window instead of quitting the app.
		g.Do("click Pause", "click OpenQuit", "click QuitButton", "click Restart");
		Assert.Equal((true, false, false, "Level 4"), (On("FailedWindow"), Settings_Controller.instance.gamePaused, Application.quitRequested, Txt("PlayWindowLevel")));
		g.Do("click PlayLevel", "wait 9");
		// Restart counts one restart and lives are two below the 5 set.
		Assert.Equal((1, 3, true), (Pref("restarts"), Pref("LivesLeft"), g.Logged("Level_Reload Level=3")));
		g.Do("key Escape", "key Escape", "click QuitButton", "click Exit", "wait 0.4");
		Assert.Equal((true, "Home"), (g.Logged("Level_Exit Level=3"), g.Scene));
	}
}
