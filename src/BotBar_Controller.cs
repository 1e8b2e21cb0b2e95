using UnityEngine;

/// <summary>
/// The bottom bar: a notification badge for each button.
/// </summary>
public class BotBar_Controller : MonoBehaviour
{
    public GameObject[] notifications;

    public void EnableNotification(bool on, int index)
    {
        notifications[index].SetActive(on);
    }
}
