/*
 * Sets the AdinCube app keys and starts interstitial initialization once, then draws a menu of
 * three immediate-mode buttons that each load a separate ad scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdinCubeExample : MonoBehaviour
{
    private GUIStyle buttonStyle;
    private GUIStyle labelStyle;

    void Start()
    {
        Screen.fullScreen = false;

        // The keys are set before Init is called.
        AdinCube.SetAndroidAppKey("YOUR_ANDROID_APP_KEY");
        AdinCube.SetIOSAppKey("TEST_IOS_APP_KEY");
        AdinCube.Interstitial.Init();
    }

    public void OnGUI()
    {
        // Styles are rebuilt on every OnGUI pass because GUI.skin can only be read inside OnGUI.
        CreateStyles();

        GUI.Label(new Rect(40, 40, Screen.width - 80, 80), "Select your ad type", labelStyle);

        // Buttons stack at y 180, 340 and 500, each 120 pixels tall with 40-pixel gaps, keeping a
        // 40-pixel margin on each side.
        if (GUI.Button(new Rect(40, 180, Screen.width - 80, 120), "Interstitial", buttonStyle))
        {
            SceneManager.LoadScene("InterstitialScene");
        }

        if (GUI.Button(new Rect(40, 340, Screen.width - 80, 120), "Banner", buttonStyle))
        {
            SceneManager.LoadScene("BannerScene");
        }

        if (GUI.Button(new Rect(40, 500, Screen.width - 80, 120), "Rewarded video", buttonStyle))
        {
            SceneManager.LoadScene("RewardedScene");
        }
    }

    public void CreateStyles()
    {
        buttonStyle = new GUIStyle(GUI.skin.button);
        buttonStyle.fontSize = 50;

        labelStyle = new GUIStyle(GUI.skin.label);
        labelStyle.fontSize = 50;
        labelStyle.normal.textColor = Color.black;
    }
}
