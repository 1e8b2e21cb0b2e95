using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// The play window: the chosen level, the booster stock (PlayerPrefs "booster0".."booster2") and
/// the boosters picked for the next level, which LevelEngine uses up.
/// </summary>
public class BoostersScript : MonoBehaviour
{
    public static BoostersScript instance;
    public static bool[] enabledBoosters = new bool[3];

    public GameObject[] windows;
    public Text levelText;
    public Text[] boosterStockTexts;
    public GameObject[] boosterOnMarks;

    private int level;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// level is 1-based and global.
    /// </summary>
    public void SetupPlayWindow(int level)
    {
        this.level = level;
        levelText.text = LanguageManager.Instance.GetTextValue("TXT_Level") + " " + level;
        ShowBoosters();
    }

    /// <summary>
    /// Window 0 is the play window; opened without SetupPlayWindow (a restart in the Level scene)
    /// it shows the level being played.
    /// </summary>
    public void OpenWindow(int window)
    {
        if (window == 0 && level == 0)
        {
            SetupPlayWindow(FirebaseDataManager.instance.currentLevel + 1);
        }
        windows[window].SetActive(true);
    }

    public void ToggleBooster(int index)
    {
        if (PlayerPrefs.GetInt("booster" + index) > 0)
        {
            enabledBoosters[index] = !enabledBoosters[index];
            ShowBoosters();
        }
    }

    public void PlayLevel()
    {
        FirebaseDataManager data = FirebaseDataManager.instance;
        data.currentLevel = level - 1;
        data.levelReference.lvlData = data.allData.allLevels[level - 1];
        data.levelReference.SetLoadedValues();
        LoadingScreen.instance.LoadLevel(1);
    }

    void ShowBoosters()
    {
        for (int i = 0; i < 3; i++)
        {
            boosterStockTexts[i].text = PlayerPrefs.GetInt("booster" + i).ToString();
            boosterOnMarks[i].SetActive(enabledBoosters[i]);
        }
    }
}
