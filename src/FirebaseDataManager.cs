using System;
using UnityEngine;

/// <summary>
/// Keeps the levels and the remote settings across scenes; on the persistent "CurrentLevel" object.
/// </summary>
public class FirebaseDataManager : MonoBehaviour
{
    [Serializable]
    public class AllLevels
    {
        // Twenty empty slots (two stages) the editor can save into.
        public LevelData[] allLevels = new LevelData[20];
    }

    public static FirebaseDataManager instance;

    public AllLevels allData = new AllLevels();
    public int currentLevel;
    // The selected skin's stats.
    public int[] stats = new int[3];
    public mazeManager levelReference;

    [Space(10)]
    // Defaults of the settings remote config would send.
    public int rateRepeatLevels = 10;
    public int rateFirstTime = 3;
    public string rateTitle = "Enjoying the game?";
    public string rateMessage = "If you like it, please take a moment to rate it. Thanks!";
    public int levelBonusLevel = 9;
    public int levelStartAdsEnd = 5;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        SetAllLevelsFromJson(Resources.Load<TextAsset>("LevelsRes").text);
    }

    /// <summary>
    /// Takes the resources format {"allLevels":[...]}.
    /// </summary>
    public void SetAllLevelsFromJson(string json)
    {
        allData = JsonUtility.FromJson<AllLevels>(json);
    }

    public int GetRateRepeatLevels() { return rateRepeatLevels; }
    public int GetRateFirstTime() { return rateFirstTime; }
    public string GetRateTit() { return rateTitle; }
    public string GetRateMsg() { return rateMessage; }
    public int GetLevelBonusLevel() { return levelBonusLevel; }
    public int GetLevelStartAdsEnd() { return levelStartAdsEnd; }
}
