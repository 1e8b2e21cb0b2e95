/*
 * Handles the player's trigger and collision contacts during a level and passes each one to
 * LevelEngine. Leaving the Start trigger starts the timer, lasers and NormalObstacle hits cause
 * damage, and keys, energy and artefacts are collected and destroyed. Checkpoints and LosaTimer
 * objects are passed on, and reaching End finishes the level once. Locks use one key each, and
 * with no key a hint is shown briefly. Running statistics are added to PlayerPrefs as they happen.
 */
using UnityEngine;

public class Collisions : MonoBehaviour
{

    public delegate void OnTriggered();
    public LevelEngine LvlEngine;
    public MouseMove2D movement;
    public GameObject HeartAnim;
    /// <summary>
    /// Position of the last lock opened, so a repeat OnCollisionEnter with a lock at that position
    /// does not spend another key.
    /// </summary>
    private Vector3 LastLockPosition;
    public Sprite arrowOn;
    public AudioSource CoinSound;
    public AudioSource energySound;
    public AudioSource unlockSound;
    public AudioSource arrowSound;
    public AudioSource keySound;
    public AudioSource victorySound;
    public Transform GlassFinalParent;
    /// <summary>
    /// True while KeyFeedBack runs, so repeated bumps into a lock don't start overlapping hints.
    /// </summary>
    bool showingKey;
    /// <summary>
    /// Set on the first End contact so that LevelDone, the victory sound and the playTime addition
    /// happen only once.
    /// </summary>
    private bool hitend;
    public Vector3 lastCheckpoint = new Vector3(1, 0, -2);


    private void Start()
    {
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.name == "Start" && !LvlEngine.timerOn)
        {
            LvlEngine.timerOn = true;
        }

    }

    /// <summary>
    /// Calls RecieveDamage on each physics step spent inside a laser, in addition to the call
    /// OnTriggerEnter makes on entry.
    /// </summary>
    void OnTriggerStay(Collider collision)
    {
        if (collision.tag == "Laser")
        {
            LvlEngine.RecieveDamage();
        }
    }

  

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Laser")
        {
            print("enablee");
            // The laser collider is on a child of the object that holds LaserScript.
            coll.transform.parent.GetComponent<LaserScript>().EnableScale();
            LvlEngine.RecieveDamage();
            LvlEngine.difficulty.currentLaserHits += 1;

            PlayerPrefs.SetInt("laserHits", PlayerPrefs.GetInt("laserHits") + 1);

        }
        if (coll.name == "End" && !hitend)
        {
            movement.OnHitEndColl();
            LvlEngine.LevelDone();

            victorySound.Play();

            // Time.timeSinceLevelLoad is truncated to whole seconds before it is added to the
            // stored total.
            PlayerPrefs.SetInt("playTime", PlayerPrefs.GetInt("playTime") + (int)Time.timeSinceLevelLoad);

            hitend = true;
        }
        if (coll.tag == "Key")
        {
            coll.transform.GetChild(0).GetComponent<Animation>().Play("KeyOut");
            // Switching the collider off right away stops a second pickup during the 1.5 s the out
            // animation plays before Destroy; energy and artefacts do the same.
            coll.enabled = false;
            LvlEngine.keys++;
            keySound.Play();
            Destroy(coll.gameObject, 1.5f);

            PlayerPrefs.SetInt("collectedKeys", PlayerPrefs.GetInt("collectedKeys") + 1);
        }
        if (coll.tag == "Energy")
        {
            coll.transform.GetChild(0).GetComponent<Animation>().Play("EnergyOut");
            coll.enabled = false;
            LvlEngine.AddGameTime(5);
            energySound.Play();
            Destroy(coll.gameObject, 1.5f);
        }
        if (coll.tag == "Artefact")
        {
            coll.transform.GetChild(0).GetComponent<Animation>().Play("ItemScaleOut");
            coll.enabled = false;
            // Artefacts is accessed through the LevelEngine type, unlike keys on the LvlEngine
            // instance.
            LevelEngine.Artefacts++;
            LvlEngine.AddCoin();
            CoinSound.Play();
            Destroy(coll.gameObject, 1.5f);

            PlayerPrefs.SetInt("collected_coins", PlayerPrefs.GetInt("collected_coins") + 1);
        }
        if (coll.tag == "GroundArrow")
        {
            // Arrows are not removed; their sprite is swapped and the collider disabled so each
            // one lights up only once.
            coll.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = arrowOn;
            coll.enabled = false;
            arrowSound.Play();

        }
        if (coll.tag == "CheckPoint")
        {
            LvlEngine.SetNewCheckpoint(coll.transform);
        }

        if(coll.tag == "LosaTimer")
        {
            coll.GetComponent<LosaTiming>().EnableTimer();
        }

    }

    void OnCollisionEnter(Collision coll)
    {

        if (coll.gameObject.tag == "Lock")
        {
            if (LvlEngine.keys > 0)
            {
                if (LastLockPosition != coll.transform.position)
                {
                    coll.gameObject.GetComponent<Animation>().Play("LockOutAnim");
                    LvlEngine.keys--;
                    LastLockPosition = coll.transform.position;
                    unlockSound.Play();
                    PlayerPrefs.SetInt("unlockedLocks", PlayerPrefs.GetInt("unlockedLocks") + 1);
                }
            }
            else
            {
                if (!showingKey)
                    StartCoroutine(KeyFeedBack(coll.transform));
            }
        }
        if (coll.gameObject.tag == "NormalObstacle")
        {
            LvlEngine.RecieveDamage();
            LvlEngine.difficulty.currentObstacles += 1;
            PlayerPrefs.SetInt("obstacleHits", PlayerPrefs.GetInt("obstacleHits") + 1);
        }

    }

    /// <summary>
    /// Shows the lock's third child for 1.5 s as a hint that a key is needed.
    /// </summary>
    System.Collections.IEnumerator KeyFeedBack(Transform trans)
    {
        showingKey = true;
        trans.GetChild(2).gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        trans.GetChild(2).gameObject.SetActive(false);
        showingKey = false;
    }
}
