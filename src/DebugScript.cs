/*
 * Debug helpers that write PlayerPrefs values from input fields, destroy CurrentLevel and reload
 * Home.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DebugScript : MonoBehaviour
{
    public InputField[] theInput;

    /// <summary>
    /// int.Parse throws on empty or non-numeric text.
    /// </summary>
    public void SetLevel()
    {
        PlayerPrefs.SetInt("currentLevel", int.Parse(theInput[0].text));

    }
    public void SetCoins()
    {
        PlayerPrefs.SetInt("coins", int.Parse(theInput[2].text));
    }

    public void DeleteCurrentLevel()
    {
        Destroy(GameObject.Find("CurrentLevel"));
    }


      public void ReloadScene()
      {
        
        SceneManager.LoadScene("Home");
      }
}
