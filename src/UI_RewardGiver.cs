/*
 * Changes a currency total stored in PlayerPrefs after an optional delay, run as a coroutine, then
 * writes the new total into coinsText. Spending takes the same path with the amount negated, and
 * nothing stops a total going below zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds or takes currency after a delay and shows the new total. Currency 0 is the coins.
/// </summary>
public class UI_RewardGiver : MonoBehaviour
{
    static readonly string[] currencyKeys = { "coins" };

    public Text coinsText;

    void Start()
    {
        coinsText.text = PlayerPrefs.GetInt("coins").ToString();
    }

    public void GetReward(int currency, int amount, float delay)
    {
        StartCoroutine(AddCurrency(currency, amount, delay));
    }

    public void SpendCurrency(int currency, int amount, float delay)
    {
        StartCoroutine(AddCurrency(currency, -amount, delay));
    }

    IEnumerator AddCurrency(int currency, int amount, float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        // currencyKeys holds one key, so only currency 0 is in range.
        string key = currencyKeys[currency];
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + amount);
        coinsText.text = PlayerPrefs.GetInt(key).ToString();
    }
}
