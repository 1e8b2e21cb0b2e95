/*
 * Builds each scene's object tree in code for EngineHost. RegisterAll maps scene names to builder
 * methods. Each builder creates named objects, adds components, and fills their public references
 * and persistent button listeners. Home and Level both begin with Persistent, which creates each
 * cross-scene manager only while its static instance is null. Each then adds its own UI, including
 * the boosters and shop from BoostersAndShop. The helpers combine creating an object, parenting
 * it, setting its active state and adding a component into one call. Names and tags matter because
 * the console commands look objects up by them.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The scenes as their scene files would hold them: objects named as the code finds them, the
/// components, the inspector references and the buttons' inspector listeners.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// AdinCubeExample holds a single object with that name. The three ad scenes build nothing at
    /// all.
    /// </summary>
    public static void RegisterAll()
    {
        EngineHost.RegisterScene("Home", Home);
        EngineHost.RegisterScene("Level", Level);
        EngineHost.RegisterScene("AdinCubeExample", () => Ui<AdinCubeExample>("AdinCubeExample"));
        foreach (var s in new[] { "InterstitialScene", "BannerScene", "RewardedScene" })
            EngineHost.RegisterScene(s, () => { });
    }

    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        // SetParent with worldPositionStays false leaves the new object's local transform at its
        // defaults under the parent.
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    public static T Ui<T>(string name, Transform parent = null, bool active = true) where T : Component =>
        Make(name, parent, active).AddComponent<T>();

    public static Text Txt(string name, Transform parent, string text = "", bool active = true)
    {
        var t = Ui<Text>(name, parent, active);
        t.text = text;
        return t;
    }

    /// <summary>
    /// Every button also gets an Image. A null click adds no listener, as for PlayButton and
    /// SelectSkin.
    /// </summary>
    public static Button Btn(string name, Transform parent, UnityAction click, bool active = true)
    {
        var b = Ui<Button>(name, parent, active);
        b.gameObject.AddComponent<Image>();
        if (click != null) b.onClick.AddPersistentListener(click);
        return b;
    }

    static Transform T(string name, Transform parent, bool active = true) => Make(name, parent, active).transform;
    /// <summary>
    /// Windows carry an Animation component and start inactive unless asked otherwise.
    /// </summary>
    static GameObject Win(string name, Transform parent, bool active = false) => Ui<Animation>(name, parent, active).gameObject;
    /// <summary>
    /// The window is deactivated before the follow-up runs, so the follow-up sees it closed.
    /// </summary>
    static UnityAction Hide(GameObject w, UnityAction then = null) => () => { w.SetActive(false); then?.Invoke(); };
    // A window whose "BasicWindowOut" clip ends with it inactive, and a close button's listeners on it as the inspector wires them.
    static GameObject OutWin(string name, Transform parent)
    {
        var w = Win(name, parent);
        w.GetComponent<Animation>().AddClip(new AnimationClip { endsInactive = true }, "BasicWindowOut");
        return w;
    }
    /// <summary>
    /// Plays sound 0, hands the window to GameManager.CloseActivatedWindow, and then runs the
    /// optional follow-up.
    /// </summary>
    static UnityAction Close(GameManager gm, GameObject w, UnityAction then = null) => () => { gm.PlaySound(0); gm.CloseActivatedWindow(w); then?.Invoke(); };
    static Sprite S(string name) => new Sprite { name = name };
    /// <summary>
    /// For example, Sp("Stage", 2) gives sprites named Stage0 and Stage1.
    /// </summary>
    static Sprite[] Sp(string name, int n) => Enumerable.Range(0, n).Select(i => S(name + i)).ToArray();
    /// <summary>
    /// Registers the object as a prefab and returns it, so it can be assigned within the same
    /// expression.
    /// </summary>
    static GameObject Prefab(GameObject g) { EngineHost.MakePrefab(g); return g; }

    /// <summary>
    /// The objects kept across scenes, built only while they are not alive. A Level scene started
    /// directly plays the saved current level.
    /// </summary>
    static void Persistent(bool direct)
    {
        // Keyed on the static instance, so loading another scene reuses the existing level data
        // instead of building a second set.
        if (FirebaseDataManager.instance == null)
        {
            var cl = Make("CurrentLevel");
            var fd = cl.AddComponent<FirebaseDataManager>();
            // The maze manager sits on the same object and is also the data manager's
            // levelReference. BoostersScript.PlayLevel fills its lvlData before loading scene 1.
            var mm = fd.levelReference = cl.AddComponent<mazeManager>();
            cl.AddComponent<LevelEditor>();
            var wall = Make("Wall");
            wall.tag = "mazeElement";
            wall.AddComponent<Collider>();
            // Walls are tagged mazeElement and carry a solid collider; floors have neither.
            mm.wallPrefab = Prefab(wall);
            mm.floorPrefab = Prefab(Make("Floor"));
            if (direct)
            {
                var all = JsonUtility.FromJson<FirebaseDataManager.AllLevels>(Resources.Load<TextAsset>("LevelsRes").text).allLevels;
                // Clamped to the last level: with 10 levels and a saved value of 12, index 9 is
                // played. A missing key reads as 0, the first level.
                fd.currentLevel = Math.Min(PlayerPrefs.GetInt("currentLevel"), all.Length - 1);
                mm.lvlData = all[fd.currentLevel];
                mm.SetLoadedValues();
            }
        }
        if (Settings_Controller.instance == null)
        {
            var s = Ui<Settings_Controller>("Settings");
            var w = s.settingsWindow = Make("SettingsWindow", s.transform, false);
            Txt("SettingsTitle", w.transform, "Settings");
            var v = Ui<Scrollbar>("Volume", w.transform);
            // The value is set before the listener is added, so this starting 1 does not reach
            // SetVolume.
            v.value = 1;
            v.onValueChanged.AddPersistentListener(s.SetVolume);
            Btn("CloseSettings", w.transform, s.CloseSettings);
            Btn("OpenQuit", w.transform, s.OpenQuitWindow);
            var q = s.quitWindow = Make("QuitWindow", s.transform, false);
            Txt("QuitTitle", q.transform, "Quit?");
            // The quit button's listener is CloseSettings, and the controller also keeps a
            // reference to it as quitButton.
            s.quitButton = Btn("QuitButton", q.transform, s.CloseSettings);
            Btn("QuitNo", q.transform, Hide(q));
        }
        if (Interscene_Sounds_Controller.instance == null)
        {
            var so = Make("Sounds");
            // Adds four AudioSources to one object and stores them as sounds[0] to sounds[3] in
            // creation order.
            so.AddComponent<Interscene_Sounds_Controller>().sounds = Enumerable.Range(0, 4).Select(_ => so.AddComponent<AudioSource>()).ToArray();
        }
        if (LoadingScreen.instance == null)
        {
            var l = Ui<LoadingScreen>("LoadingScreen");
            // The loading text starts hidden.
            l.loadingObject = Txt("LoadingText", l.transform, "Loading...", false).gameObject;
        }
    }

    /// <summary>
    /// Used by both Home and Level. The play window is windows[0] and starts hidden. Each booster
    /// button has its stock text and an inactive "on" mark as children, indexed 0 to 2.
    /// </summary>
    static BoostersScript BoostersAndShop()
    {
        var bs = Ui<BoostersScript>("Boosters");
        var w = Make("PlayWindow", bs.transform, false);
        bs.windows = new[] { w };
        bs.levelText = Txt("PlayWindowLevel", w.transform);
        bs.boosterStockTexts = new Text[3];
        bs.boosterOnMarks = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Copied per iteration: the lambdas would otherwise all capture the one shared loop
            // variable and toggle booster 3 when clicked.
            int k = i;
            var b = Btn("Booster" + i, w.transform, () => bs.ToggleBooster(k)).transform;
            bs.boosterStockTexts[i] = Txt("BoosterStock" + i, b);
            bs.boosterOnMarks[i] = Txt("BoosterOn" + i, b, "on", false).gameObject;
        }
        Btn("PlayLevel", w.transform, bs.PlayLevel);
        Btn("ClosePlayWindow", w.transform, Hide(w));
        var sh = Ui<Shop_Controller>("Shop");
        var sw = sh.shopWindow = Make("ShopWindow", sh.transform, false);
        Txt("ShopTitle", sw.transform, "Shop");
        sh.closeButton = Btn("ShopClose", sw.transform, sh.CloseShop);
        return bs;
    }

    static void Home()
    {
        // With false, the saved level is not loaded here; the play window's PlayLevel sets the
        // level data before scene 1 loads.
        Persistent(false);
        var go = Make("GameManager");
        var t = go.transform;
        var gm = go.AddComponent<GameManager>();
        var lm = gm.livesSys = go.AddComponent<LivesManager>();
        lm.livesText = Txt("LivesText", t);
        var ul = lm.unlimitedLivesWindow = OutWin("UnlimitedLivesWindow", t);
        Txt("UnlimitedLivesText", ul.transform, "Unlimited lives for an hour!");
        // Closing this window continues GameManager's chain with step 3, as collecting the daily
        // reward does.
        Btn("CloseUnlimited", ul.transform, Close(gm, ul, () => gm.NextChainAction(3)));

        var ss = gm.snapScrollStage = Ui<HorizontalScrollSnap>("StagesScroll", t);
        ss.gameObject.AddComponent<CanvasGroup>();
        gm.stagesStartAnim = ss.gameObject.AddComponent<Animation>();
        var content = T("StagesContent", ss.transform);
        gm.stagesScrollBar = Ui<Scrollbar>("StagesScrollbar", t);
        gm.stageRefs = new StageRefs[2];
        for (int i = 0; i < 2; i++)
        {
            // Stage objects are numbered from 1: Stage1 and Stage2 hold stageRefs[0] and
            // stageRefs[1].
            string k = (i + 1).ToString();
            var sr = gm.stageRefs[i] = Ui<StageRefs>("Stage" + k, content);
            sr.gameObject.AddComponent<Animation>();
            Ui<Image>("StageImage" + k, T("StageWindow" + k, sr.transform));
            var area = T("LevelsArea" + k, sr.transform, false);
            var snap = sr.snap = Ui<HorizontalScrollSnap>("LevelSnap" + k, area);
            var isc = snap.gameObject.AddComponent<ItemSizeController>();
            var sb = snap.scrollbar = Ui<Scrollbar>("LevelScrollbar" + k, area);
            // sb is a private field, so it is set through reflection. The listener then calls
            // UpdateSizes whenever this scrollbar's value changes.
            typeof(ItemSizeController).GetField("sb", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(isc, sb);
            sb.onValueChanged.AddPersistentListener(v => isc.UpdateSizes());
            sr.dotsParent = T("Dots", snap.transform);
            // Ten dots per stage, Dot0 to Dot9, each with a background, a frame and a state Image.
            for (int j = 0; j < 10; j++)
            {
                var d = T("Dot" + j, sr.dotsParent);
                T("DotBg", d);
                T("DotFrame", d);
                Ui<Image>("DotState", d);
            }
            // The first stage's button is named plain PlayButton and the second PlayButton2. Both
            // start hidden and have no listener.
            sr.playButton = Btn(i == 0 ? "PlayButton" : "PlayButton" + k, sr.transform, null, false);
            sr.lockedArea = Make("LockedArea" + k, sr.transform, false);
            Txt("LockedRange" + k, sr.lockedArea.transform);
            sr.difficutlyText = Txt("DifficultyText" + k, sr.transform);
            sr.effect = T("Effect" + k, sr.transform);
        }
        gm.levelStates = Sp("LevelState", 2);
        gm.stagesSprites = Sp("Stage", 2);
        gm.boosterSprites = Sp("Booster", 3);
        gm.artefactSprite = S("Artefact");
        gm.infiniteHeart = S("InfiniteHeart");
        gm.normalHeart = S("Heart");
        // Four entries: i = 0 gives (20, 200, 20, 300) and i = 3 gives (20, 260, 20, 360).
        gm.offSetStageWindow = Enumerable.Range(0, 4).Select(i => new Vector4(20, 200 + 20 * i, 20, 300 + 20 * i)).ToArray();
        gm.levelMusic = go.AddComponent<AudioSource>();
        gm.lifeAnimation = Make("LifeAnimation", t);
        Btn("SettingsButton", t, gm.SettingsButton);
        Btn("WatchAd", t, gm.ShowIncentivizedAd);

        var lw = gm.livesWindow = OutWin("LivesWindow", t);
        Txt("LivesWindowText", lw.transform, "No lives left! Refill them for 500 coins?");
        Btn("BuyLives", lw.transform, gm.PurchaseLives);
        Btn("CloseLives", lw.transform, Close(gm, lw, () => gm.ShowLevels(true)));
        var rw = gm.rateWindow = OutWin("RateWindow", t);
        gm.rateTitleText = Txt("RateTitle", rw.transform);
        gm.rateMessageText = Txt("RateMessage", rw.transform);
        Btn("RateYes", rw.transform, gm.RateButtonYes);
        Btn("RateNo", rw.transform, gm.RateButtonNo);
        var mw = gm.maxLevelWindow = Win("MaxLevelWindow", t);
        Txt("MaxLevelText", mw.transform, "You finished every level!");
        var bw = gm.rewardBoosterWindow = Win("BoosterRewardWindow", t);
        var icons = gm.boosterRewardIconsParent = T("BoosterRewardIcons", bw.transform);
        for (int i = 0; i < 3; i++) Ui<Image>("Icon" + i, icons);
        gm.boosterRewardTitle = Txt("BoosterRewardTitle", bw.transform);
        gm.boosterRewardText = Txt("BoosterRewardText", bw.transform);
        Btn("CollectBoosterReward", bw.transform, Hide(bw, () => { gm.CollectBoosterReward(); gm.ShowLevels(true); }));
        // Shown by its animation alone, so it stays active; only its collect button starts hidden.
        var dw = gm.dailyRewardWindow = Win("DailyRewardWindow", t, true);
        dw.AddComponent<AudioSource>();
        var days = gm.dailyRewardsDays = T("DailyDays", dw.transform);
        // Seven days, Day0 to Day6. Each has a hidden Got mark and a visible BoosterIcon under
        // DayReward, plus a visible DayCover.
        for (int i = 0; i < 7; i++)
        {
            var d = T("Day" + i, days);
            var r = T("DayReward", d);
            Win("Got", r);
            Win("BoosterIcon", r, true);
            Win("DayCover", d, true);
        }
        // Collecting hides the window and continues the chain with step 3. The button starts
        // hidden, and its text is its own child.
        var dc = Btn("DailyCollect", dw.transform, Hide(dw, () => gm.NextChainAction(3)), false).transform;
        gm.dailyRewCollectButton = dc.gameObject;
        Txt("DailyRewardText", dc, "Daily reward collected!");

        var bs = BoostersAndShop();
        // GameManager shares the play window and level text that BoostersAndShop built.
        gm.playLevelWindow = bs.windows[0];
        gm.playWindowLevelText = bs.levelText;
        var rg = gm.rewardGiver = Ui<UI_RewardGiver>("RewardGiver");
        rg.coinsText = Txt("CoinsText", rg.transform);
        var px = gm.prixie = Ui<Prixie_Controller>("Prixie");
        px.gameManager = gm;
        px.character = Txt("PrixieText", px.transform, "Well done!", false).gameObject;

        var co = Ui<Collections_Controller>("Collections");
        co.gameObject.AddComponent<Animation>();
        var cw = Make("CollectionWindow", co.transform, false);
        var items = co.items_Parent = T("Items", cw.transform);
        const int n = 6;
        // Items are created from Item5 down to Item0, so Item5 is the first child of Items and
        // Item0 the last.
        for (int c = 0; c < n; c++)
        {
            int i = n - 1 - c;
            var it = Win("Item" + i, items).transform;
            Ui<Image>("SkinImage", T("SkinFrame", it)).sprite = S("Skin" + i);
            T("SkinName", it);
            var st = T("Stats", it);
            for (int k = 0; k < 3; k++)
            {
                var s = T("Stat" + k, st);
                T("Icon", s);
                Txt("Skin" + i + "Stat" + k, s);
            }
            var b = Btn("SelectSkin" + i, it, null).transform;
            Ui<Image>("FragmentIcon", b).enabled = false;
            Ui<Image>("GoldIcon", b).enabled = false;
            Txt("SkinButton" + i, b);
        }
        // Costs grow with the index. Item 3 needs 12 fragments and 750 gold and has stats {2, 1,
        // 1}; item 0 costs nothing and has all-zero stats.
        co.items_data = Enumerable.Range(0, n).Select(i => new Collections_Controller.ItemInfo
        { req_fragments = 4 * i, req_gold = 250 * i, stats = new[] { (i + 1) / 2, i / 2, i / 3 } }).ToArray();
        var up = Win("UnlockPopup", cw.transform);
        Txt("UnlockTitle", up.transform, "New skin unlocked!");
        co.unlockRefs = new Collections_Controller.UnlockWindowRefs
        {
            obj = up,
            item_Image = Ui<Image>("UnlockedSkin", up.transform),
            stats = Enumerable.Range(0, 3).Select(k => Txt("UnlockStat" + k, up.transform)).ToArray()
        };
        Btn("UnlockNew", up.transform, co.UnlockNewItem);
        Btn("CloseCollection", cw.transform, Hide(cw, () => co.OpenOrClose(false)));
        co.inClip = new AnimationClip();
        co.ballMat = new Material();
        // One texture per skin, named like the skin sprites: Skin0 to Skin5.
        co.ballTextures = Enumerable.Range(0, n).Select(i => new Texture { name = "Skin" + i }).ToArray();
        co.button_selected = S("Selected");
        co.button_select = S("Select");
        co.button_space = S("Space");

        var ctl = Ui<ControlsWindow>("ControlsWindow");
        var cp = OutWin("ControlsPanel", ctl.transform);
        // Tilt is butts[0], calling SelectControls(true); touch is butts[1], calling
        // SelectControls(false).
        ctl.butts = new[] { Btn("TiltControls", cp.transform, () => ctl.SelectControls(true)), Btn("TouchControls", cp.transform, () => ctl.SelectControls(false)) };
        Txt("TiltText", ctl.butts[0].transform, "Select");
        Txt("TouchText", ctl.butts[1].transform, "Select");
        ctl.closeButton = Btn("CloseControls", cp.transform, Close(gm, cp), false).gameObject;

        var bb = co.botbar_Controller = Ui<BotBar_Controller>("BotBar");
        // The shop entry reads Shop_Controller.instance when clicked, not when Home is built. The
        // other two show their window before asking the manager to open it.
        UnityAction[] open = { () => Shop_Controller.instance.OpenShopExternal(), () => { gm.PlaySound(0); cp.SetActive(true); gm.ShowWindow(cp); }, () => { cw.SetActive(true); co.OpenOrClose(true); } };
        string[] names = { "ShopButton", "ControlsButton", "OpenCollection" };
        // notifications[i] is the hidden "!" badge on the i-th button, in the order shop,
        // controls, collection.
        bb.notifications = Enumerable.Range(0, 3).Select(i => Txt("Badge" + i, Btn(names[i], bb.transform, open[i]).transform, "!", false).gameObject).ToArray();

        var db = Ui<DebugScript>("Debug");
        // theInput[0] is LevelInput and theInput[2] is CoinsInput.
        db.theInput = new[] { "LevelInput", "UnusedInput", "CoinsInput" }.Select(s => Ui<InputField>(s, db.transform)).ToArray();
        Btn("DebugSetLevel", db.transform, db.SetLevel);
        Btn("DebugSetCoins", db.transform, db.SetCoins);
        Btn("DebugDeleteLevel", db.transform, db.DeleteCurrentLevel);
        Btn("DebugReload", db.transform, db.ReloadScene);

        Ui<EventSystem>("EventSystem").gameObject.AddComponent<DragCorrector>();
    }

    /// <summary>
    /// LevelEngine.mazeObjects in the order LevelsRes.json uses, with the children the code reaches.
    /// </summary>
    static GameObject[] MazeObjects()
    {
        // Each maze object is tagged with its own name. Objects built with trigger set get a
        // trigger collider on the root.
        GameObject P(string n, bool trigger = true)
        {
            var g = Make(n);
            g.tag = n;
            if (trigger) g.AddComponent<Collider>().isTrigger = true;
            return g;
        }
        var coin = P("Artefact");
        Win("Coin", coin.transform, true);
        var key = P("Key");
        Win("KeyModel", key.transform, true);
        // The lock gets a solid root collider instead of a trigger.
        var lk = P("Lock", false);
        lk.AddComponent<Animation>();
        lk.AddComponent<Collider>();
        T("LockModel", lk.transform);
        T("Shackle", lk.transform);
        Txt("KeyHint", lk.transform, "You need a key!", false);
        var en = P("Energy");
        Win("Bolt", en.transform, true);
        // The laser root has no collider. Its Beam child, tagged Laser, holds the trigger collider
        // and its own AudioSource.
        var la = P("LaserObject", false);
        var ls = la.AddComponent<LaserScript>();
        var beam = Make("Beam", la.transform);
        beam.tag = "Laser";
        beam.AddComponent<Collider>().isTrigger = true;
        beam.AddComponent<AudioSource>();
        ls.Laser = beam.transform;
        ls.ending = T("Ending", la.transform);
        // The obstacle's solid collider sits on its ObstacleBody child, tagged NormalObstacle, not
        // on the root.
        var ob = P("Obstacle", false);
        var body = Make("ObstacleBody", ob.transform);
        body.tag = "NormalObstacle";
        body.AddComponent<Collider>();
        var cp = P("CheckPoint");
        Ui<SpriteRenderer>("Flag", cp.transform);
        var ar = P("GroundArrow");
        Ui<SpriteRenderer>("Arrow", ar.transform);
        var tile = P("LosaTimer");
        tile.AddComponent<LosaTiming>();
        return new[] { coin, key, lk, en, la, ob, cp, ar, tile }.Select(Prefab).ToArray();
    }

    static void Level()
    {
        // With true and no level chosen earlier in this run, the saved current level is played.
        Persistent(true);
        var eo = Make("LevelEngine");
        var le = eo.AddComponent<LevelEngine>();
        var lm = eo.AddComponent<LivesManager>();
        le.difficulty = eo.AddComponent<DifficultyManager>();
        var u = T("LevelUI", null);
        var snd = Make("LevelSounds", u);
        // Each call adds another AudioSource to LevelSounds, so every sound field below gets a
        // separate source.
        Func<AudioSource> A = () => snd.AddComponent<AudioSource>();

        var top = le.topBarAnim = Ui<Animation>("TopBar", u);
        var tt = top.transform;
        le.timerText = Txt("TimerText", tt);
        le.timerIcon = Ui<Image>("TimerIcon", tt);
        le.timerBarHandle = Ui<Animation>("TimerHandle", tt);
        le.totalCoinsText = Txt("TotalCoinsText", tt);
        le.levelCoinsText = Txt("LevelCoinsText", tt, "0");
        le.coinImage = Ui<Animation>("CoinImage", tt);
        le.respawnsText = Txt("RespawnsText", tt);
        lm.livesText = Txt("LivesText", tt);
        Btn("Pause", tt, le.PauseGame);
        le.checkPointUIAnim = Ui<Animation>("CheckPointUI", u);
        le.damageText = Txt("DamageText", u);
        le.damageText.gameObject.AddComponent<Animation>();
        le.damageImage = Ui<Image>("DamageImage", u, false).gameObject;
        le.frozenUi = Ui<AudioSource>("FrozenUi", u, false).gameObject;
        Txt("FrozenText", le.frozenUi.transform, "Time frozen");
        le.frozenBallEffect = Make("FrozenBallEffect", u, false);
        le.shieldsParent = Win("Shields", u);
        for (int k = 0; k < 4; k++) Win("Shield" + k, le.shieldsParent.transform, true);
        le.magnetEffect = Win("MagnetEffect", u);
        le.startAnim = Ui<Animation>("StartAnim", u);

        var li = le.levelIntro = Ui<Animation>("LevelIntro", u);
        li.gameObject.AddComponent<AudioSource>();
        le.levelIntroTitle = Txt("LevelIntroTitle", li.transform);
        le.levelIntroMessage = Txt("LevelIntroMessage", li.transform);
        Btn("SkipIntro", li.transform, le.SkipStartAnim);
        var gr = le.getReadyWindow = Ui<Animation>("GetReadyWindow", u, false);
        gr.gameObject.AddComponent<AudioSource>();
        gr.gameObject.AddComponent<CanvasGroup>();
        le.getReadyCountdown = Txt("GetReadyCountdown", gr.transform);
        le.getReadyCountdown.gameObject.AddComponent<Animation>();
        // There are two SkipWait buttons, here and in LevelDoneWindow. Both windows start
        // inactive, and click looks only among active objects, so it reaches whichever window is
        // showing.
        Btn("SkipWait", gr.transform, () => le.SkipCurrWaitTime(2));
        var tu = le.tutorialOneWindowB = Make("TutorialWindow", u, false);
        Txt("TutorialText", tu.transform, "Drag to roll the ball and find the exit!");
        Btn("TutorialOk", tu.transform, Hide(tu, () => le.ContinueTutorial(0)));

        var cw = le.continueWindow = OutWin("ContinueWindow", u);
        le.continueTitleText = Txt("ContinueTitle", cw.transform);
        le.continueMessageText = Txt("ContinueMessage", cw.transform);
        var bar = le.continueBarTimer = Ui<Scrollbar>("ContinueBar", cw.transform);
        le.handleAnim = Ui<Animation>("ContinueHandle", bar.transform);
        le.handleAnim.gameObject.AddComponent<Image>();
        var yes = Btn("ContinueYes", cw.transform, () => le.ContinueButton(true));
        le.continueCoinsButton = yes.gameObject;
        le.continueCostText = Txt("ContinueCost", yes.transform);
        // The video button calls the same ContinueButton(true) as ContinueYes, but it starts
        // hidden.
        le.continueVideoButton = Btn("ContinueVideo", cw.transform, () => le.ContinueButton(true), false).gameObject;
        Btn("ContinueNo", cw.transform, () => le.ContinueButton(false));
        var fw = le.failedWindow = Make("FailedWindow", u, false);
        le.lostLifeText = Txt("LostLifeText", fw.transform);
        le.brokenHeartImage = Ui<Image>("BrokenHeart", fw.transform);
        Btn("Restart", fw.transform, le.RestartLevel);
        Btn("Exit", fw.transform, le.ExitLevel);
        Btn("WatchAd", fw.transform, () => le.ShowIncentivizedAd(0));
        var ld = le.lvlDoneAnim = Ui<Animation>("LevelDoneWindow", u, false);
        var lt = ld.transform;
        le.levelDoneText = Txt("LevelDoneText", lt);
        le.endLevelCoinsText = Txt("EndLevelCoinsText", lt, "0");
        le.coinsBonusText = Txt("CoinsBonusText", lt, "", false).gameObject;
        le.fadeText = Txt("TapToContinue", lt, "Tap to continue", false).gameObject.AddComponent<Animation>();
        Btn("LoadHome", lt, le.LoadHome);
        Btn("SkipWait", lt, () => le.SkipCurrWaitTime(2));

        le.defeatSound = A(); le.levelMusic = A(); le.tictacSound = A();
        le.laserDamageSound = A(); le.shieldProtectSound = A(); le.shieldStartSound = A();
        le.coinSound = A(); le.checkPointSound = A(); le.reviveSound = A();
        le.frozenTimerIcon = S("FrozenTimer");
        le.brokenHeartSprite = S("BrokenHeart");
        le.infiniteHeartSprite = S("InfiniteHeart");
        le.checkPointStates = Sp("CheckPoint", 2);
        le.stagesVFX = new[] { Make("StageVFX1", null, false), Make("StageVFX2", null, false) };
        // Two stages with three wall prefabs each: Tile10 to Tile12 and Tile20 to Tile22.
        le.stagesData = Enumerable.Range(1, 2).Select(s => new StageRefsHolder
        { walls = Enumerable.Range(0, 3).Select(w => Prefab(Make("Tile" + s + w))).ToArray() }).ToArray();
        le.mazeObjects = MazeObjects();

        var start = Make("Start");
        start.transform.position = new Vector3(1, 0, -3);
        // Start has a trigger collider, so "leave Start" can simulate the ball leaving it. End
        // keeps its default position.
        start.AddComponent<Collider>().isTrigger = true;
        le.startObject = start.transform;
        var end = Make("End");
        end.AddComponent<Collider>().isTrigger = true;
        le.endObject = end.transform;
        le.checkPointParticles = T("CheckPointParticles", null);
        le.playerFollower = T("PlayerFollower", null);

        // The only Player-tagged object, which the touch and leave commands use as the ball.
        var ball = Make("Player");
        ball.tag = "Player";
        ball.transform.position = new Vector3(1, 1, -2);
        var col = ball.AddComponent<Collisions>();
        // LevelEngine and Collisions both point to this same MouseMove2D.
        var mv = le.playerMovement = col.movement = ball.AddComponent<MouseMove2D>();
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Animator>();
        ball.AddComponent<Collider>();
        mv.leftController = Win("LeftController", u);
        col.LvlEngine = le;
        col.HeartAnim = Make("HeartAnim", u, false);
        col.arrowOn = S("ArrowOn");
        col.GlassFinalParent = T("GlassFinal", null);
        col.CoinSound = A(); col.energySound = A(); col.unlockSound = A();
        col.arrowSound = A(); col.keySound = A(); col.victorySound = A();

        var cam = Ui<Camera>("MainCamera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(1, 12, -8);
        // Follows the ball through CameraSmoothFollow and also gives LevelEngine the camera's
        // Animation.
        var cf = le.camFollow = cam.gameObject.AddComponent<CameraSmoothFollow>();
        cf.target = ball.transform;
        cam.gameObject.AddComponent<AudioSource>();
        le.camAnim = cam.gameObject.AddComponent<Animation>();

        // The Level scene builds its own boosters and shop objects; the returned script is not
        // kept.
        BoostersAndShop();
    }
}
