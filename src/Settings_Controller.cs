using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Settings kept across scenes: pause, quit window and sound volume. Later copies destroy
/// themselves.
/// </summary>
public class Settings_Controller : MonoBehaviour
{
    public static Settings_Controller instance;

    public bool gamePaused;
    public GameObject settingsWindow;
    public GameObject quitWindow;
    public Button quitButton;
    public float sounds = 1;
    public List<AudioSource> laserSounds = new List<AudioSource>();

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void OpenSettings()
    {
        BindHomeQuit();
        settingsWindow.SetActive(true);
        gamePaused = true;
    }

    public void CloseSettings()
    {
        settingsWindow.SetActive(false);
        quitWindow.SetActive(false);
        gamePaused = false;
    }

    public void OpenQuitWindow()
    {
        BindHomeQuit();
        quitWindow.SetActive(true);
    }

    /// <summary>
    /// Sets the volume multiplier and the volume of the laser sounds still alive.
    /// </summary>
    public void SetVolume(float volume)
    {
        sounds = volume;
        laserSounds.RemoveAll(s => s == null);
        foreach (AudioSource s in laserSounds)
        {
            s.volume = volume;
        }
    }

    /// <summary>
    /// The Level scene binds quitButton to end the level; on Home it quits the game.
    /// </summary>
    void BindHomeQuit()
    {
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            quitButton.onClick.RemoveAllListeners();
            quitButton.onClick.AddListener(() => { Application.Quit(); });
        }
    }
}
