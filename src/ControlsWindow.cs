/*
 * Two-button picker for the control mode: the chosen button is greyed, shrunk to 0.8, disabled and
 * labeled "Selected", and the other is restored. The choice is saved under PlayerPrefs "Controls",
 * 0 for tilt and 1 otherwise, and choosing reveals closeButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlsWindow : MonoBehaviour
{
    public Button[] butts;
    public GameObject closeButton;
   
    /// <summary>
    /// butts[0] is the tilt button and butts[1] the other, so the array needs at least two entries.
    /// </summary>
    public void SelectControls(bool tilt)
    {
        if (tilt)
        {
            butts[0].image.color = Color.grey;
            butts[0].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            butts[0].interactable = false;
            butts[0].GetComponentInChildren<Text>().text = "Selected";

            butts[1].image.color = Color.white;
            butts[1].transform.localScale = Vector3.one;
            butts[1].interactable = true;
            butts[1].GetComponentInChildren<Text>().text = "Select";

            PlayerPrefs.SetInt("Controls", 0);
        }
        else
        {
            butts[1].image.color = Color.grey;
            butts[1].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            butts[1].interactable = false;
            butts[1].GetComponentInChildren<Text>().text = "Selected";

            butts[0].image.color = Color.white;
            butts[0].transform.localScale = Vector3.one;
            butts[0].interactable = true;
            butts[0].GetComponentInChildren<Text>().text = "Select";

            PlayerPrefs.SetInt("Controls", 1);
        }

        if (!closeButton.activeInHierarchy) closeButton.SetActive(true);
    }

}
