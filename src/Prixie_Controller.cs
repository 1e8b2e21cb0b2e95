using System.Collections;
using UnityEngine;

/// <summary>
/// The character shown on Home after a level; then the home chain goes on.
/// </summary>
public class Prixie_Controller : MonoBehaviour
{
    public enum PhaseType { afterLevelPhase }

    public GameObject character;
    public GameManager gameManager;
    public float showTime = 2f;

    public void StartPrixie(PhaseType phase)
    {
        StartCoroutine(ShowCharacter());
    }

    IEnumerator ShowCharacter()
    {
        character.SetActive(true);
        yield return new WaitForSeconds(showTime);
        character.SetActive(false);
        gameManager.NextChainAction(1);
    }
}
