/*
 * Tests that open scenes through the Game harness, drive them with text commands and check tagged
 * objects, prefs and saved files. Counts reads the artefact, arrow and wall tag totals in one
 * triple so a single assertion compares all three. The level-editor test runs save, clear, reset
 * and load in order, and each step relies on the state the one before it left.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

// Jobs 16-18: the level editor, LevelController and the ad menu
public class OtherJobs
{
	static (int, int, int) Counts() => (Tagged("Artefact").Length, Tagged("GroundArrow").Length, Tagged("mazeElement").Length);

	[Fact]
	public void J16_LevelEditorSavesClearsAndRebuilds()
	{
		using var g = new Game("Level", "currentLevel", 0);
		var levels = FirebaseDataManager.instance.allData;
		// The wall count is taken before any editor command so later checks can show that
		// ClearObjects keeps the walls and that reloading restores the same number.
		var (walls, dir) = (Tagged("mazeElement").Length, Application.persistentDataPath);
		g.Do("send CurrentLevel editorLevel 15", "send CurrentLevel SaveLevelToAllLevels", "send CurrentLevel SaveLevelsToJson");
		var s = levels.allLevels[15];
		// The last field joins the length of each ob entry's pr array, so "3 0 0 0 0 0 0 2 0"
		// means three positions in the first entry and two in the eighth.
		Assert.Equal((100, 3, 4, 40f, "3 0 0 0 0 0 0 2 0"), (s.S, s.SX, s.SZ, s.MT, string.Join(" ", s.ob.Select(o => o.pr.Length))));
		Assert.Contains(new Vector3(1, 90, 3), s.ob[7].pr);
		Assert.True(File.Exists(dir + "/LevelsRes.json") && File.Exists(dir + "/LevelsFirebase0.json"));
		g.Do("send CurrentLevel ClearObjects");
		Assert.Equal((0, 0, walls), Counts());
		g.Do("send CurrentLevel ClearScene");
		Assert.Equal((0, false), (Tagged("mazeElement").Length, On("Maze")));
		g.Do("send CurrentLevel ResetAllLevels");
		// The reset leaves slot 15 empty and also removes the "Controls" pref key.
		Assert.Equal((null, false), (FirebaseDataManager.instance.allData.allLevels[15], PlayerPrefs.HasKey("Controls")));
		g.Do("send CurrentLevel LoadLevelsFromJson", "send CurrentLevel LoadLevelFromAllLevels");
		Assert.Equal((15, 1, 22), (Pref("currentLevel"), Pref("currentStage"), Obj("Start").transform.childCount));
		// Three artefacts and two arrows are rebuilt from the reloaded data, and the wall count
		// matches the one taken at the start.
		Assert.Equal((3, 2, walls), Counts());
	}

	[Fact]
	public void J17_LevelControllerBuildsItsLevel()
	{
		using var g = new Game(null, "coins", 5);
		// The scene factory builds one Controller object carrying both components, with plain
		// GameObjects registered as the wall, floor and coin prefabs.
		EngineHost.RegisterScene("Controller", () =>
		{
			var go = new GameObject("Controller");
			var mm = go.AddComponent<mazeManager>();
			var lc = go.AddComponent<LevelController>();
			(mm.wallPrefab, mm.floorPrefab, lc.itemTypes) = (new GameObject("Wall"), new GameObject("Floor"), new[] { new GameObject("Coin") { tag = "Artefact" } });
			foreach (var p in new[] { mm.wallPrefab, mm.floorPrefab, lc.itemTypes[0] }) EngineHost.MakePrefab(p);
			// In a pr vector, x and z give the position and y gives the turn: (3, 90, 5) becomes a
			// coin at (3, 0, 5) facing 90 degrees.
			lc.lvlData = new LevelData { ob = new[] { new ObjectType { pr = new[] { new Vector3(3, 90, 5) } } } };
			(lc.sizeX, lc.sizeZ, lc.seed) = (3, 4, 7);
		});
		EngineHost.Load("Controller");
		var coin = Tagged("Artefact").Single().transform;
		Assert.Equal((5, "(3.0, 0.0, 5.0)", 90), (Pref("coins"), coin.position.ToString(), Mathf.RoundToInt(coin.eulerAngles.y)));
		string first = Walls();
		// A 3 by 4 cell maze lies on a 7 by 9 grid: 63 squares, minus 12 cells and 11 passages
		// (23), minus the entrance and exit, leaves 38 walls.
		Assert.Equal(7 * 9 - (2 * 12 - 1) - 2, Tagged("mazeElement").Length);
		// Building again with seed 7 gives the same walls, but the artefact count rises to 2, so
		// the first coin is kept.
		Get<LevelController>("Controller").BuildLevel();
		var m = Get<mazeManager>("Controller").mazeSetup;
		Assert.Equal((first, 2, 3, 4, 7), (Walls(), Tagged("Artefact").Length, m.mazeWidth, m.mazeLength, m.seed));
	}

	[Theory]
	[InlineData("Interstitial", "InterstitialScene")]
	[InlineData("Banner", "BannerScene")]
	[InlineData("Rewarded video", "RewardedScene")]
	public void J18_AdMenuButtonsLoadTheirScenes(string button, string scene)
	{
		using var g = new Game("AdinCubeExample");
		// Each screen line is joined with "|", so the menu reads as one string: the title line,
		// then the three ad buttons.
		Assert.Equal("scene: AdinCubeExample|AdinCubeExample: Select your ad type|AdinCubeExample: Interstitial|" +
			"AdinCubeExample: Banner|AdinCubeExample: Rewarded video|", g.Do("screen").ReplaceLineEndings("|"));
		Assert.False(UnityEngine.Screen.fullScreen);
		g.Do("click " + button);
		Assert.Equal(scene, g.Scene);
	}
}
