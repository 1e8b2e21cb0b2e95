using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by build index (0 Home, 1 Level), showing the loading object meanwhile. Kept
/// across scenes; later copies destroy themselves.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen instance;

    public GameObject loadingObject;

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

    public void LoadLevel(int index)
    {
        StartCoroutine(Load(index));
    }

    IEnumerator Load(int index)
    {
        if (loadingObject)
        {
            loadingObject.SetActive(true);
        }
        SceneManager.LoadScene(index);
        yield return null;
        if (loadingObject)
        {
            loadingObject.SetActive(false);
        }
    }
}
