using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lives kept in PlayerPrefs "LivesLeft" (full on first run), and unlimited lives until the end
/// time stored as DateTime ticks in "UnlimitedLivesEnd".
/// </summary>
public class LivesManager : MonoBehaviour
{
    public int maxLives = 10;
    public float unlimitedMinutes = 60;
    public GameObject unlimitedLivesWindow;
    public Text livesText;

    int Lives { get { return PlayerPrefs.GetInt("LivesLeft"); } set { PlayerPrefs.SetInt("LivesLeft", value); ShowLives(); } }

    void Awake()
    {
        if (!PlayerPrefs.HasKey("LivesLeft"))
        {
            refillAllLives();
        }
        ShowLives();
    }

    public bool isUnlimitedLives()
    {
        long end;
        return long.TryParse(PlayerPrefs.GetString("UnlimitedLivesEnd"), out end) && DateTime.Now.Ticks < end;
    }

    public bool canPlay()
    {
        return isUnlimitedLives() || Lives > 0;
    }

    public bool canLooseLife()
    {
        return !isUnlimitedLives() && Lives > 0;
    }

    public void looseOneLife()
    {
        Lives--;
    }

    /// <summary>
    /// Gives back the life a level took; none is taken while lives are unlimited. Capped at
    /// maxLives unless aboveMax.
    /// </summary>
    public void refillOneLife(bool aboveMax)
    {
        if (!isUnlimitedLives() && (aboveMax || Lives < maxLives))
        {
            Lives++;
        }
    }

    public void refillAllLives()
    {
        Lives = maxLives;
    }

    public void getUnlimitedLives()
    {
        PlayerPrefs.SetString("UnlimitedLivesEnd", DateTime.Now.AddMinutes(unlimitedMinutes).Ticks.ToString());
        if (unlimitedLivesWindow)
        {
            unlimitedLivesWindow.SetActive(true);
        }
        ShowLives();
    }

    void ShowLives()
    {
        if (livesText)
        {
            livesText.text = isUnlimitedLives() ? "\u221e" : Lives.ToString();
        }
    }
}
