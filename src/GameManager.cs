/*
 * Drives the home screen of a level-based game. On start it reads the saved level, finds its stage
 * of ten levels, and sets up a horizontal pager of stages, each holding a vertical pager of ten
 * level dots. It then runs a numbered chain of steps through NextChainAction. A step may open a
 * window and stop there, and that window's button handler resumes the chain after a delay.
 * Progress, rewards, booster counts and once-per-level or once-per-day markers live in
 * PlayerPrefs, so each check compares a stored marker with the current level or date.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Firebase.Analytics;
using SmartLocalization;

public class GameManager : MonoBehaviour
{
    public GameObject livesWindow;
    public GameObject rateWindow;
    public GameObject maxLevelWindow;
    public GameObject lifeAnimation;
    public GameObject playLevelWindow;
    public GameObject rewardBoosterWindow;
    public GameObject dailyRewardWindow;
    public GameObject dailyRewCollectButton;
    public Animation stagesStartAnim;
    public Sprite artefactSprite;
    public Sprite infiniteHeart;
    public Sprite normalHeart;
    public LivesManager livesSys;
    public HorizontalScrollSnap snapScrollStage;
    public StageRefs[] stageRefs;
    public Scrollbar stagesScrollBar;
    public Transform boosterRewardIconsParent;
    public Transform dailyRewardsDays;
    public Sprite[] boosterSprites;
    public Sprite[] levelStates;
    public Sprite[] stagesSprites;
    public Text playWindowLevelText;
    public Text boosterRewardText;
    public Text rateTitleText;
    public Text rateMessageText;
    public Text boosterRewardTitle;
    public AudioSource levelMusic;
    public UI_RewardGiver rewardGiver;
    public Prixie_Controller prixie;
    public Vector4[] offSetStageWindow;

    /// <summary>
    /// Stage index, set only as _currentLevel / 10 with integer division, so level 23 lies in stage
    /// 2. It equals totalStages once the level reaches totalStages * 10.
    /// </summary>
    private int _currentStage;
    /// <summary>
    /// Saved level index, 0 when no value is stored; levels 10*s to 10*s+9 belong to stage s.
    /// </summary>
    private int _currentLevel;
    private int totalStages;
    /// <summary>
    /// Booster index picked by CheckForBoosterReward and credited by CollectBoosterReward, so the
    /// check must run before the collect button is used.
    /// </summary>
    private int rewToGive;
    private bool settings = false;
    private bool initStages = false;
    /// <summary>
    /// Set by SetFirstTimeBool; it makes step 3 slide the scrollbar instead of playing the intro
    /// animation.
    /// </summary>
    private bool firstLoadHome = false;

    void Awake()
    {
        // The count is taken here, before SetStagesAnchors loops over it and before Init in Start.
        totalStages = stageRefs.Length;
        SetStagesAnchors();
    }

    void Start()
    {
        Init();
    }

    void Init()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // GetInt returns 0 when the key is missing, so a new player starts at level 0 in stage 0.
        _currentLevel = PlayerPrefs.GetInt("currentLevel");
        _currentStage = _currentLevel / 10;
        PlayerPrefs.SetInt("currentStage", _currentStage);

        // SetupStages wires the stage pages before EnableMaxLevelWindow may change the view, and
        // the chain starts at step 0 only after both.
        SetupStages();
        EnableMaxLevelWindow();
        PlayMusic();
        NextChainAction(0);
        InitAdinCube();
    }

    /// <summary>
    /// Picks one of four layout presets from the short-to-long side ratio, whatever the
    /// orientation, and applies it to every stage page. For example, 1080x1920 gives 0.5625 and
    /// preset 2, while 1080x2160 gives exactly 0.5 and preset 3.
    /// </summary>
    void SetStagesAnchors()
    {
        float minSize;
        float maxSize;
        if (Screen.width < Screen.height)
        {
            minSize = Screen.width;
            maxSize = Screen.height;
        }
        else
        {
            minSize = Screen.height;
            maxSize = Screen.width;
        }
        float ratio = minSize / maxSize;
        int currResIndex = 0;
        if (ratio >= 0.7f)
        {
            currResIndex = 0;
        }
        if (ratio < 0.7f && ratio >= 0.6f)
        {
            currResIndex = 1;
        }
        // At the boundaries a ratio of 0.6 takes preset 1 and 0.5 takes preset 3, so each ratio
        // matches exactly one branch.
        if (ratio < 0.6f && ratio > 0.5f)
        {
            currResIndex = 2;
        }
        if (ratio <= 0.5f)
        {
            currResIndex = 3;
        }

        for (int i = 0; i < totalStages; i++)
        {
            // Each Vector4 is read as left x, top y, right z and bottom w insets. offsetMin takes
            // left and bottom, and offsetMax takes the negated right and top. offSetStageWindow
            // needs at least four entries.
            stageRefs[i].transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(offSetStageWindow[currResIndex].x, offSetStageWindow[currResIndex].w);
            stageRefs[i].transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(-offSetStageWindow[currResIndex].z, -offSetStageWindow[currResIndex].y);
            // Item height grows 3 per preset step: 35, 38, 41 and 44.
            stageRefs[i].snap.GetComponent<ItemSizeController>().heightValue = 35 + currResIndex*3;
        }
    }

    /// <summary>
    /// Paints every stage by comparing its index with _currentStage. The current stage gets done
    /// and current dots, earlier stages get all-done dots, and later stages get a lock. Only
    /// unlocked stages get the play and page listeners.
    /// </summary>
    void SetupStages()
    {
        // Position within the stage, 0 to 9; level 23 gives 3.
        int levelInStage = _currentLevel - _currentStage * 10;
        for (int i = 0; i < totalStages; i++)
        {
            if (_currentStage == i)
            { //if the stage itterated is equal to the stage player has
                // Stage 0 keeps its scene sprite while it is current; other stages swap in
                // stagesSprites[i].
                if (i != 0)
                {
                    stageRefs[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = stagesSprites[i];
                }

                for (int j = 0; j < 10; j++)
                {
                    // Dots before the current level get levelStates[0] and the current dot gets
                    // levelStates[1]. Later dots keep the sprite set in the scene.
                    if (j < levelInStage)
                    {
                        stageRefs[i].dotsParent.GetChild(j).GetChild(2).GetComponent<Image>().sprite = levelStates[0];
                    }
                    else if (j == levelInStage)
                    {
                        stageRefs[i].dotsParent.GetChild(j).GetChild(2).GetComponent<Image>().sprite = levelStates[1];
                    }
                }
                stageRefs[i].dotsParent.parent.parent.gameObject.SetActive(true);
                stageRefs[i].playButton.gameObject.SetActive(true);
                // Every stage shares the same ClickPlay handler, which reads the pagers' current
                // pages to know which level was chosen.
                stageRefs[i].playButton.onClick.AddListener(() => { ClickPlay(); });
                stageRefs[i].snap.OnSelectionPageChangedEvent.AddListener(levelChanged);

                // Only the current stage also gets the deferred positioning in WaitForInitSnap.
                StartCoroutine(WaitForInitSnap());
            }
            else if (_currentStage > i)
            {
                stageRefs[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = stagesSprites[i];
                for (int j = 0; j < 10; j++)
                {
                    stageRefs[i].dotsParent.GetChild(j).GetChild(2).GetComponent<Image>().sprite = levelStates[0];
                }
                stageRefs[i].dotsParent.parent.parent.gameObject.SetActive(true);
                stageRefs[i].playButton.gameObject.SetActive(true);
                stageRefs[i].playButton.onClick.AddListener(() => { ClickPlay(); });
                stageRefs[i].snap.OnSelectionPageChangedEvent.AddListener(levelChanged);
            }
            else if (_currentStage < i)
            {
                stageRefs[i].lockedArea.SetActive(true);
                stageRefs[i].difficutlyText.text = "????";
                // The lock label shows the one-based level range, so i = 4 gives "41-50".
                stageRefs[i].lockedArea.transform.GetChild(0).GetComponent<Text>().text = ((i * 10) + 1).ToString() + "-" + ((i * 10) + 10).ToString();
            }
        }
        // Past the last stage there is no stage page to move; the max-level window shows instead.
        if (_currentStage < totalStages)
            stageRefs[_currentStage].snap.GoToScreen(levelInStage);
    }

    void EnableMaxLevelWindow()
    {
        // With five stages this fires at level 50. _currentStage is then 5, so the pager goes to
        // page 4, the last stage, and is made fully visible.
        if (_currentLevel >= totalStages * 10)
        {
            maxLevelWindow.SetActive(true);
            snapScrollStage.GoToScreen(_currentStage - 1);
            snapScrollStage.GetComponent<CanvasGroup>().alpha = 1;
        }
    }

    void PlayMusic()
    {
        levelMusic.Play();
    }

    void InitAdinCube()
    {
        AdinCube.SetAndroidAppKey("YOUR_ADINCUBE_APP_KEY");
        AdinCube.Interstitial.Init();
        AdinCube.Rewarded.Fetch();
    }

    void Update()
    {
        // On Android the back button arrives as Escape. It opens settings when the game is not
        // paused and the quit window when it is.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!Settings_Controller.instance.gamePaused)
            {
                Settings_Controller.instance.OpenSettings();
            }
            else
            {
                Settings_Controller.instance.OpenQuitWindow();
            }
        }
    }

    /// <summary>
    /// Step 0 shows Prixie after a finished level and otherwise goes on to 2. Step 1 grants pending
    /// artefacts and waits 1 s before 2. Step 2 runs the interrupt checks, and step 3 animates the
    /// stage pager. A step that opens a window stops the chain.
    /// </summary>
    public void NextChainAction(int nextAction)
    {
        switch (nextAction)
        {
            case 0://CALL PRIXIE
                if (LevelEngine.LevelEnded)
                {
                    prixie.StartPrixie(Prixie_Controller.PhaseType.afterLevelPhase);
                }
                else { NextChainAction(2); }
                break;
            case 1://ARTEFACT REWARD
                // The level's coins, with the skin's bonus, are credited here; with none the chain
                // goes straight on to step 2.
                if (LevelEngine.Artefacts > 0)
                { //if there are artefacts to give
                    rewardGiver.GetReward(0, LevelEngine.Artefacts, 1.5f);
                    LevelEngine.Artefacts = 0;
                    StartCoroutine(WaitForNextChainAction(2, 1f));
                }
                else { NextChainAction(2); }
                break;
            case 2://CHECK FOR PRIORITY INTERRUPTS
                // The && short-circuits, so the checks run in this order and the first that opens
                // something returns true and stops the chain. Step 3 runs only if all four return
                // false. The booster and rate windows resume at step 3 from their buttons.
                if (!CheckForBoosterReward() && !CheckForDailyReward() && !CheckForInfiniteLives() && !CheckForRateWindow())
                { //check for booster reward,check for daily reward, check for inf lives, check for rate app
                    NextChainAction(3);
                }
                break;
            case 3://HANDLE STAGES AND LEVELS START-STOP ANIMATION
                // Past the last stage the max-level window stays and there is no stage to animate.
                if (_currentStage >= totalStages) break;

                // On first load the scrollbar slides in from one end. It runs in reverse, from 1,
                // when the stage is in the first half; with six stages, stage 1 slides from 1 to
                // 0.2.
                if (firstLoadHome)
                {
                     if (_currentStage < totalStages / 2)
                    {
                        StartCoroutine(LerpStages(true));
                    }
                    else
                    {
                        StartCoroutine(LerpStages(false));
                    }
                }
                else
                {
                    //play scroll bar intro
                    stagesStartAnim.Play();
                    stageRefs[_currentStage].GetComponentInChildren<Animation>().Play();
                    snapScrollStage.GoToScreen(_currentStage);//send the player to where he left of with stages
                }
                break;
        }
    }
    public void ClickPlay()
    {
        if (livesSys.canPlay())
        {
            // The level number is one-based: stage page 2 and inner page 3 give 2*10 + 3 + 1 = 24.
            BoostersScript.instance.SetupPlayWindow((snapScrollStage._currentPage * 10) + stageRefs[snapScrollStage._currentPage].snap._currentPage + 1);
            BoostersScript.instance.OpenWindow(0);
        }
        else
        {
            // Without lives it shows the lives window and fades the stage pager out.
            livesWindow.SetActive(true);
            ShowLevels(false);
        }
    }
    public void ShowIncentivizedAd()
    {
        AdinCube.Rewarded.Show();
    }
    public void SettingsButton()
    {
        Settings_Controller.instance.OpenSettings();
    }

    public void CollectBoosterReward()
    {
        // Adds three of booster rewToGive. Setting lastReward to the current level stops
        // CheckForBoosterReward from offering it again for this level. The chain resumes at step 3
        // after 3 s, so the remaining step-2 checks are skipped.
        PlayerPrefs.SetInt("booster" + rewToGive, PlayerPrefs.GetInt("booster" + rewToGive) + 3);
        rewardBoosterWindow.GetComponent<Animation>().Play("RecieveReward");
        PlayerPrefs.SetInt("lastReward", _currentLevel);
        StartCoroutine(WaitForNextChainAction(3, 3f));
    }

    public void PurchaseLives()
    {
        // At 500 coins or more it sets the saved lives to 10, refills the lives system and passes
        // 500 to SpendCurrency. Below that it opens the shop instead.
        if (PlayerPrefs.GetInt("coins") >= 500)
        {
            PlayerPrefs.SetInt("LivesLeft", 10);
            livesSys.refillAllLives();
            livesWindow.SetActive(false);
            rewardGiver.SpendCurrency(0, 500, 0);
            ShowLevels(true);
        }
        else
        {
            Shop_Controller.instance.OpenShopExternal();
        }
    }

    public void ShowLevels(bool show)
    {
        StartCoroutine(ShowHideLevels(show));
    }

    public void ShowWindow(GameObject window)
    {
        window.GetComponent<Animation>().Play("BasicWindowIn");
    }
    public void HideWindow(GameObject window)
    {
        window.GetComponent<Animation>().Play("BasicWindowOut");
    }

    /// <summary>
    /// Same effect as HideWindow: it plays the out clip.
    /// </summary>
    public void CloseActivatedWindow(GameObject window)
    {
        window.GetComponent<Animation>().Play("BasicWindowOut");
    }

    public void PlaySound(int soundIndex)
    {
        Interscene_Sounds_Controller.instance.PlaySound(soundIndex);
    }

    /// <summary>
    /// Both rate answers give the same reward and resume at step 3 after 1 s; only the logged
    /// Response_Given differs.
    /// </summary>
    public void RateButtonYes()
    {
        Application.OpenURL("market://details?id=com.syrilin.redballiv");
        HideWindow(rateWindow);
        StartCoroutine(WaitForNextChainAction(3, 1f));
        rewardGiver.GetReward(0, 100, 0.5f);
        FirebaseAnalytics.LogEvent("Rate", new Parameter[] {
            new Parameter("Level", PlayerPrefs.GetInt("currentLevel")),
            new Parameter("Response_Given", "Yes")
        });
    }

    public void RateButtonNo()
    {
        HideWindow(rateWindow);
        StartCoroutine(WaitForNextChainAction(3, 1f));
        rewardGiver.GetReward(0, 100, 0.5f);
        FirebaseAnalytics.LogEvent("Rate", new Parameter[] {
            new Parameter("Level", PlayerPrefs.GetInt("currentLevel")),
            new Parameter("Response_Given", "No")
        });
    }

    /// <summary>
    /// This must be called before step 3 runs for the slide to replace the intro.
    /// </summary>
    public void SetFirstTimeBool()
    {
        firstLoadHome = true;
    }

    IEnumerator WaitForNextChainAction(int nextAction, float delay)
    {
        yield return new WaitForSeconds(delay);
        NextChainAction(nextAction);
    }

    /// <summary>
    /// Runs a seven-day cycle where daysPassed is the index of today's reward, wrapped to 0 after
    /// 6. Days 0, 2, 4 and 6 pay 100, 150, 200 and 500. Days 1, 3 and 5 give one of boosters 0, 1
    /// and 2.
    /// </summary>
    IEnumerator GiveDailyReward()
    {
        int daysPassed = PlayerPrefs.GetInt("daysPassed");
        if (daysPassed > 6)
        {
            PlayerPrefs.SetInt("daysPassed", 0);
            daysPassed = 0;
        }

        // Hides child 1 on the days already claimed; daysPassed 3 clears days 0 to 2.
        for (int i = 0; i < daysPassed; i++)
        {
            dailyRewardsDays.GetChild(i).GetChild(1).gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(1.5f);
        dailyRewardsDays.GetChild(daysPassed).GetChild(1).GetComponent<Animation>().Play();
        dailyRewardsDays.GetChild(daysPassed).GetChild(0).GetChild(0).gameObject.SetActive(true);
        dailyRewardWindow.GetComponent<AudioSource>().Play();

        yield return new WaitForSeconds(1f);
        if (daysPassed == 0)
        {
            rewardGiver.GetReward(0, 100, 1.6f);
        }
        else if (daysPassed == 1)
        {
            // Days 1, 3 and 5 wait for the booster animation, which reads daysPassed before it
            // is incremented below.
            yield return GiveDailyRewardsBooster(0);
        }
        else if (daysPassed == 2)
        {
            rewardGiver.GetReward(0, 150, 1.6f);
        }
        else if (daysPassed == 3)
        {
            yield return GiveDailyRewardsBooster(1);
        }
        else if (daysPassed == 4)
        {
            rewardGiver.GetReward(0, 200, 1.6f);
        }
        else if (daysPassed == 5)
        {
            yield return GiveDailyRewardsBooster(2);
        }
        else if (daysPassed == 6)
        {
            rewardGiver.GetReward(0, 500, 1.6f);
        }
        // Advancing the counter and storing today's day of the month mark the reward as claimed;
        // CheckForDailyReward compares that day number.
        PlayerPrefs.SetInt("daysPassed", PlayerPrefs.GetInt("daysPassed") + 1);
        PlayerPrefs.SetInt("lastDay", DateTime.Now.Day);
        yield return new WaitForSeconds(1f);
        // The collect button appears only at the end, after about 3.5 s, or 5.1 s on booster days.
        dailyRewCollectButton.SetActive(true);
    }

    /// <summary>
    /// Adds one of the booster, waits 1.6 s, then plays the booster icon animation on today's day
    /// slot.
    /// </summary>
    IEnumerator GiveDailyRewardsBooster(int boosterNumber)
    {
        PlayerPrefs.SetInt("booster" + boosterNumber, PlayerPrefs.GetInt("booster" + boosterNumber) + 1);
        yield return new WaitForSeconds(1.6f);
        dailyRewardsDays.GetChild(PlayerPrefs.GetInt("daysPassed")).GetChild(0).GetChild(1).GetComponent<Animation>().Play();
    }

    /// <summary>
    /// Fades the pager's CanvasGroup from its current alpha. It fades in at 4 per second (0 to 1 in
    /// 0.25 s) and out at 2 per second (0.5 s), ending exactly at 1 or 0.
    /// </summary>
    IEnumerator ShowHideLevels(bool show)
    {
        CanvasGroup windowAlpha = snapScrollStage.GetComponent<CanvasGroup>();
        if (show)
        {
            float t = windowAlpha.alpha;
            while (t < 1)
            {
                windowAlpha.alpha = t;
                t += 4 * Time.deltaTime;
                yield return null;
            }
            windowAlpha.alpha = 1;
        }
        else
        {
            float t = windowAlpha.alpha;
            while (t > 0)
            {
                windowAlpha.alpha = t;
                t -= 2 * Time.deltaTime;
                yield return null;
            }
            windowAlpha.alpha = 0;
        }
    }

    /// <summary>
    /// Slides the stages scrollbar over about one second to endValue = stage / (totalStages - 1);
    /// stage 2 of 5 gives 0.5. The snap is off meanwhile so it does not pull the scrollbar onto a
    /// page. The stage's animation plays once the snap is back on.
    /// </summary>
    IEnumerator LerpStages(bool reverse)
    {
        stagesStartAnim.Play();
        float startValue = 1;
        if (!reverse)
        {
            startValue = 0;
        }
        float endValue = _currentStage / (totalStages - 1f);
        float t = 0;
        snapScrollStage.enabled = false;
        while (t < 1.0)
        {
            t += Time.deltaTime;
            if (t > 1)
            {
                t = 1;
            }
            stagesScrollBar.value = Mathf.Lerp(startValue, endValue, t);
            yield return null;
        }
        snapScrollStage.enabled = true;
        stageRefs[_currentStage].GetComponentInChildren<Animation>().Play(); //play current stage main animations
    }

    /// <summary>
    /// After two frame ends it moves both pagers to the saved level and stage. It then calls
    /// levelChanged itself to fill the label and play button for the first page.
    /// </summary>
    IEnumerator WaitForInitSnap()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        stageRefs[_currentStage].snap.GoToScreen(_currentLevel - (_currentStage * 10));
        snapScrollStage.GoToScreen(_currentStage);
        levelChanged(_currentLevel - (_currentStage * 10));
    }

    /// <summary>
    /// trueLevel is the saved level relative to the stage shown. With level 23, stage page 2 gives
    /// 3: pages 0 to 2 read completed, page 3 shows its difficulty, and pages 4 to 9 show ????.
    /// Stage page 1 gives 13, so all its pages are completed. Stage page 3 gives -7, so all its
    /// pages are locked.
    /// </summary>
    internal void levelChanged(int _currPage)
    {
        int trueLevel = _currentLevel - (snapScrollStage._currentPage * 10);
        if (_currPage <= trueLevel)
        {
            // Moves the highlight effect under the selected dot and resets its transform to fit
            // the new parent.
            stageRefs[snapScrollStage._currentPage].effect.SetParent(stageRefs[snapScrollStage._currentPage].dotsParent.GetChild(_currPage).GetChild(2));
            stageRefs[snapScrollStage._currentPage].effect.localPosition = Vector3.zero;
            stageRefs[snapScrollStage._currentPage].effect.localScale = Vector3.one;
            stageRefs[snapScrollStage._currentPage].effect.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 30f);
            stageRefs[snapScrollStage._currentPage].playButton.interactable = true;

            if (_currPage == trueLevel)
            {
                // Difficulty depends on position in the stage: 2, 5 and 8 are normal in yellow, 9
                // is hard in red, and the others are easy in white.
                if (_currPage % 10 == 2 || _currPage % 10 == 5 || _currPage % 10 == 8)
                {
                    stageRefs[snapScrollStage._currentPage].difficutlyText.text = "<color=yellow>" + LanguageManager.Instance.GetTextValue("TXT_Norm") + "</color>";
                }
                else if (_currPage % 10 == 9)
                {
                    stageRefs[snapScrollStage._currentPage].difficutlyText.text = "<color=red>" + LanguageManager.Instance.GetTextValue("TXT_Hard") + "</color>";
                }
                else
                {
                    stageRefs[snapScrollStage._currentPage].difficutlyText.text = "<color=white>" + LanguageManager.Instance.GetTextValue("TXT_Easy") + "</color>";
                }
            }
            else
            {
                stageRefs[snapScrollStage._currentPage].difficutlyText.text = (LanguageManager.Instance.GetTextValue("TXT_Compl"));
            }
        }
        else
        { //if player has not started the level
            stageRefs[snapScrollStage._currentPage].playButton.interactable = false;
            stageRefs[snapScrollStage._currentPage].difficutlyText.text = "<color=white>????</color>";
        }
    }

    /// <summary>
    /// Booster gifts exist only at levels 2, 5 and 8, once each, because lastReward holds the level
    /// last rewarded. Each case sets all three icons to one booster sprite, fills the localized
    /// texts and sets rewToGive.
    /// </summary>
    private bool CheckForBoosterReward()
    {
        int rewardDay = PlayerPrefs.GetInt("lastReward");
        if (_currentLevel == 2 || _currentLevel == 5 || _currentLevel == 8)
        {
            if (rewardDay < _currentLevel)
            {
                rewardBoosterWindow.SetActive(true);
                ShowLevels(false);
                if (_currentLevel == 2)
                {
                    boosterRewardIconsParent.transform.GetChild(0).GetComponent<Image>().sprite = boosterSprites[0];
                    boosterRewardIconsParent.transform.GetChild(1).GetComponent<Image>().sprite = boosterSprites[0];
                    boosterRewardIconsParent.transform.GetChild(2).GetComponent<Image>().sprite = boosterSprites[0];
                    boosterRewardTitle.text = LanguageManager.Instance.GetTextValue("RW_BT0");
                    boosterRewardText.text = LanguageManager.Instance.GetTextValue("RW_BM0");
                    rewToGive = 0;
                }
                else if (_currentLevel == 5)
                {
                    boosterRewardIconsParent.transform.GetChild(0).GetComponent<Image>().sprite = boosterSprites[1];
                    boosterRewardIconsParent.transform.GetChild(1).GetComponent<Image>().sprite = boosterSprites[1];
                    boosterRewardIconsParent.transform.GetChild(2).GetComponent<Image>().sprite = boosterSprites[1];
                    boosterRewardTitle.text = LanguageManager.Instance.GetTextValue("RW_BT1");
                    boosterRewardText.text = LanguageManager.Instance.GetTextValue("RW_BM1");
                    rewToGive = 1;
                }
                else if (_currentLevel == 8)
                {
                    boosterRewardIconsParent.transform.GetChild(0).GetComponent<Image>().sprite = boosterSprites[2];
                    boosterRewardIconsParent.transform.GetChild(1).GetComponent<Image>().sprite = boosterSprites[2];
                    boosterRewardIconsParent.transform.GetChild(2).GetComponent<Image>().sprite = boosterSprites[2];
                    boosterRewardTitle.text = LanguageManager.Instance.GetTextValue("RW_BT2");
                    boosterRewardText.text = LanguageManager.Instance.GetTextValue("RW_BM2");
                    rewToGive = 2;
                }
                return true;
            }
        }
        return false;
    }

    private bool CheckForDailyReward()
    {
        int rewardDay = PlayerPrefs.GetInt("lastDay");
        // Fires when the stored day of the month differs from today's; GiveDailyReward stores the
        // new day when it finishes.
        if (rewardDay != DateTime.Now.Day)
        {
            dailyRewardWindow.GetComponent<Animation>().Play();
            StartCoroutine(GiveDailyReward());
            return true;
        }
        return false;
    }

    private bool CheckForRateWindow()
    {

        // && binds before ||, so the window is due when the level is a nonzero multiple of
        // GetRateRepeatLevels or equals GetRateFirstTime, each only if lastRateLevel is below the
        // level. For example, repeat 10 with level 20 and lastRateLevel 10 is due. It opens only
        // after a finished level, then records the level so it shows once.
        if (_currentLevel % FirebaseDataManager.instance.GetRateRepeatLevels() == 0 && _currentLevel != 0 && PlayerPrefs.GetInt("lastRateLevel") < _currentLevel || _currentLevel == FirebaseDataManager.instance.GetRateFirstTime() && PlayerPrefs.GetInt("lastRateLevel") < _currentLevel)
        {
            if (LevelEngine.LevelEnded)
            {
                rateTitleText.text = FirebaseDataManager.instance.GetRateTit();
                rateMessageText.text = FirebaseDataManager.instance.GetRateMsg();
                rateWindow.SetActive(true);
                PlayerPrefs.SetInt("lastRateLevel", _currentLevel);
                return true;
            }
            else
            { return false; }
        }
        return false;

    }

    private bool CheckForInfiniteLives()
    {
        // Due on a Friday not yet granted for this day of the year, or at level 1. It grants only
        // if lives are not already unlimited and otherwise returns false so the chain goes on.
        // lastDayInfi is written only on a grant.
        if (DateTime.Now.DayOfWeek == DayOfWeek.Friday && PlayerPrefs.GetInt("lastDayInfi") != DateTime.Now.DayOfYear || _currentLevel == 1)
        {
            if (!livesSys.isUnlimitedLives())
            {
                PlayerPrefs.SetInt("lastDayInfi", DateTime.Now.DayOfYear);
                livesSys.getUnlimitedLives();
                return true;
            }
            return false;
        }
        return false;
    }
}
