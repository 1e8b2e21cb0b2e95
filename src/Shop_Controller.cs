using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows and hides the shop. CloseShop is wired as closeButton's inspector listener.
/// </summary>
public class Shop_Controller : MonoBehaviour
{
    public static Shop_Controller instance;

    public GameObject shopWindow;
    public Button closeButton;

    void Awake()
    {
        instance = this;
    }

    public void OpenShopExternal()
    {
        shopWindow.SetActive(true);
    }

    public void OpenCloseButton(bool open)
    {
        shopWindow.SetActive(open);
        closeButton.gameObject.SetActive(open);
    }

    public void CloseShop()
    {
        shopWindow.SetActive(false);
    }
}
