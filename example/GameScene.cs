/*
 * Build makes the whole game hierarchy in one call. Small factory helpers create GameObjects,
 * attach components and fill their public fields. Build calls them in order: prefab-like objects,
 * then the world, then the canvas and its screens, then the managers, whose fields refer to
 * objects from every earlier block. The static root is shared state: Make parents any object given
 * no parent under it, so Build must clear and recreate root before anything else. Several objects,
 * such as the sections list, are handed by reference to more than one component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The host's scene, built in code as a designer would lay it out in the editor (shared/SCENE.md).
/// Art is blank placeholders. Everything is built under an inactive root, which is then activated.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Parent for every object made without an explicit parent. It is null only while Build creates
    /// the new root, so that root itself lands at the top level.
    /// </summary>
    private static Transform root;

    /// <summary>
    /// Creates a named object under parent, or under root when parent is null, and keeps its local
    /// transform values because worldPositionStays is false. With ui true a RectTransform is
    /// requested at construction, which is why later code can cast the transform of UI objects to
    /// RectTransform.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, bool active = true, bool ui = false)
    {
        GameObject g = new GameObject(name, ui ? new[] { typeof(RectTransform) } : new Type[0]);
        g.transform.SetParent(parent ?? root, false);
        g.SetActive(active);
        return g;
    }

    private static GameObject Ui(string name, Transform parent, bool active = true) => Make(name, parent, active, true);

    private static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

    /// <summary>
    /// Gives a new UI child a Text component. The text defaults to empty, so only labels passed a
    /// value, such as the score showing 0, start with visible text.
    /// </summary>
    private static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(Ui(name, parent));
        t.text = text;
        return t;
    }

    /// <summary>
    /// Puts a UiTextCountToValue on the same object as a new label and points its text field at
    /// that label, so each counter made here writes to the Text on its own object.
    /// </summary>
    private static UiTextCountToValue Counter(string name, Transform parent)
    {
        Text text = Label(name, parent);
        UiTextCountToValue counter = Add<UiTextCountToValue>(text.gameObject);
        counter.text = text;
        return counter;
    }

    /// <summary>
    /// Every section built here has length 4, and callers add the section's contents as children.
    /// </summary>
    private static Section NewSection(string name, Transform parent)
    {
        Section s = Add<Section>(Make(name, parent));
        s.length = 4f;
        return s;
    }

    /// <summary>
    /// Places the enemy 2 units below its section's origin and fills its references. Trigger and
    /// hitBox are two separate Collider2D components on the same object. The death sprite and the
    /// red HP bar are child objects. The Sparks particle child is assigned to no field here. The
    /// note object passed in becomes pointsGainSprite, so all enemies share it.
    /// </summary>
    private static Enemy NewEnemy(string name, Transform section, int hp, int killValueLevel, GameObject note)
    {
        GameObject g = Make(name, section);
        g.transform.localPosition = new Vector3(0f, -2f);
        Enemy e = Add<Enemy>(g);
        e.HP = hp;
        e.killValueLevel = killValueLevel;
        e.enemySprite = Add<SpriteRenderer>(g);
        e.trigger = Add<Collider2D>(g);
        e.hitBox = Add<Collider2D>(g);
        e.animator = Add<Animator>(g);
        e.deathsprite = Add<SpriteRenderer>(Make("DeathSprite", g.transform));
        e.hpBar = Add<SpriteRenderer>(Make("HpBar", g.transform));
        e.hpBar.color = new Color(0.8f, 0.1f, 0.1f);
        Add<ParticleSystem>(Make("Sparks", g.transform));
        e.pointsGainSprite = note;
        return e;
    }

    /// <summary>
    /// Builds a door 2 units below its section. The leaf is a child transform separate from the
    /// door object, which carries the collider and the particles. A second child holds the death
    /// trigger collider, and its DoorDeathTrigger points back at this Door, so the two refer to
    /// each other.
    /// </summary>
    private static Door NewDoor(string name, Transform section, int buttons, bool sliding)
    {
        GameObject g = Make(name, section);
        g.transform.localPosition = new Vector3(0f, -2f);
        Door d = Add<Door>(g);
        d.door = Make(name + "Leaf", g.transform).transform;
        d.col = Add<Collider2D>(g);
        d.particles = Add<ParticleSystem>(g);
        d.numberOfButtonsToOpen = buttons;
        d.isSlidingDoor = sliding;
        GameObject trigger = Make(name + "Trigger", g.transform);
        d.deathTrigger = Add<Collider2D>(trigger);
        Add<DoorDeathTrigger>(trigger).door = d;
        return d;
    }

    /// <summary>
    /// Turns section ids into layout entries whose flipped flag alternates by position, starting
    /// unflipped. For example, Layout(1, 0, 2) gives 1 unflipped, 0 flipped and 2 unflipped. Every
    /// entry allows currency and flying enemy spawns.
    /// </summary>
    private static List<OverworldSectionLevel.extendedLevelSection> Layout(params int[] ids) =>
        ids.Select((id, i) => new OverworldSectionLevel.extendedLevelSection { id = id, flipped = i % 2 == 1, currencySpawn = true, flyingEnemySpawn = true }).ToList();

    /// <summary>
    /// Makes a level-type overworld section for one story chapter, with a progress requirement of 1
    /// and one line of entry text naming the chapter number. The tutorials pass -1 as the chapter.
    /// </summary>
    private static OverworldSectionLevel StoryPart(string name, Transform parent, int chapter, params int[] ids)
    {
        OverworldSectionLevel s = Add<OverworldSectionLevel>(Make(name, parent));
        s.type = OverworldSection.sectionType.levelSection;
        s.spawnablePieceForStory = chapter;
        s.progressRequirement = 1;
        s.extendedLevelSectionList = Layout(ids);
        s.entryText = new List<string> { "Chapter " + chapter + " was found in the dark." };
        return s;
    }

    /// <summary>
    /// Pass active false for a button that starts hidden.
    /// </summary>
    private static ButtonAnimationsWithDelay AnimatedButton(string name, Transform parent, bool active = true) =>
        Add<ButtonAnimationsWithDelay>(Ui(name, parent, active));

    /// <summary>
    /// The label child is named after the button with Text appended, for example BuyButtonText, and
    /// is wired as the UiButtonWithText's text.
    /// </summary>
    private static UiButtonWithText TextButton(string name, Transform parent)
    {
        GameObject g = Ui(name, parent);
        Add<ButtonAnimationsWithDelay>(g);
        UiButtonWithText b = Add<UiButtonWithText>(g);
        b.text = Label(name + "Text", g.transform);
        return b;
    }

    /// <summary>
    /// Order matters: each object is created before any field that needs it is assigned.
    /// </summary>
    public static void Build()
    {
        root = null; // the root of an earlier scene is gone
        // Starts inactive, so nothing under it is active in the hierarchy until the final
        // SetActive(true), after every field below has been assigned.
        root = Make("Scene", null, false).transform;

        // Six product ids get a registered price under IAPManager.boundleID plus the id: coins500
        // at $3.99 and each of the other five at $0.99. The two coin ids are the same ones given
        // to IAPManager as consumables near the end.
        foreach (string id in new[] { "coins100", "coins500", IAPManager.kProductDisableAds, IAPManager.kProductLevel1, IAPManager.kProductLevel2, IAPManager.kProductLevel3 })
            UnityPurchasing.RegisterPrice(IAPManager.boundleID + id, id == "coins500" ? "$3.99" : "$0.99");

        // Prefabs: kept under an inactive holder.
        Transform prefabs = Make("Prefabs", null, false).transform;
        // One note object, with a sprite and a 2D rigidbody, shared by both enemies below.
        GameObject note = Make("Note", prefabs);
        Add<SpriteRenderer>(note);
        Add<Rigidbody2D>(note);

        // All seven sections end up in this one list, in this order: Idle, EnemySection,
        // BruteSection, DoorSection, LeverDoorSection, SlidingDoorSection, BulletSection. Idle
        // holds nothing but the Section itself.
        List<Section> sections = new List<Section> { NewSection("Idle", prefabs) };
        Section enemySection = NewSection("EnemySection", prefabs);
        // Only this section lists its enemy in flyingEnemies and has a SectionCoins child. Its
        // enemy has 50 HP and kill value level 1.
        enemySection.flyingEnemies = new[] { NewEnemy("Enemy", enemySection.transform, 50, 1, note).gameObject };
        enemySection.coins = Make("SectionCoins", enemySection.transform);
        sections.Add(enemySection);
        Section bruteSection = NewSection("BruteSection", prefabs);
        // The brute, with 100 HP and kill value level 2, is only a child of its section and is not
        // listed in flyingEnemies.
        NewEnemy("Brute", bruteSection.transform, 100, 2, note);
        sections.Add(bruteSection);
        // Three door variants, each alone in its own section: a plain door and a sliding door that
        // each need one button, and a lever door that needs three.
        foreach ((string name, int buttons, bool sliding) in new[] { ("Door", 1, false), ("LeverDoor", 3, false), ("SlidingDoor", 1, true) })
        {
            Section s = NewSection(name + "Section", prefabs);
            NewDoor(name, s.transform, buttons, sliding);
            sections.Add(s);
        }
        Section bulletSection = NewSection("BulletSection", prefabs);
        // The container sits 2 units down and carries the spawnableObject that becomes the
        // bullet's spawnParent. The sprite, trigger, hit effect and trail are on the bullet object
        // and its children.
        GameObject container = Make("Bullet", bulletSection.transform);
        container.transform.localPosition = new Vector3(0f, -2f);
        GameObject bulletObject = Make("EnemyBullet", container.transform);
        bulletObject.transform.localPosition = new Vector3(0.5f, 0f); // away from zero, so a reused bullet starts over
        EnemyBullet bullet = Add<EnemyBullet>(bulletObject);
        bullet.sprite = Add<SpriteRenderer>(bulletObject);
        bullet.trigger = Add<Collider2D>(bulletObject);
        bullet.hitEffects = Add<SpriteRenderer>(Make("HitEffect", bulletObject.transform));
        bullet.followingEffects = Make("Trail", bulletObject.transform);
        bullet.spawnParent = Add<spawnableObject>(container);
        sections.Add(bulletSection);

        // Two levels, ids 0 and 1, each with its own Pool and backdrop. Both pools get the same
        // sections list object, so a change to that list shows in both pools and in StartPool.
        List<LevelContainer> levels = new List<LevelContainer>();
        for (int i = 0; i < 2; i++)
        {
            Pool pool = Add<Pool>(Make("Pool" + i, prefabs));
            pool.sections = sections;
            GameObject backdrop = Make("Backdrop" + i, prefabs);
            Add<SpriteRenderer>(backdrop);
            // For i = 0 the background color is (0, 0.1, 0.2) and the story parts are Chapter0 and
            // Chapter1. For i = 1 the color is (0.1, 0.1, 0.2) and the parts are Chapter2 and
            // Chapter3. Each level's tutorial uses chapter -1 and the layout 0, 1, 0.
            levels.Add(new LevelContainer
            {
                id = i, spawnPool = pool, Backdrop = backdrop, BackgroundColor = new Color(0.1f * i, 0.1f, 0.2f),
                StoryParts = new List<OverworldSectionLevel> { StoryPart("Chapter" + 2 * i, prefabs, 2 * i, 1, 0, 2), StoryPart("Chapter" + (2 * i + 1), prefabs, 2 * i + 1, 2, 0, 1) },
                StartTutorial = StoryPart("Tutorial" + i, prefabs, -1, 0, 1, 0),
            });
        }

        // The story text prefab is handed to the story screen as storyTextComponent further down.
        GameObject storyText = Ui("StoryText", prefabs);
        Add<Text>(storyText);
        UiFadeInText storyTextFade = Add<UiFadeInText>(storyText);

        // Unlock entry prefab for the unlocks screen. Its background starts with the sprite named
        // locked, and its Selected child starts inactive.
        GameObject unlockItemObject = Ui("UnlockItem", prefabs);
        UiUnlockItem unlockItem = Add<UiUnlockItem>(unlockItemObject);
        unlockItem.background = Add<Image>(unlockItemObject);
        unlockItem.background.sprite = new Sprite { name = "locked" };
        unlockItem.unlockImage = Add<Image>(Ui("Icon", unlockItemObject.transform));
        unlockItem.selectedObject = Ui("Selected", unlockItemObject.transform, false);

        // Store entry prefab with amount, price and description labels, handed to the store panel
        // as itemPrefab.
        GameObject storeItemObject = Ui("StoreItem", prefabs);
        UiConsumableIAPItem storeItem = Add<UiConsumableIAPItem>(storeItemObject);
        storeItem.amountText = Label("Amount", storeItemObject.transform);
        storeItem.priceText = Label("Price", storeItemObject.transform);
        storeItem.descriptionText = Label("ItemDescription", storeItemObject.transform);

        // The world.
        GameObject cameraObject = Make("Main Camera");
        // Follow, camera and shake components share one object, so CameraFollow's moves and
        // CameraShake's punch act on the same transform that renders.
        CameraFollow cameraFollow = Add<CameraFollow>(cameraObject);
        cameraFollow.cam = Add<Camera>(cameraObject);
        cameraFollow.camShake = Add<CameraShake>(cameraObject);

        GameObject playerObject = Make("Player");
        playerObject.tag = "Player";
        Player player = Add<Player>(playerObject);
        player.fallingSpeed = 3f;
        Add<Collider2D>(playerObject);

        // The overworld player receives the overworld UI object as overworldScreen further down.
        // Backdrops starts empty and becomes SpawnManager's backdropParent.
        OverworldPlayer overworldPlayer = Add<OverworldPlayer>(Make("OverworldPlayer"));
        Transform backdrops = Make("Backdrops").transform;

        Transform overworld = Make("Overworld").transform;
        List<OverworldSection> overworldSections = new List<OverworldSection>();
        // Six overworld sections with IDs 0 to 5. Sections 0 and 5 are empty, 1 and 3 are story,
        // and 2 and 4 are level sections; only 2 and 4 get an OverworldSectionLevel component.
        for (int i = 0; i < 6; i++)
        {
            GameObject g = Make("Section" + i, overworld);
            OverworldSection s = i % 2 == 0 && i > 0 ? Add<OverworldSectionLevel>(g) : Add<OverworldSection>(g);
            s.ID = i;
            s.type = i == 0 || i == 5 ? OverworldSection.sectionType.empty : i % 2 == 1 ? OverworldSection.sectionType.story : OverworldSection.sectionType.levelSection;
            // Integer division truncates toward zero: sections 0, 1 and 2 get level 0, sections 3
            // and 4 get level 1, and section 5 gets 2.
            s.associatedLevel = (i - 1) / 2;
            s.entryText = new List<string> { "The cave opens below section " + i + ".", "Something glints in the dark." };
            if (s is OverworldSectionLevel level)
                level.extendedLevelSectionList = Layout(i == 2 ? new[] { 1, 1, 0, 2, 0, 3, 0, 4, 0, 5, 0, 6 } : new[] { 2, 0, 1, 0 });
            overworldSections.Add(s);
        }

        Transform powerupParent = Make("Powerups").transform;
        // Heart, Magnet and Shield, in that order, each on an inactive child of Powerups. Only
        // Heart is unlocked as standard, with spawn chance 10 against 5 for the other two. The
        // unlocks titled Magnet and Shield carry powerupID 1 and 2, the positions of those entries
        // in this array.
        Powerup[] powerups = new[] { ("Heart", true, 10), ("Magnet", false, 5), ("Shield", false, 5) }.Select(p =>
        {
            Powerup powerup = Add<Powerup>(Make(p.Item1, powerupParent, false));
            powerup.isUnlockedAsStandard = p.Item2;
            powerup.spawnChance = p.Item3;
            return powerup;
        }).ToArray();

        // Handed to SpawnManager as spawnPool, and it shares the level pools' sections list.
        Pool startPool = Add<Pool>(Make("StartPool"));
        startPool.sections = sections;

        // The canvas and its screens.
        GameObject canvas = Ui("Canvas", null);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1080f, 1920f);
        // UIManager on the canvas receives the screens below. Most screens start inactive; the
        // challenge button, level selection, coin counter, sound button, resize box and tutorial
        // fade start active.
        UIManager ui = Add<UIManager>(canvas);
        Transform c = canvas.transform;

        GameObject inGame = Ui("InGame", c, false);
        ui.scrInGame = Add<UiScrInGame>(inGame);
        ui.scrInGame.scoreText = Label("Score", inGame.transform, "0");

        GameObject gameOver = Ui("GameOver", c, false);
        ui.scrGameOver = Add<UiScrGameOver>(gameOver);
        // The countdown sits on the AdsCountdown label, with its value between the prefix and
        // postfix. AdManager waits for this countdown's startValue before the game-over ad. The
        // DisableAds button is a child of that label and holds the same countdown.
        Text adsText = Label("AdsCountdown", gameOver.transform);
        ui.scrGameOver.adsCountdown = Add<UiTextCountdownSeconds>(adsText.gameObject);
        ui.scrGameOver.adsCountdown.prefix = "Ad in ";
        ui.scrGameOver.adsCountdown.postfix = " s";
        Add<DisableAdsGameOverButton>(Ui("DisableAds", adsText.transform)).countdownText = ui.scrGameOver.adsCountdown;

        GameObject pause = Ui("Pause", c, false);
        ui.scrPause = Add<UiScrPause>(pause);
        ui.scrPause.textScoreValue = Counter("PauseScore", pause.transform);
        ui.scrPause.textCoinValue = Counter("PauseCoins", pause.transform);

        // The story screen fades in as a whole through UiFadeInEverything and takes its story text
        // from the prefab made above, not from a child of its own.
        GameObject story = Ui("Story", c, false);
        ui.scrStory = Add<UiScrStory>(story);
        Add<UiFadeInEverything>(story);
        ui.scrStory.title = Label("Title", story.transform);
        ui.scrStory.textContainer = Add<VerticalLayoutGroup>(Ui("TextContainer", story.transform));
        ui.scrStory.storyTextComponent = storyTextFade;

        GameObject info = Ui("InfoPanel", c, false);
        ui.infoPanel = Add<UiPanel>(info);
        ui.infoTitle = Label("InfoTitle", info.transform);
        ui.infoText = Label("InfoText", info.transform);

        GameObject store = Ui("Store", c, false);
        ui.storePanel = Add<UiStorePanel>(store);
        ui.storePanel.panel = Add<UiPanel>(store);
        ui.storePanel.itemPrefab = storeItem;
        ui.storePanel.itemContainer = Ui("Items", store.transform).transform;

        GameObject unlocksObject = Ui("Unlocks", c, false);
        UiScrUnlocks unlocks = Add<UiScrUnlocks>(unlocksObject);
        unlocks.unlockPrefab = unlockItem;
        unlocks.unlockGrid = Add<GridLayoutGroup>(Ui("UnlockGrid", unlocksObject.transform));
        unlocks.powerupGrid = Add<GridLayoutGroup>(Ui("PowerupGrid", unlocksObject.transform));
        // Leaves the unlock grid with one child before anything runs, while the powerup grid
        // starts empty.
        Ui("Placeholder", unlocks.unlockGrid.transform);
        unlocks.unlockTitle = Label("UnlockTitle", unlocksObject.transform);
        unlocks.unlockDescription = Label("UnlockDescription", unlocksObject.transform);
        unlocks.buyButton = TextButton("BuyButton", unlocksObject.transform);
        unlocks.useButton = TextButton("UseButton", unlocksObject.transform);
        unlocks.SpriteUnlockedButton = new Sprite { name = "unlocked" };
        unlocks.SpriteEquippedButton = new Sprite { name = "equipped" };
        unlocks.tutorialOverlay = Ui("UnlockTutorial", unlocksObject.transform);

        GameObject overworldUi = Ui("OverworldUI", c, false);
        UiScrOverworldControl control = Add<UiScrOverworldControl>(overworldUi);
        control.nextLevelBtn = AnimatedButton("Next", overworldUi.transform);
        control.prevLevelBtn = AnimatedButton("Prev", overworldUi.transform);
        control.playLevelButton = AnimatedButton("Play", overworldUi.transform);
        // The store button starts inactive, unlike the other four buttons here.
        control.storeButton = AnimatedButton("StoreButton", overworldUi.transform, false);
        control.settingsButton = AnimatedButton("SettingsButton", overworldUi.transform);
        // The overworld screen drives the same CameraFollow that GamePlayManager and SpawnManager
        // get.
        control.cam = cameraFollow;
        control.storyScreen = ui.scrStory;
        overworldPlayer.overworldScreen = overworldUi;

        GameObject challenge = Ui("DailyChallenge", c, false);
        DailyChallengePanel panel = Add<DailyChallengePanel>(challenge);
        panel.rt = (RectTransform)challenge.transform;
        panel.textDescription = Label("Description", challenge.transform);
        panel.textValue = Label("Progress", challenge.transform);
        panel.rewardValue = Label("Reward", challenge.transform);
        // The new-challenge button starts inactive inside the panel and uses ButtonAnimations
        // rather than the delayed variant.
        GameObject newChallenge = Ui("NewChallenge", challenge.transform, false);
        panel.newChallengeButton = Add<Button>(newChallenge);
        Add<ButtonAnimations>(newChallenge);
        panel.textButton = Label("ButtonText", newChallenge.transform);

        GameObject completed = Ui("ChallengeCompleted", c, false);
        // GamePlayManager activates this object and calls setText with the reward when a submitted
        // round earns a reward above zero.
        DailyChallengeCompleted challengeCompleted = Add<DailyChallengeCompleted>(completed);
        challengeCompleted.textValue = Label("CompletedReward", completed.transform);

        GameObject challengeButton = Ui("ChallengeButton", c);
        Add<UiDailyChallengeButton>(challengeButton).progressText = Label("ChallengeProgress", challengeButton.transform);

        GameObject settings = Ui("Settings", c, false);
        UiSettingsWindow settingsWindow = Add<UiSettingsWindow>(settings);
        settingsWindow.music = Add<Toggle>(Ui("Music", settings.transform));
        settingsWindow.sound = Add<Toggle>(Ui("Sound", settings.transform));
        settingsWindow.battery = Add<Toggle>(Ui("Battery", settings.transform));

        GameObject watchAd = Ui("WatchAd", c, false);
        Add<UiWatchAdPanel>(watchAd).bonusAmountText = Label("Bonus", watchAd.transform);

        GameObject win = Ui("WinLevel", c, false);
        // GamePlayManager deactivates this screen when it completes the current level.
        UiWinLevelScreen winScreen = Add<UiWinLevelScreen>(win);
        winScreen.textScoreValue = Counter("WinScore", win.transform);
        winScreen.textCoinValue = Counter("WinCoins", win.transform);

        GameObject notes = Ui("CollectedNotes", c, false);
        // The status label and the notes image each get their own fade component.
        CollectedNotesIngame collected = Add<CollectedNotesIngame>(notes);
        collected.statusText = Label("NotesStatus", notes.transform);
        collected.txtFade = Add<UiFadeInText>(collected.statusText.gameObject);
        GameObject notesImage = Ui("NotesImage", notes.transform);
        Add<Image>(notesImage);
        collected.imgFade = Add<UiFadeIn>(notesImage);

        // The fade image's UiFadeIn is assigned to no field here. The chapter number gets a text
        // fade, and the chapter title gets delayedEntry.
        GameObject transition = Ui("Transition", c, false);
        UiTransition uiTransition = Add<UiTransition>(transition);
        GameObject fade = Ui("TransitionFade", transition.transform);
        Add<Image>(fade);
        Add<UiFadeIn>(fade);
        uiTransition.chapterNumberText = Label("ChapterNumber", transition.transform);
        Add<UiFadeInText>(uiTransition.chapterNumberText.gameObject);
        uiTransition.chapterTitle = Label("ChapterTitle", transition.transform);
        Add<delayedEntry>(uiTransition.chapterTitle.gameObject);

        // ScrollRect, snap, horizontal group and level selection panel all share one object.
        GameObject selection = Ui("LevelSelection", c);
        ScrollRect scroll = Add<ScrollRect>(selection);
        UiScrollSnap snap = Add<UiScrollSnap>(selection);
        UiHorizontalScrollGroup group = Add<UiHorizontalScrollGroup>(selection);
        group.spacing = 20f;
        group.childWidthMultiplier = 1f;
        snap.scrollGroup = group;
        snap.levelSelectionPanel = Add<UiLevelSelectionPanel>(selection);
        // The chained assignment makes the snap's scrollContent and the ScrollRect's content the
        // same Content RectTransform.
        snap.scrollContent = scroll.content = (RectTransform)Ui("Content", selection.transform).transform;
        snap.smoothening = 0.5f;
        snap.timeEasingFactor = 1f;
        snap.timeToScrollStart = 0.1f;

        UiTextCountToValue coinCounter = Counter("Coins", c);
        // UiSetTextToCurrency is handed the counter on its own object.
        Add<UiSetTextToCurrency>(coinCounter.gameObject).txt = coinCounter;

        GameObject soundButton = Ui("SoundButton", c);
        // On starts active and Off inactive.
        UiSwitchableButton switchable = Add<UiSwitchableButton>(soundButton);
        switchable.trueState = Ui("On", soundButton.transform);
        switchable.falseState = Ui("Off", soundButton.transform, false);

        // Two labels 300 wide, one 40 and one 60 high, give UiTextResizeHeight children of
        // different heights.
        GameObject resize = Ui("ResizeBox", c);
        Add<UiTextResizeHeight>(resize);
        ((RectTransform)Label("Line1", resize.transform, "First line").transform).sizeDelta = new Vector2(300f, 40f);
        ((RectTransform)Label("Line2", resize.transform, "Second line").transform).sizeDelta = new Vector2(300f, 60f);

        Add<UiTutorialFade>(Ui("TutorialFade", c));

        // The managers, wired to the objects above.
        GameObject managers = Make("Managers");
        Add<MainManager>(managers);
        Add<DailyChallengeManager>(managers);
        // The consumables coins100 and coins500 give 100 and 500 currency. Their ids are the coin
        // ids priced at the top of Build.
        Add<IAPManager>(managers).consumables = new[] { new PurchasableObject { purchasingID = "coins100", currencyAmount = 100 }, new PurchasableObject { purchasingID = "coins500", currencyAmount = 500 } };
        Add<AdManager>(managers);
        AudioManager audio = Add<AudioManager>(managers);
        // Eighteen clips, indices 0 to 17. AudioManager indexes clips directly by id, so any id of
        // 18 or more is out of range.
        audio.clips = Enumerable.Range(0, 18).Select(i => new AudioClip { name = "clip" + i }).ToArray();
        // Four separate sources, assigned in order to sound, UI, looping UI and music, so one
        // channel's Play does not replace another channel's clip.
        audio.soundSource = Add<AudioSource>(managers);
        audio.uiSource = Add<AudioSource>(managers);
        audio.uiLoopSource = Add<AudioSource>(managers);
        audio.musicSource = Add<AudioSource>(managers);
        Add<PauseManager>(managers);
        UnlockManager unlockManager = Add<UnlockManager>(managers);
        unlockManager.unlocks = new List<Unlock>
        {
            new Unlock { id = 0, title = "Sharp eyes", description = "See further into the dark.", cost = 100 },
            new Unlock { id = 1, title = "Strong arms", description = "Hit harder.", cost = 250 },
            new Unlock { id = 2, title = "Deep pockets", description = "Keep more coins.", cost = 500 },
            new Unlock { id = 3, title = "Magnet", description = "Coins come to you.", cost = 150, isPowerup = true, powerupID = 1 },
            new Unlock { id = 4, title = "Shield", description = "One hit is forgiven.", cost = 300, isPowerup = true, powerupID = 2 },
        };
        // Each unlock's icon is a new sprite named after its title.
        foreach (Unlock u in unlockManager.unlocks) u.icon = new Sprite { name = u.title };
        Add<TimeManager>(managers);
        GamePlayManager gamePlay = Add<GamePlayManager>(managers);
        gamePlay.mainCamera = cameraFollow;
        gamePlay.winScreen = winScreen;
        gamePlay.challengeCompleted = challengeCompleted;
        SpawnManager spawn = Add<SpawnManager>(managers);
        spawn.levels = levels;
        spawn.player = player;
        spawn.cam = cameraFollow;
        spawn.backdropParent = backdrops;
        spawn.powerUps = powerups;
        // Only the first powerup, Heart, starts in the unlocked list, matching its
        // isUnlockedAsStandard flag.
        spawn.unlockedPowerUps = powerups.Take(1).ToList();
        spawn.spawnPool = startPool;
        OverworldManager overworldManager = Add<OverworldManager>(managers);
        overworldManager.sections = overworldSections;
        overworldManager.overworldPlayer = overworldPlayer;
        // CameraFollow moves the camera by this step, 2 units, on each snap to the next or
        // previous world.
        overworldManager.sectionStep = 2f;

        root.gameObject.SetActive(true);
    }
}
