using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class LaserScript : MonoBehaviour
{

    public Transform Laser;
    public Transform ending;

    bool laserEnabled;
    float startScale;
    /// <summary>
    /// The laser's audio source is registered in Awake so the settings volume can reach it. This
    /// needs Settings_Controller.instance to exist beforehand. It takes the current volume at once.
    /// </summary>
    void Awake()
    {
        Settings_Controller.instance.laserSounds.Add(Laser.GetComponentInChildren<AudioSource>());
        Settings_Controller.instance.SetVolume(Settings_Controller.instance.sounds);
    }
    void Start()
    {
        RaycastHit hit;
        Ray ray = new Ray(transform.position, transform.forward);

        if (Physics.Raycast(ray, out hit))
        {

            if (hit.collider != null)
            {
                // Scale is twice the distance to the hit object's pivot. If nothing is hit,
                // startScale stays 0.
                startScale = Vector3.Distance(transform.position, hit.transform.position) * 2;
            }
        }
        Laser.localScale = new Vector3(0.1f, startScale, 0.1f);
        // The end cap sits at half the scale, minus 0.56.
        ending.transform.localPosition = new Vector3(0, 0, startScale / 2 - 0.56f);
    }

    IEnumerator AutoScale()
    {
        laserEnabled = true;
        float currScale = 0f;
        Ray ray = new Ray(this.transform.position, this.transform.forward);
        while (laserEnabled)
        {
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {

                if (hit.collider != null)
                {
                    currScale = Vector3.Distance(transform.position, hit.transform.position) * 2;
                }
            }
            // The extra 0.25 is drawn only while animating. The loop ends once the beam reaches at
            // least startScale again, also when what it first hit is gone or has moved away.
            Laser.localScale = new Vector3(0.1f, 0.25f + currScale, 0.1f);
            if (currScale >= startScale)
            {
                laserEnabled = false;
            }
            yield return null;
        }
        Laser.localScale = new Vector3(0.1f, startScale, 0.1f);
    }

    public void EnableScale()
    {
        if (!laserEnabled)
            StartCoroutine(AutoScale());
    }

}
