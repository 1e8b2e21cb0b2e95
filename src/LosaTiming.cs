using System.Collections;
using UnityEngine;

/// <summary>
/// A floor tile that drops away a while after the ball first touches it.
/// </summary>
public class LosaTiming : MonoBehaviour
{
    public float seconds = 1.5f;
    public float dropTime = 0.5f;

    bool started;

    public void EnableTimer()
    {
        if (started)
            return;
        started = true;
        StartCoroutine(Drop());
    }

    IEnumerator Drop()
    {
        yield return new WaitForSeconds(seconds);
        GetComponent<Collider>().enabled = false;
        for (float t = 0; t < dropTime; t += Time.deltaTime)
        {
            transform.position += new Vector3(0, -10 * Time.deltaTime, 0);
            yield return null;
        }
        Destroy(gameObject);
    }
}
