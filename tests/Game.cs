/*
 * Wraps one test run: each Game sends console output to Log, resets the host, registers the
 * scenes, writes the given PlayerPrefs and then loads and runs a scene, and Dispose undoes that
 * run's shared static state. The tests read the engine through the static helpers, which search
 * every object the host knows by name or tag, and drive it with Do's text commands and Wait.
 * Because the host and many game fields are static, one Game lives at a time and test
 * parallelization is switched off for the assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One run of the host's scenes on its own PlayerPrefs folder; Log holds what the game printed.</summary>
public sealed class Game : IDisposable
{
	/// <summary>
	/// Each run gets a fresh temporary folder, which Dispose deletes with its contents.
	/// </summary>
	readonly string dir = Directory.CreateTempSubdirectory("maze").FullName;
	readonly TextWriter console = Console.Out;
	public readonly StringWriter Log = new();

	/// <summary>prefs: key, value (int or string) pairs, set over today's daily and Friday keys
	/// (so those popups stay away unless asked); then the scene loads and runs 0.1 s.</summary>
	public Game(string scene, params object[] prefs)
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
		Console.SetOut(Log);
		EngineHost.Reset();
		Scenes.RegisterAll();
		// Today's day of month and day of year come first, so any caller pair for the same key is
		// written later and wins; on the 5th of February that is lastDay 5 and lastDayInfi 36.
		prefs = new object[] { "lastDay", DateTime.Now.Day, "lastDayInfi", DateTime.Now.DayOfYear }.Concat(prefs).ToArray();
		// Pairs are read two at a time; a value that is not an int is cast to string, so any other
		// type throws here.
		for (int i = 0; i < prefs.Length; i += 2)
			if (prefs[i + 1] is int v) PlayerPrefs.SetInt((string)prefs[i], v);
			else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
		// A null scene only sets up prefs and loads nothing.
		if (scene == null) return;
		EngineHost.Load(scene);
		Wait(0.1f);
	}

	/// <summary>The Level scene at that level, past its intro and count-down.</summary>
	public static Game Play(int level, params object[] prefs)
	{
		// currentLevel is appended after the caller's pairs, so it overrides any currentLevel
		// passed in prefs.
		var g = new Game("Level", prefs.Concat(new object[] { "currentLevel", level }).ToArray());
		g.Wait(9);
		return g;
	}

	/// <summary>
	/// Runs the commands in order into one writer and returns what they wrote, apart from the
	/// console text that goes to Log.
	/// </summary>
	public string Do(params string[] commands)
	{
		var o = new StringWriter();
		foreach (var c in commands) Commands.Run(c, o);
		return o.ToString();
	}

	public void Wait(float s) => EngineHost.Run(s);
	public string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
	public bool Logged(string s) => Log.ToString().Contains(s);
	/// <summary>
	/// First throws when no object has that name, while On just answers false.
	/// </summary>
	public static GameObject Obj(string name) => EngineHost.AllObjects().First(g => g.name == name);
	public static T Get<T>(string name) => Obj(name).GetComponent<T>();
	public static string Txt(string name) => Get<Text>(name).text;
	public static bool On(string name) => EngineHost.AllObjects().Any(g => g.name == name && g.activeInHierarchy);
	public static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
	/// <summary>
	/// Uses Vector3.ToString, so each position shows with one decimal, for example "(7.0, 0.0,
	/// 12.0)".
	/// </summary>
	public static string Walls() => string.Join(" ", Tagged("mazeElement").Select(w => w.transform.position));
	public static int Pref(string key) => PlayerPrefs.GetInt(key);
	public static LevelEngine Engine => Get<LevelEngine>("LevelEngine");

	/// <summary>
	/// Resets the statics that outlive a scene: ad readiness, the rewarded-ad handler, level-end
	/// flags, boosters, language and screen size.
	/// </summary>
	public void Dispose()
	{
		EngineHost.Reset();
		Console.SetOut(console);
		SmartLocalization.LanguageManager.Instance.ChangeLanguage("en");
		(LevelEngine.Artefacts, LevelEngine.LevelEnded, BoostersScript.enabledBoosters) = (0, false, new bool[3]);
		AdinCube.Rewarded.SetReadyForTest(false);
		AdinCube.Interstitial.SetReadyForTest(false);
		// The private static event is cleared by reflection so no handler from this run fires in
		// the next.
		typeof(AdinCubeRewardedEventManager).GetField("OnAdCompleted", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		(Application.quitRequested, UnityEngine.Screen.fullScreen, UnityEngine.Screen.width, UnityEngine.Screen.height) = (false, true, 1080, 1920);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
		Directory.Delete(dir, true);
		// Checked last, so any exception text printed during the run fails the test even after its
		// own asserts passed.
		Assert.DoesNotContain("Exception", Log.ToString());
	}
}
