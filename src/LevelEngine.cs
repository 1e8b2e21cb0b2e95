/*
 * Runs one maze level from start to finish: Awake builds the maze and sets the time limit, Start
 * sets up tiles, lives, analytics and the quit button, and then LevelIntro, GetReady and Update
 * drive the intro, the countdown and the running clock. Damage goes through RecieveDamage, Die and
 * Revive, which use checkpoints, shields and a respawn count. When time or respawns run out,
 * DoContinueTimer offers a paid or video continue, and each path ends in either GetReady again,
 * EndLevel or LevelDone. The field multiplier is shared by the intro, countdown and coin-count
 * loops, so the skip buttons speed up whichever of them is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using SmartLocalization;
using Firebase.Analytics;


public class LevelEngine : MonoBehaviour {

	public StageRefsHolder[] stagesData;

	public GameObject[] mazeObjects;

	[Space(10)]
	public static int Artefacts;

	/// <summary>
	/// Static so other scripts can read it; once true, Update stops the clock and ignores Escape.
	/// </summary>
	public static bool LevelEnded;

	public int currentLevel;
	public int keys;
	public float timeLimit;
	public bool timerOn;

	public bool isBonusLevel;

	/// <summary>
	/// Stored by ShowIncentivizedAd; OnAdCompleted does not read it.
	/// </summary>
	private int rewardType;

	/// <summary>
	/// Number of coin continues bought this level; each one raises the next price by 300.
	/// </summary>
	private int currContinues;
	/// <summary>
	/// Ticks of the continue countdown, from 0 to 5.
	/// </summary>
	private int continueTime;
	private float currTimeLeft;

	private bool canLoadHome;
	private bool ticTacBool;
	private bool gameStarted;

	[Space(10)]
	public GameObject continueWindow;
	public GameObject failedWindow;
	public GameObject tutorialOneWindowB;
	public GameObject damageImage;
	public GameObject frozenUi;
	public GameObject frozenBallEffect;
	public GameObject shieldsParent;
	public GameObject magnetEffect;
	public GameObject coinsBonusText;
	public GameObject continueCoinsButton;
    public GameObject continueVideoButton;

	[Space(10)]
	public Transform startObject;
	public Transform endObject;
	public Transform checkPointParticles;

	public Transform playerFollower;

	[Space(10)]
	public Image timerIcon;
	public Image brokenHeartImage;

	[Space(10)]
	public Text totalCoinsText;
	public Text levelCoinsText;
	public Text endLevelCoinsText;
	public Text getReadyCountdown;
	public Text timerText;
	public Text levelIntroTitle;
	public Text levelIntroMessage;
	public Text damageText;
	public Text continueCostText;
	public Text levelDoneText;
	public Text continueMessageText;
    public Text continueTitleText;
	public Text respawnsText;
	public Text lostLifeText;

	[Space(10)]
	public Sprite frozenTimerIcon;
	public Sprite brokenHeartSprite;
	public Sprite infiniteHeartSprite;

	[Space(10)]
	public Animation topBarAnim;
	public Animation lvlDoneAnim;
	public Animation camAnim;
	public Animation fadeText;
	public Animation getReadyWindow;
	public Animation levelIntro;
	public Animation timerBarHandle;
	public Animation startAnim;
	public Animation coinImage;
	public Animation handleAnim;
	public Animation checkPointUIAnim;

	[Space(10)]
	public Scrollbar continueBarTimer;

	[Space(10)]
	public AudioSource defeatSound;
	public AudioSource levelMusic;
	public AudioSource tictacSound;
	public AudioSource laserDamageSound;
	public AudioSource shieldProtectSound;
	public AudioSource shieldStartSound;
	public AudioSource coinSound;
	public AudioSource checkPointSound;
	public AudioSource reviveSound;

	[Space(10)]
	public GameObject[] stagesVFX;
	public Sprite[] checkPointStates;

    [Space(10)]
	public CameraSmoothFollow camFollow;
	public DifficultyManager difficulty;
	public MouseMove2D playerMovement;
	public mazeManager mazeManagerScript;

	private Transform currentCheckPoint;

	/// <summary>
	/// Rigidbody constraints saved in Start so Revive can restore them after Die freezes the ball.
	/// </summary>
	private RigidbodyConstraints rbc;

	/// <summary>
	/// -1 means the shield booster was not used. 1 to 4 are shields left, and 0 means all were
	/// spent. RecieveDamage moves 0 to -1 the first time it turns the damage overlay red.
	/// </summary>
	private int shieldsAmount = -1;
	/// <summary>
	/// Start replaces this with 5 plus the skin's second stat; each coin continue adds 3.
	/// </summary>
	private int respawns = 5;
	/// <summary>
	/// Time scale for the intro, countdown and coin-count loops; the skip methods raise it and each
	/// loop resets it.
	/// </summary>
	private float multiplier = 1;
	private bool watchedContinueVideo;
    private bool continueForCoins;

	private bool timeFreeze;

	private bool canGetDamage = true;

	private bool playerFollowerEnabled;

	/// <summary>
	/// Becomes true after the 3-2-1 count, so SkipCurrWaitTime stops changing the countdown sound's
	/// pitch.
	/// </summary>
	private bool pitchCounter;

	/// <summary>
	/// Set by Die; false when respawns are gone, so Revive leaves movement off and GetReady turns
	/// it on after a continue.
	/// </summary>
	private bool shoudlEnableMovement;

	private void Awake() {

		//Sets the language to the correct one
		if (PlayerPrefs.GetInt("currLanguage") == 0) {
			LanguageManager.Instance.ChangeLanguage("en");
		} else {
			LanguageManager.Instance.ChangeLanguage("es-ES");
		}
		
		// Reset here because the static value survives from the previous level.
		LevelEnded = false;

		if(FirebaseDataManager.instance != null) {
			currentLevel = FirebaseDataManager.instance.currentLevel;
		}

		if(FirebaseDataManager.instance != null) {

			mazeManagerScript = FirebaseDataManager.instance.GetComponent<mazeManager>();
			// The level's own time plus 10 s for each point of the selected skin's first stat.
			currTimeLeft = timeLimit = mazeManagerScript.levelTime + FirebaseDataManager.instance.stats[0] * 10;

			// From level 300 on, a level whose last digit matches the bonus setting's is the bonus
			// level; only the bonus branch sets isBonusLevel, which LevelIntro uses to pick its texts.
			if(currentLevel % 10 != FirebaseDataManager.instance.GetLevelBonusLevel() % 10 || currentLevel < 300) {
				mazeManagerScript.createMaze(0, true);
			} else {
				mazeManagerScript.CreateBonusLevel();
				isBonusLevel = true;
			}
		}

		// Runs after maze creation; when there is no FirebaseDataManager, the timer shows whatever
		// timeLimit holds at this point.
		difficulty.Setup();

		timerText.text = Mathf.RoundToInt(currTimeLeft).ToString() + "s";

	}

	private void Start() {
		keys = 0;
		Artefacts = 0;

		// Stat index 1 adds extra respawns; e.g. a stat of 2 gives 7.
		respawns = 5 + FirebaseDataManager.instance.stats[1];

		// Movement stays off until GetReady finishes the countdown.
		playerMovement.enabled = false;
		currTimeLeft = timeLimit;

		rbc = playerMovement.GetComponent<Rigidbody>().constraints;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		respawnsText.text = respawns.ToString();
		totalCoinsText.text = PlayerPrefs.GetInt("coins").ToString();

		// Needs mazeManagerScript, which Awake assigns or SwitchStartTiles looks up itself.
		SwitchStartTiles();

		// Both branches start the intro; they differ only in making sure the "Controls" key ends
		// up as 1.
		if (PlayerPrefs.HasKey ("Controls")) {
			StartCoroutine(LevelIntro());
			if (PlayerPrefs.GetInt ("Controls") == 0) {
				PlayerPrefs.SetInt ("Controls", 1);
			}
		} else {
			StartCoroutine(LevelIntro());
			PlayerPrefs.SetInt ("Controls", 1);
		}

		if (PlayerPrefs.HasKey ("lastLevelStarted")) {

			//Check if the current player is still in the same level as the time he started it
			if (PlayerPrefs.GetInt ("lastLevelStarted") != currentLevel) {
				FirebaseAnalytics.LogEvent("Level_Started", new Parameter("Level",currentLevel));
				PlayerPrefs.SetInt ("lastLevelStarted", currentLevel);
			} else {
				FirebaseAnalytics.LogEvent ("Level_Reload", new Parameter("Level", currentLevel));
				PlayerPrefs.SetInt("restarts", ++difficulty.currentRestarts);
			}

		} else {
			FirebaseAnalytics.LogEvent("Level_Started", new Parameter("Level",currentLevel));
			PlayerPrefs.SetInt ("lastLevelStarted", currentLevel);
		}

		// Listeners are cleared first so a quit button reused across levels calls EndLevel only
		// once.
		Settings_Controller.instance.quitButton.onClick.RemoveAllListeners();
		Settings_Controller.instance.quitButton.onClick.AddListener(() => { EndLevel(); });

		// The stage index is the level divided by 10, e.g. level 37 uses entry 3, so stagesVFX
		// needs an entry, null or not, for every stage reached.
		if (stagesVFX [currentLevel / 10] != null) {
			stagesVFX [currentLevel / 10].SetActive (true);
			playerFollowerEnabled = true;
		}
        
        // Fetches early so a rewarded video may be ready by the time the continue window checks
        // for one.
        if(!watchedContinueVideo && !AdinCube.Rewarded.IsReady()) {
            AdinCube.Rewarded.Fetch();
        }
	}

	private void Update() {
		// The clock runs only while the level is live, the timer is on and settings are closed;
		// the time-freeze booster still updates the text but stops the countdown.
		if(!LevelEnded && timerOn &&!Settings_Controller.instance.gamePaused) {

			if(!timeFreeze)
				currTimeLeft -= Time.deltaTime;

			timerText.text = Mathf.RoundToInt(currTimeLeft).ToString() + "s";

			if(currTimeLeft <= 0) {
				// DoContinueTimer sets timerOn to false before its first yield, so this starts it
				// on a single frame only.
				StartCoroutine(DoContinueTimer());

				if(ticTacBool) {
					tictacSound.Stop();
					ticTacBool = false;
				}
			}
		}
		if(!LevelEnded && timerOn) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				if(!Settings_Controller.instance.gamePaused) {
					Settings_Controller.instance.OpenSettings();
				} else {
					Settings_Controller.instance.OpenQuitWindow();
				}
			}

			if (playerFollowerEnabled) {
				// Follows the ball on X and Z but pins Y to 0, so the stage effect stays on the
				// floor.
				playerFollower.position = new Vector3(playerMovement.transform.position.x, 0, playerMovement.transform.position.z);
			}

		}
	}

	public void StartGame() {

		StartCoroutine(LevelIntro());
	}

	/// <summary>
	/// Shows the level or bonus title, then waits 4 units of scaled time before the countdown. Each
	/// SkipStartAnim adds 0.5 to the speed: at 2.0, the wait left takes half as long.
	/// </summary>
	private IEnumerator LevelIntro() {
		if (!isBonusLevel) {
			levelIntroTitle.text = LanguageManager.Instance.GetTextValue("TXT_Level") + " " + (currentLevel + 1);
			levelIntroMessage.text = LanguageManager.Instance.GetTextValue ("G_FTE");
		} else {
			levelIntroTitle.text = LanguageManager.Instance.GetTextValue ("G_BL");
			levelIntroMessage.text = LanguageManager.Instance.GetTextValue ("G_BLM");
		}

		levelIntro.GetComponent<AudioSource>().PlayDelayed(0.8f);
		levelIntro.Play();

		float t = 0;
		multiplier = 1f;

		while (t < 4) {
			t += Time.deltaTime * multiplier;
			yield return null;
		}

		levelIntro.gameObject.SetActive(false);

        // A life is taken when the intro ends, not on a restart; nothing is taken if LivesManager
        // says no life can be lost.
        if(GetComponent<LivesManager>().canLooseLife()) {
            GetComponent<LivesManager>().looseOneLife();
        } else {
            Debug.Log("FUCK IT");
        }

        StartCoroutine(GetReady());
	}

	/// <summary>
	/// Raises the intro's sound pitch and animation speed along with the wait loop in LevelIntro,
	/// so all three stay in step.
	/// </summary>
	public void SkipStartAnim() {
		multiplier += 0.5f;
		levelIntro.GetComponent<AudioSource>().pitch = multiplier;
		levelIntro["LevelIntro"].speed = multiplier;
	}

	/// <summary>
	/// Used both at level start and after every continue or rewarded video. Each number waits one
	/// scaled second, and multiplier goes back to 1 before each number, so a skip speeds up only
	/// the number on screen.
	/// </summary>
	private IEnumerator GetReady() {

		pitchCounter = false;

		// Lowers the camera's music source; FadeInMusic later treats this volume as full volume.
		Camera.main.GetComponent<AudioSource>().volume = 0.3f;

		Animation numberAnim = getReadyCountdown.GetComponent<Animation>();

		multiplier = 1;

		getReadyWindow.GetComponent<AudioSource>().pitch = multiplier;
		getReadyWindow.GetComponent<CanvasGroup>().alpha = 1;

		continueWindow.SetActive(false);
		getReadyWindow.gameObject.SetActive(true);

		getReadyCountdown.text = 3.ToString();
		numberAnim.Stop();
		numberAnim.Play();
		yield return StartCoroutine(GetReadyNumber(1f));

		getReadyCountdown.text = 2.ToString();
		multiplier = 1f;
		getReadyWindow.GetComponent<AudioSource>().pitch = multiplier;
		numberAnim.Stop();
		numberAnim.Play();
		yield return StartCoroutine(GetReadyNumber(1f));

		getReadyCountdown.text = 1.ToString();
		multiplier = 1f;
		getReadyWindow.GetComponent<AudioSource>().pitch = multiplier;
		numberAnim.Stop();
		numberAnim.Play();
		yield return StartCoroutine(GetReadyNumber(1f));

		pitchCounter = true;

		getReadyWindow.GetComponent<AudioSource>().pitch = 1f;

		getReadyCountdown.text = LanguageManager.Instance.GetTextValue("TGo");
		numberAnim.Stop();
		numberAnim.Play();

		yield return new WaitForSeconds(0.5f);

		getReadyWindow.Play();

		yield return new WaitForSeconds(0.5f);

		multiplier = 1;

		// Only the first countdown plays the start animation, nudges the ball and uses up
		// boosters; gameStarted stops later countdowns from repeating this.
		if(!gameStarted) {
			startAnim.Play();
			playerMovement.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * 1);
			gameStarted = true;

			EnablePowerUps();

			yield return new WaitForSeconds(0.5f);
		}

		// Level 0 keeps the clock and movement off behind the tutorial window until
		// ContinueTutorial(0) is called.
		if(currentLevel == 0) {
			timerOn = false;
            playerMovement.enabled = false;
			tutorialOneWindowB.SetActive(true);
			getReadyWindow.gameObject.SetActive(false);

		} else {
			timerOn = true;
            playerMovement.enabled = true;
			getReadyWindow.gameObject.SetActive(false);

		}

		StartCoroutine(FadeInMusic());

		multiplier = 1;
		getReadyWindow.GetComponent<AudioSource>().pitch = multiplier;
	}

	/// <summary>
	/// Counts duration seconds scaled by multiplier, clamping t so the loop ends on the frame it
	/// reaches duration.
	/// </summary>
	private IEnumerator GetReadyNumber(float duration) {

		float t = 0f;

		while (t < duration) {
			t += Time.deltaTime * multiplier;
			if (t > duration) {
				t = duration;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Starts t at 0.9 of 3, so the first volume (0.3 of the original) matches the value set just
	/// before playing. It then rises to the full original volume over about 2.1 seconds.
	/// </summary>
	private IEnumerator FadeInMusic() {

		AudioSource source = Camera.main.GetComponent<AudioSource>();

		float originalVolume = source.volume;
		source.volume = originalVolume * 0.3f;
		source.Play();

		float t = 0.9f;
		while (t < 3) {
			t += Time.deltaTime;
			if (t > 3) {
				t = 3;
			}
			source.volume = originalVolume * (t / 3);

			yield return null;
		}
	}

	/// <summary>
	/// Only tutorial 0 is handled; other values do nothing.
	/// </summary>
	public void ContinueTutorial(int tut) {

		if(tut == 0) {
			timerOn = true;
			playerMovement.enabled = true;
		}
	}
    
    /// <summary>
    /// Stopping all coroutines halts the continue countdown but also any running damage grace or
    /// revive. Closing the shop restarts the countdown, and the second listener then clears every
    /// close-button listener so this runs once.
    /// </summary>
    public void OpenShopFromContinueWindow() {
        
        StopAllCoroutines();
        continueTime = 0;

        Shop_Controller.instance.OpenCloseButton(true);
        //Start the countdown again if he clicks on X
        Shop_Controller.instance.closeButton.onClick.AddListener(() => { StartCoroutine(DoContinueTimer()); });
        Shop_Controller.instance.closeButton.onClick.AddListener(() => { Shop_Controller.instance.closeButton.onClick.RemoveAllListeners(); });
    }

	/// <summary>
	/// Shows the continue window and waits 5 ticks of 1.5 s, 7.5 s in all, then ends the level. The
	/// only way out before that is ContinueButton or the shop, which stop this coroutine. Times
	/// under one second are zeroed so the display reads 0.
	/// </summary>
	private IEnumerator DoContinueTimer() {

		SetupWindow();

		timerOn = false;

		if(currTimeLeft < 1) {
			currTimeLeft = 0;
		}

		if(!continueWindow.activeInHierarchy) {
			continueWindow.SetActive(true);
		}
		playerMovement.enabled = false;

		// The price grows with each continue bought: 300 for the first, 600 for the second, and so
		// on.
		continueCostText.text = (300 * (currContinues + 1)).ToString();

		continueTime = 0;

		while(continueTime < 5) {
			yield return new WaitForSeconds(1.5f);

			continueTime++;

			handleAnim.Play();
			// The bar loses 0.2 per tick: 0.8 after the first and 0 after the fifth.
			continueBarTimer.size = (1 - (continueTime * 2 * 0.1f));

			// continueTime has already been increased here, so 0 never occurs; the handle is green
			// at 1, yellow at 2–3 and red at 4–5.
			if(continueTime == 0 || continueTime == 1) {
				handleAnim.GetComponent<Image>().color = Color.green;
			}  
			if (continueTime == 2 || continueTime == 3) {
				handleAnim.GetComponent<Image>().color = Color.yellow;

			}  if (continueTime == 4 || continueTime == 5) {
				handleAnim.GetComponent<Image>().color = Color.red;
			}
		}

		yield return new WaitForSeconds(0.5f);


		continueWindow.GetComponent<Animation>().Play("BasicWindowOut");

		EndLevel();
	}

	/// <summary>
	/// Picks the continue button and the texts. The title key depends on whether the window opened
	/// because respawns hit 0 or because time ran out.
	/// </summary>
	private void SetupWindow() {

		int useRespawns = 0;

		if(respawns == 0) {
			useRespawns = 1;
		}
		
		//Setup the button

        if(!watchedContinueVideo && UnityEngine.Random.Range(0, 10) > 5 && !PlayerPrefs.HasKey("ADS") && AdinCube.Rewarded.IsReady()) {

            continueVideoButton.SetActive(true);
            continueCoinsButton.SetActive(false);
            continueMessageText.text = LanguageManager.Instance.GetTextValue("CN_MSGV");
            
            AdinCube.Rewarded.Fetch();
            watchedContinueVideo = true;
            continueForCoins = false;
            
		} else {

			continueVideoButton.SetActive(false);
            continueCoinsButton.SetActive(true);
            continueMessageText.text = LanguageManager.Instance.GetTextValue("CN_MSGC");
            
            continueForCoins = true;
            watchedContinueVideo = true;
		}

        if (useRespawns == 0) {
			continueTitleText.text = LanguageManager.Instance.GetTextValue("OOT");

		} else {
			continueTitleText.text = LanguageManager.Instance.GetTextValue("OOR");
		}

	}

	/// <summary>
	/// Handles both continue buttons. Coins pay for revival at once, and a video continue finishes
	/// in OnAdCompleted once the ad completes. Declining plays the window-out animation and fails
	/// the level.
	/// </summary>
	public void ContinueButton(bool accept) {
		StopAllCoroutines();
		// The damage grace period stopped above runs again, so damage is taken again after it.
		StartCoroutine(DamageTimeRate());

		continueTime = 0;
		continueBarTimer.size = 1;
		handleAnim.GetComponent<Image>().color = Color.green;

		if(accept) {
			if(continueForCoins) {
				if(PlayerPrefs.GetInt("coins") >= 300 * (currContinues + 1)) {

					// With no respawns left the ball is still frozen at the checkpoint, so it has
					// to be revived before the countdown gives back control.
					if (respawns == 0) {
						StartCoroutine(Revive());
					}

					// Both coin and video continues give the same 10 s, capped at the level limit
					// by AddGameTime.
					AddGameTime(10);
					respawns += 3;
					respawnsText.text = respawns.ToString();

					PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - (300 * (currContinues + 1)));
					totalCoinsText.text = PlayerPrefs.GetInt("coins").ToString();

					currContinues ++;
					StartCoroutine(GetReady());
					continueWindow.GetComponent<Animation>().Play("BasicWindowOut");

				} else {
                    // Not enough coins opens the shop instead of spending; closing the shop
                    // restarts the countdown.
                    OpenShopFromContinueWindow();
				}
			} else {

                if(!AdinCube.Rewarded.IsReady()) {
                    AdinCube.Rewarded.Fetch();
                } 

                AdinCube.Rewarded.Show();
            }

		} else {
			continueWindow.GetComponent<Animation>().Play("BasicWindowOut");
			EndLevel();
		}
	}

	/// <summary>
	/// Opens the booster window when LivesManager allows another play, otherwise goes home.
	/// </summary>
	public void RestartLevel() {
		if(GetComponent<LivesManager>().canPlay()) {
            BoostersScript.instance.OpenWindow(0);
		} else {
			canLoadHome = true;
			StartCoroutine(HomeLoader());
		}
	}

	/// <summary>
	/// Fails the level: shows the failed window, stops clock and movement and logs the quit.
	/// </summary>
	public void EndLevel() {
		timerOn = false;
		currTimeLeft = 0;
		failedWindow.SetActive(true);
		StartCoroutine(LevelEndHeartSpriteSwitch());
		playerMovement.enabled = false;
		defeatSound.Play();

        FirebaseAnalytics.LogEvent("Level_Quit", new Parameter("Level",currentLevel));
	}

	/// <summary>
	/// Waits 1.1 s before swapping the heart image; the sprite and text depend on whether lives are
	/// unlimited.
	/// </summary>
	private IEnumerator LevelEndHeartSpriteSwitch() {

		if(!GetComponent<LivesManager>().isUnlimitedLives()) {
			lostLifeText.text = LanguageManager.Instance.GetTextValue("LFYL");
			yield return new WaitForSeconds(1.1f);
			brokenHeartImage.sprite = brokenHeartSprite;
		} else {
			lostLifeText.text = LanguageManager.Instance.GetTextValue("LFIL");
			yield return new WaitForSeconds(1.1f);
			brokenHeartImage.sprite = infiniteHeartSprite;
		}
	}

	public void ExitLevel() {

		FirebaseAnalytics.LogEvent("Level_Exit", new Parameter("Level", currentLevel));
		StartCoroutine(HomeLoader());
	}

	public void AddCoin() {

		if (coinImage.isPlaying) {
			coinImage.Stop();
		}
		coinImage.Play();

		// Passes Artefacts as it is now, so the counter shows this value 0.3 s later, in time with
		// the coin animation.
		StartCoroutine(UpdateTextLater(Artefacts));
	}


	IEnumerator UpdateTextLater(int artefacts) {

		yield return new WaitForSeconds(0.3f);

		levelCoinsText.text = artefacts.ToString();
	}

	/// <summary>
	/// Setting LevelEnded first stops Update's clock right away. The remaining time is given to the
	/// difficulty manager, and the stored restart count goes back to 0.
	/// </summary>
	public void LevelDone() {
		LevelEnded = true;
		levelDoneText.text = LanguageManager.Instance.GetTextValue("TXT_Level") + " " + (currentLevel + 1) + " " + LanguageManager.Instance.GetTextValue("TXT_Compl");

		StartCoroutine(WaitForBallDisableCam());
		timerOn = false;

		StartCoroutine(DoAnimations());

		playerMovement.leftController.GetComponent<Animation>().Play ("ItemScaleOut");

		GetComponent<LivesManager>().refillOneLife(false);

		FirebaseAnalytics.LogEvent("Level_Done", 
			new Parameter("Level", currentLevel),
			new Parameter("Time_Left", Mathf.RoundToInt(currTimeLeft)),
			new Parameter("Collected_Coins", Artefacts)
		);

		difficulty.currentTime = (int)currTimeLeft;
		difficulty.SetSkillLevel();

		PlayerPrefs.SetInt("restarts", 0);


		// The next level is unlocked only when this is the furthest level reached; replaying an
		// older level leaves the stored progress alone.
		if(PlayerPrefs.GetInt("currentLevel") == currentLevel) {
			PlayerPrefs.SetInt("currentLevel", currentLevel + 1);
		}

		if(ticTacBool) {
			tictacSound.Stop();
			ticTacBool = false;
		}

		// Only shields still left (count above 0) have visuals to hide.
		if(shieldsAmount > 0) {
			HideShieldsOnEnd();
		}

		if(magnetEffect.gameObject.activeInHierarchy) {
			magnetEffect.GetComponent<Animation>().Play("MagnetParticlesOut");
		}
	}

	/// <summary>
	/// Runs the end-screen sequence. The coin total counts up over 0.5 s (faster if multiplier is
	/// raised), then any percentage bonus is added. canLoadHome becomes true only at the end, which
	/// enables LoadHome.
	/// </summary>
	IEnumerator DoAnimations() {

		yield return new WaitForSeconds(0.5f);

		camAnim.Play("CamLookUp");
		topBarAnim.Play();

		yield return new WaitForSeconds(0.3f);

		lvlDoneAnim.gameObject.SetActive(true);

		yield return new WaitForSeconds(3);

		float t = 0f;

		multiplier = 1f;

		coinSound.Play();

		while (t < 1) {
			t += Time.deltaTime * multiplier / 0.5f;
			if (t > 1) {
				t = 1;
			}
			endLevelCoinsText.text = Mathf.RoundToInt(Mathf.Lerp(0, Artefacts, t)).ToString();

			yield return null;
		}


		coinSound.Stop();
		multiplier = 1;
		//Bonus from skillScore
		float bonusModifier = FirebaseDataManager.instance.stats[2] * 20;

		if(bonusModifier > 0) {

			yield return new WaitForSeconds(0.5f);
			coinSound.Play();

			//Show the amount
			coinsBonusText.SetActive(true);
			coinsBonusText.GetComponent<Text>().text = "+" + bonusModifier + LanguageManager.Instance.GetTextValue("BCoi");

			int startCoins = Artefacts;

			//Add the percent modifier
			int endCoins = Mathf.RoundToInt(Artefacts * (1 + bonusModifier * 0.01f));

			//Update artefacts
			Artefacts = endCoins;

			t = 0f;

			while (t < 1) {
				t += Time.deltaTime * multiplier / 0.5f;
				if (t > 1) {
					t = 1;
				}
				endLevelCoinsText.text = Mathf.RoundToInt(Mathf.Lerp(startCoins, endCoins, t)).ToString();

				yield return null;
			}

			coinSound.Stop();
		}

		fadeText.gameObject.SetActive(true);

		canLoadHome = true;
	}

	/// <summary>
	/// Replaces multiplier rather than adding to it; the pitch follows only while the 3-2-1 count
	/// is running.
	/// </summary>
	public void SkipCurrWaitTime(int speed) {
		multiplier = speed;

		if(!pitchCounter) {
			getReadyWindow.GetComponent<AudioSource>().pitch = multiplier;
		}
	}

	public void LoadHome() {

		if(canLoadHome) {
			StartCoroutine(HomeLoader());
		}
	}

	/// <summary>
	/// An interstitial is shown only when the "ADS" key holds 0 or is absent, the level has reached
	/// the ad start level, and the level number is even. The scene load then happens 0.3 s later
	/// whether or not an ad was shown.
	/// </summary>
	private IEnumerator HomeLoader() {

		if(FirebaseDataManager.instance != null && PlayerPrefs.GetInt("ADS") == 0 && currentLevel >= FirebaseDataManager.instance.GetLevelStartAdsEnd() && currentLevel % 2 == 0) {
			if(AdinCube.Interstitial.IsReady()) {
				AdinCube.Interstitial.Show();
			}
		}

		yield return new WaitForSeconds(0.3f);

		LoadingScreen.instance.LoadLevel(0);
	}

	//Rewarded Ads

	public void ShowIncentivizedAd(int rew) {
		rewardType = rew;
		AdinCube.Rewarded.Show();
	}
	
	/// <summary>
	/// Subscribed here and removed in OnDisable, so a disabled engine gets no ad callbacks.
	/// </summary>
	void OnEnable() {
		AdinCubeRewardedEventManager.OnAdCompleted += OnAdCompleted;
	}
	
	void OnDisable() {
		AdinCubeRewardedEventManager.OnAdCompleted -= OnAdCompleted;
	}
	
	/// <summary>
	/// Grants the video continue: +10 s, a revive if respawns are gone, then a new countdown.
	/// Respawns are not added, unlike a coin continue.
	/// </summary>
	void OnAdCompleted() {
		AddGameTime(10);

		if (respawns == 0) {
			StartCoroutine(Revive());
		}
		StartCoroutine(GetReady());
		continueWindow.GetComponent<Animation>().Play("BasicWindowOut");
	}

	/// <summary>
	/// Fills the start and end platforms with random wall prefabs from this stage's set. The stage
	/// is the level divided by 10, so stagesData needs an entry for it.
	/// </summary>
	public void SwitchStartTiles() {

		int levelStage = currentLevel / 10;

		if (mazeManagerScript == null) {

			if (FirebaseDataManager.instance != null) {

				mazeManagerScript = FirebaseDataManager.instance.GetComponent<mazeManager>();

			} else {

				mazeManagerScript = GameObject.Find("CurrentLevel").GetComponent<mazeManager>();

			}
		}

		GameObject[] objectsArr = stagesData[levelStage].walls;

		int objArrLength = objectsArr.Length;

		//Instantiate the start and stop tiles for the level

		Vector3 currPos = new Vector3(0, 0, 0);

		for (int i = 0; i < 5; i++) {
			for (int j = 0; j < 4; j++) {

				// Of the 5 × 4 cells, 11 pass this test. Start tiles cover x -2..2 and z -2..1 on
				// three sides, open toward +z. Each end tile is the mirror, e.g. i=0, j=0 puts
				// start at (-2,0,-2) and end at (2,0,2).
				if (i == 0 || j == 0 || i == 4) {
					//Creates the start object
					currPos.Set(-2 + i, 0, -2 + j);

					GameObject g = Instantiate(objectsArr[UnityEngine.Random.Range(0, objArrLength)], startObject);
					g.transform.localPosition = currPos;
					g.transform.rotation = Quaternion.Euler(-90, 0, 0);

					//Creates the end object
					currPos.Set(2 - i, 0, 2 - j);

					g = Instantiate(objectsArr[UnityEngine.Random.Range(0, objArrLength)], endObject);
					g.transform.localPosition = currPos;
					g.transform.rotation = Quaternion.Euler(-90, 0, 0);

				}
			}
		}
	}

	public void AddGameTime(float timeToAdd) {
		// Clamped to [0, timeLimit]: with a 60 s limit, 55 s left plus 10 gives 60, not 65.
		currTimeLeft = Mathf.Clamp(currTimeLeft + timeToAdd, 0, timeLimit);
		damageText.text = "+" + timeToAdd + " " + LanguageManager.Instance.GetTextValue ("sec");
		damageText.color = Color.cyan;
		damageText.GetComponent<Animation>().Stop();
		damageText.GetComponent<Animation>().Play();

		timerBarHandle.Play();
	}

	/// <summary>
	/// Marks the old checkpoint inactive and the new one active, then moves the particles under it.
	/// The sound plays only when the particles change parent, so touching the current checkpoint
	/// again is silent.
	/// </summary>
	public void SetNewCheckpoint(Transform checkPoint) {

		if(currentCheckPoint != null) {
			currentCheckPoint.GetComponentInChildren<SpriteRenderer>().sprite = checkPointStates[1];
		}

		currentCheckPoint = checkPoint;

		if(checkPointParticles.parent != currentCheckPoint) {
			checkPointSound.Play();
		}
		
		checkPointParticles.SetParent(currentCheckPoint);
		checkPointParticles.localPosition = new Vector3(0, -0.45f, 0);
		currentCheckPoint.GetComponentInChildren<SpriteRenderer>().sprite = checkPointStates [0];

	}

	/// <summary>
	/// Ignored during the grace period or while the clock is off. A shield absorbs the hit if one
	/// is left, otherwise the ball dies.
	/// </summary>
	public void RecieveDamage() {
		if(canGetDamage && timerOn) {
			if(shieldsAmount <= 0) {
				// Only the first unshielded hit after the shields run out turns the overlay red;
				// moving to -1 stops this from repeating.
				if(shieldsAmount == 0) {

					damageImage.GetComponent<Image>().color = Color.red;
					shieldsAmount -= 1;
				}

				damageImage.SetActive(true);
				laserDamageSound.Play();
				StartCoroutine(Die());
			} else {
				shieldsAmount -= 1;
				damageImage.SetActive(true);
				// The count is lowered first, so with 4 shields the first hit plays child 3;
				// shields are used from the last child down.
				shieldsParent.transform.GetChild(shieldsAmount).GetComponent<Animation>().Play();
				shieldProtectSound.Play();
				StartCoroutine(DamageTimeRate());

				damageText.text = LanguageManager.Instance.GetTextValue ("Bshild");
				damageText.color = Color.yellow;
				damageText.GetComponent<Animation>().Play();
			}
		}
	}

	/// <summary>
	/// Freezes the ball and plays the death trigger. After 0.5 s it spends a respawn or, with none
	/// left, opens the continue countdown.
	/// </summary>
	private IEnumerator Die() {

		if(currentCheckPoint != null) {
			camFollow.Revive(currentCheckPoint.position);
		} else {
			// Without a checkpoint, the camera and ball go back to the fixed start point (1, 1,
			// -2).
			camFollow.Revive(new Vector3(1, 1, -2));
		}
		StartCoroutine(DamageTimeRate());

		playerMovement.enabled = false;
		playerMovement.GetComponent<Animator>().SetTrigger("Dead");
		checkPointUIAnim.Play();

		playerMovement.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

		yield return new WaitForSeconds(0.5f);

		if(respawns > 0) {
			respawns--;
			respawnsText.text = respawns.ToString();
			shoudlEnableMovement = true;
			StartCoroutine(Revive());
		} else {
			shoudlEnableMovement = false;
			StartCoroutine(DoContinueTimer());
		}
	}

	/// <summary>
	/// Moves the ball to the checkpoint and restores its constraints after 0.5 s. Movement comes
	/// back only when Die allowed it; otherwise GetReady restores it after a continue.
	/// </summary>
	private IEnumerator Revive() {

		if(currentCheckPoint != null) {
			playerMovement.transform.position = currentCheckPoint.position;
		} else {
			playerMovement.transform.position = new Vector3(1, 1, -2);
		}
		reviveSound.Play();

		// Checkpoint objects must be named with an integer for int.Parse to succeed; -1 is logged
		// when there is no checkpoint.
		int checkPointId = currentCheckPoint != null ? int.Parse(currentCheckPoint.name) : -1;
		FirebaseAnalytics.LogEvent("Player_Respawned", new Parameter("Level", currentLevel), new Parameter("CheckPoint", checkPointId));
		yield return new WaitForSeconds(0.5f);

		playerMovement.GetComponent<Rigidbody>().constraints = rbc;

		if(shoudlEnableMovement) {   
			playerMovement.enabled = true;
		}

		PlayerPrefs.SetInt("revivedTimes", PlayerPrefs.GetInt("revivedTimes") + 1);
	}

	/// <summary>
	/// Blocks further damage for 1.2 s after a hit or revive, then hides the overlay.
	/// </summary>
	private IEnumerator DamageTimeRate() {
		canGetDamage = false;
		yield return new WaitForSeconds(1.2f);
		damageImage.SetActive(false);
		canGetDamage = true;
	}

	/// <summary>
	/// Applies each booster chosen before the level: 0 freezes the clock, 1 gives 4 shields, 2
	/// turns on the magnet. Each one lowers its stored count, clears its flag so it is not applied
	/// twice, and adds to the usage counter.
	/// </summary>
	private void EnablePowerUps() {

		for (int i = 0; i < 3; i++) {
			if (BoostersScript.enabledBoosters [i] == true) {

				if (i == 0) {

					frozenUi.SetActive (true);
					frozenBallEffect.SetActive (true);

					timerIcon.sprite = frozenTimerIcon;
					timeFreeze = true;
					PlayerPrefs.SetInt ("booster0", PlayerPrefs.GetInt ("booster0") - 1);
					BoostersScript.enabledBoosters [i] = false;

					frozenUi.GetComponent<AudioSource>().Play();
					PlayerPrefs.SetInt("usedBoosters", PlayerPrefs.GetInt("usedBoosters") + 1);
				}

				if (i == 1) {

					shieldsParent.SetActive (true);
					shieldsParent.GetComponent<Animation>().Play("ShieldsAnimIn");
					shieldStartSound.Play();
					StartCoroutine(WaitForShieldInAnim());
					shieldsAmount = 4;
					damageImage.GetComponent<Image>().color = new Color(1, 0.9f, 0, 1);

					PlayerPrefs.SetInt ("booster1", PlayerPrefs.GetInt ("booster1") - 1);
					BoostersScript.enabledBoosters [i] = false;
					PlayerPrefs.SetInt("usedBoosters", PlayerPrefs.GetInt("usedBoosters") + 1);
				}

				if (i == 2) {

					magnetEffect.SetActive (true);
					PlayerPrefs.SetInt ("booster2", PlayerPrefs.GetInt ("booster2") - 1);
					BoostersScript.enabledBoosters [i] = false;
					PlayerPrefs.SetInt("usedBoosters", PlayerPrefs.GetInt("usedBoosters") + 1);
				}

			}
		}
	}

	/// <summary>
	/// Switches to the looping shield animation once the 2 s intro animation is over.
	/// </summary>
	private IEnumerator WaitForShieldInAnim() {

		yield return new WaitForSeconds(2f);
		shieldsParent.GetComponent<Animation>().Play("ShieldsAnim");
	}

	public void PauseGame() {
		Settings_Controller.instance.OpenSettings();
	}

	/// <summary>
	/// The 0.5 s delay lets the camera keep following the ball briefly before the end-of-level
	/// camera animation.
	/// </summary>
	private IEnumerator WaitForBallDisableCam() {

		yield return new WaitForSeconds(0.5f);
		camFollow.follow = false;
	}

	/// <summary>
	/// Shields are used from the highest index down, so children 0 to shieldsAmount-1 are the ones
	/// still shown.
	/// </summary>
	private void HideShieldsOnEnd() {
		for(int i = 0; i < shieldsAmount; i++) {
			shieldsParent.transform.GetChild(i).GetComponent<Animation>().Play();
		}
	}
}
