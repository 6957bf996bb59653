// The scenes and prefabs the start path needs, built in code from the game's own components, as the
// scene files would hold them. Widgets and art are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host;

/// <summary>
/// BuildUIScene is private and is reached only through the registration in RegisterAll, so
/// RegisterAll has to run before the UI scene is loaded.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Used both as the registered scene name and as the name of that scene's root object.
    /// </summary>
    public const string UIScene = "UISceneLite";

    /// <summary>Managed panels of the UI scene: object name and the game's class on it.</summary>
    static readonly (string, Type)[] Panels =
    {
        ("TransitionPanel", typeof(TransitionPanel)), ("LoadingPanel", typeof(LoadingPanel)),
        ("AttractPanel", typeof(AttractPanel)), ("LogoParadePanel", typeof(LogoParadePanel)),
        ("InitialHeroSelectPanel", typeof(InitialHeroSelectPanel)), ("HeroCommandPanel", typeof(HeroCommandPanel)),
        ("HeroSelectPanel", typeof(HeroSelectPanel)), ("MissionMapPanel", typeof(MissionMapPanel)),
        ("RechargeEnergyPanel", typeof(RechargeEnergyPanel)), ("GameplayPanel", typeof(GameplayPanel)),
        ("MissionObjectivesPanel", typeof(MissionObjectivesPanel)), ("MissionCompletePanel", typeof(MissionCompletePanel)),
        ("MissionFailedPanel", typeof(MissionFailedPanel)), ("PausePanel", typeof(PausePanel)),
        ("VungleMissionContinuePanel", typeof(VungleMissionContinuePanel)), ("TutorialMissionContinuePanel", typeof(TutorialMissionContinuePanel)),
        ("HotspotCompletePanel", typeof(HotspotCompletePanel)), ("FullscreenAdPanel", typeof(FullscreenAdPanel)),
        ("OptionsPanel", typeof(OptionsPanel)), ("CreditsPanel", typeof(CreditsPanel)), ("RedeemCodePanel", typeof(RedeemCodePanel)),
        ("RegistrationPanel", typeof(RegistrationPanel)), ("StorePopupPanel", typeof(StorePopupPanel)),
        ("HeroStatsPanel", typeof(StatsPanel)), ("SkillsPanel", typeof(SkillsPanel)), ("HeroesPanel", typeof(HeroesPanel)),
        ("StorePanel", typeof(StorePanel)), ("AchievementsPanel", typeof(AchievementsPanel)),
        ("HowToPlayPanel", typeof(LiteVersionHowToPlayPanel)), ("DialoguePanel", typeof(DialoguePanel)),
        ("CutscenePanel", typeof(CutscenePanel)), ("MessageBoxOkPanel", typeof(MessageBoxOkPanel)),
        ("NotEnoughPanel", typeof(NotEnoughPanel)), ("GemActionPanel", typeof(GemActionPanel)),
        ("ConfirmHeroRecruitmentPanel", typeof(ConfirmHeroRecruitmentPanel)), ("HeroReportsPanel", typeof(HeroReportsPanel)),
        ("DispatchHeroPanel", typeof(DispatchHeroPanel)), ("InputBlockerPanel", null),
    };

    /// <summary>Components that sit on children of a panel, as in the scene.</summary>
    static readonly (string, Type)[] PanelChildren =
    {
        ("GameplayPanel", typeof(HudPanel)), ("GameplayPanel", typeof(ControlsPanel)),
        ("MissionMapPanel", typeof(MissionConfirmDialog)), ("HeroCommandPanel", typeof(TabManager)),
        ("RechargeEnergyPanel", typeof(VungleRechargePrompt)), ("SkillsPanel", typeof(SkillSelectionWidget)),
        ("MissionMapPanel", typeof(DailyChallengeMapDisplay)), ("GameplayPanel", typeof(DailyChallengeCompleteDisplay)),
        ("GameplayPanel", typeof(GameplayObjectivesContainer)), ("MissionMapPanel", typeof(EnergyDisplay)),
    };

    /// <summary>The playable heroes in the order of CharacterManager.GetHeroCharacters, which hero select's progress bars follow.</summary>
    public static readonly CharacterManager.Characters[] Heroes =
    {
        CharacterManager.Characters.CaptainSteamhammer, CharacterManager.Characters.TheTwins, CharacterManager.Characters.Seer,
    };

    /// <summary>
    /// Fills the tables imported from Host with entries keyed by class and member name, then
    /// registers the UI scene builder and the prefab and mission tables.
    /// </summary>
    public static void RegisterAll()
    {
        // Each entry lists the components expected on the object held by that field. For example,
        // the SkillsPanel entry is why BuildUIScene can later call
        // GetComponent<CharacterSkillListItem> on that panel's list item prefab.
        PrefabComponents["HeroesPanel.m_heroListItemPrefab"] = new[] { typeof(HeroListItem) };
        PrefabComponents["StatsPanel.m_upgradeListItemPrefab"] = new[] { typeof(CharacterUpgradeListItem) };
        PrefabComponents["SkillsPanel.m_upgradeListItemPrefab"] = new[] { typeof(CharacterSkillListItem) };
        PrefabComponents["HeroReportsPanel.m_heroReportEntryPrefab"] = new[] { typeof(HeroReportEntry) };
        // Two entries list more than one component, here a sprite alongside the button script.
        PrefabComponents["SkillSelectionWidget.m_skillDragItemPrefab"] = new[] { typeof(UISprite), typeof(SkillSelectionButton) };
        PrefabComponents["SkillSelectionWidget.m_skillSelectionTipPrefab"] = new[] { typeof(UILabel) };
        PrefabComponents["HudPanel.m_floatingLabelPrefab"] = new[] { typeof(FloatingLabel) };
        PrefabComponents["HudPanel.m_floatingWavesLabelPrefab"] = new[] { typeof(FloatingLabel) };
        PrefabComponents["HudPanel.m_floatingHealthBarPrefab"] = new[] { typeof(UIProgressBar), typeof(TweenAlpha), typeof(FloatingHealthBar) };
        PrefabComponents["HudPanel.m_floatingAllyLabelPrefab"] = new[] { typeof(NGUIWorldSpaceObject) };
        PrefabComponents["HudPanel.m_floatingDestructionLabelPrefab"] = new[] { typeof(NGUIWorldSpaceObject) };
        PrefabComponents["HudPanel.m_floatingCollectLabelPrefab"] = new[] { typeof(NGUIWorldSpaceObject) };
        PrefabComponents["HudPanel.m_floatingClosestEnemyPrefab"] = new[] { typeof(FollowClosestEnemy) };
        PrefabComponents["HudPanel.m_stanInvisibleCountdownBarPrefab"] = new[] { typeof(FloatingCountdownBar) };
        PrefabComponents["GameplayObjectivesContainer.m_gameplayObjectiveEntryPrefab"] = new[] { typeof(GameplayObjectiveEntry) };
        PrefabComponents["AchievementsPanel.m_achievementListItemPrefab"] = new[] { typeof(UIWidget), typeof(AchievementListItem) };
        PrefabComponents["HeroSelectPanel.m_heroGridIconPrefab"] = new[] { typeof(HeroSelectGridIcon) };
        PrefabComponents["HeroSelectPanel.m_mysteryGridIconPrefab"] = new[] { typeof(UISprite) };
        PrefabComponents["HotspotCompletePanel.m_recruitItemPrefab"] = new[] { typeof(HeroRecruitmentGridItem) };

        // Names a field that is to stay unset; the loop below does the same for the five NGUI key
        // navigation links.
        LeftUnset.Add("MissionMapPanel.m_bossProgressIndicator");
        foreach (string way in new[] { "onUp", "onDown", "onLeft", "onRight", "onClick" }) LeftUnset.Add("UIKeyNavigation." + way);
        Contained.Add("HudPanel.m_vipHealthBar");
        // Each of the ten level ticks gets an extra TweenAlpha, as Sizes sets just below.
        Extras["CharacterUpgradeListItem.m_levelTicks"] = new[] { typeof(TweenAlpha) };
        Sizes["CharacterUpgradeListItem.m_levelTicks"] = 10;
        Sizes["AchievementListItem.m_tierObjects"] = 3;
        Sizes["RedeemCodePanel.m_inputFields"] = 3;
        // Values give a member a fixed number, such as the input length here and the label
        // duration below.
        Values["UIInput.characterLimit"] = 4;
        Values["FloatingLabel.m_duration"] = 1.5f;
        Extras["ControlsPanel.m_basicAttackButton"] = new[] { typeof(UISprite), typeof(NGUIMouseEvents) };
        Extras["ControlsPanel.m_skillButtons"] = new[] { typeof(UISprite), typeof(UIButton) };
        // Four skill buttons, which matches the four SkillSlot objects built in BuildUIScene.
        Sizes["ControlsPanel.m_skillButtons"] = 4;
        // Ties the number of energy dots to the game's maximum energy.
        Sizes["EnergyDisplay.m_energyDots"] = GameStateUpdater.MaxEnergy;
        // Adds every panel and child class to Shared; InputBlockerPanel has a null type and is
        // skipped.
        foreach ((string name, Type type) in Panels.Concat(PanelChildren)) if (type != null) Shared.Add(type);
        Shared.Add(typeof(AudioMgr)); Shared.Add(typeof(SfxLibrary));
        // Only the builder is stored here; BuildUIScene runs later, under the name UIScene.
        Engine.RegisterScene(UIScene, BuildUIScene);
        Prefabs.RegisterAll();
        Missions.RegisterAll();
    }

    /// <summary>The first scene: splash logo, then the splash that loads the UI scene; sound and loading kept across scenes.</summary>
    public static void Boot()
    {
        // The root starts inactive so that every field is wired before any component on it wakes
        // up. Activate at the end turns it on.
        GameObject root = Node("Boot", null, typeof(DontDestroyOnLoad));
        root.SetActive(false);

        // Sound is a root of its own: the splash hides its root once the UI scene is in.
        GameObject audio = Node("AudioMgr", null, typeof(DontDestroyOnLoad), typeof(AudioLowPassFilter), typeof(AudioMgr), typeof(SfxLibrary));
        // The listener is a child of the audio root, so it stays with the sound.
        Node("AudioListener", audio.transform, typeof(AudioListener));
        // Fills the sound library's fields with placeholders parented under the audio object.
        Fill(audio.GetComponent<SfxLibrary>(), audio.transform);

        // The splash starts hidden; the logo panel below is given this object as m_splashPanel.
        GameObject splash = Node("SplashPanel", root.transform, typeof(SplashPanel));
        splash.SetActive(false);
        SplashPanel splashPanel = splash.GetComponent<SplashPanel>();
        // The splash hides this root once the UI scene is in.
        splashPanel.m_root = root;
        // Run before the next line, which reads m_ObbDownloadPanel and so needs the field filled.
        Fill(splashPanel, root.transform);
        splashPanel.m_ObbDownloadPanel.gameObject.SetActive(false);

        // The logo panel stays active under the inactive root, so it is the one shown when
        // Activate runs.
        GameObject logo = Node("SplashLogoPanel", root.transform, typeof(UIPanel), typeof(TweenAlpha), typeof(SplashLogoPanel));
        TweenAlpha fade = logo.GetComponent<TweenAlpha>();
        // Fades in over half a second. The tween is disabled so it does not play on activation and
        // waits to be started.
        fade.from = 0f; fade.to = 1f; fade.duration = 0.5f; fade.enabled = false;
        // Set writes private fields by name, since these fields are not reachable directly.
        Set(logo.GetComponent<SplashLogoPanel>(), "m_alphaTween", fade);
        Set(logo.GetComponent<SplashLogoPanel>(), "m_splashPanel", splash);

        Activate(root);
    }

    /// <summary>
    /// Builds the whole UI scene under one inactive root. The order matters: panels first, then
    /// their children, then the panel-specific builders, then one Fill pass over everything, and
    /// last the panel manager before activation.
    /// </summary>
    static void BuildUIScene()
    {
        GameObject root = Node(UIScene, null, typeof(DontDestroyOnLoad));
        root.SetActive(false);
        // The UI camera is reused below as the camera of every virtual joystick.
        Camera uiCamera = Node("UICamera", root.transform, typeof(Camera), typeof(UICamera)).GetComponent<Camera>();
        uiCamera.tag = "UICamera";
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = 1f;

        Camera hudCamera = Node("2DCamera", root.transform, typeof(Camera)).GetComponent<Camera>();
        hudCamera.orthographic = true;
        Node("Sprite - Shields Collected Icon", hudCamera.transform, typeof(UISprite)).transform.localPosition = new Vector3(1f, 0.8f, 0f);
        // The character manager gets four colors.
        CharacterManager characters = Node("CharacterManager", root.transform, typeof(CharacterManager)).GetComponent<CharacterManager>();
        Set(characters, "m_heroColors", new List<Color> { Color.red, Color.cyan, Color.magenta, Color.yellow });
        Node("InGameNotificationQueue", root.transform, typeof(InGameNotificationQueue));
        // The panel manager component is added only at the end, after every panel has been built
        // and filled.
        GameObject manager = Node("PanelManager", root.transform);
        Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();
        foreach ((string name, Type type) in Panels)
        {
            // A panel with a null type, InputBlockerPanel, is a bare object with no UIPanel.
            GameObject panel = type == null ? Node(name, manager.transform) : Node(name, manager.transform, typeof(UIPanel), type);
            // Each panel starts hidden; the manager's initial panel is chosen below.
            panel.SetActive(false);
            panels[name] = panel;
        }
        // Each child object is named after its type. BuildHeroCommand and BuildCurrencyDisplays
        // find the TabManager created here by searching, so this loop has to come before them.
        foreach ((string name, Type type) in PanelChildren)
            Node(type.Name, panels[name].transform, type);

        // Each builder takes its panel from the dictionary, so a key missing from Panels would
        // throw here.
        BuildTransition(panels["TransitionPanel"]);
        BuildAttract(panels["AttractPanel"], root);
        BuildLogoParade(panels["LogoParadePanel"]);
        BuildInitialHeroSelect(panels["InitialHeroSelectPanel"]);
        BuildHeroCommand(panels["HeroCommandPanel"], panels);
        BuildHeroSelect(panels["HeroSelectPanel"]);
        BuildMissionMap(panels["MissionMapPanel"]);
        BuildStore(panels["StorePanel"], panels["StorePopupPanel"]);
        BuildCurrencyDisplays(panels);
        Build3dUi(root, panels);
        // Four skill slots with m_index 0 to 3.
        for (int i = 0; i < 4; i++)
            Set(Node("SkillSlot" + i, panels["SkillsPanel"].transform, typeof(SkillEquipGridIcon)).GetComponent<SkillEquipGridIcon>(), "m_index", i);
        // One dispatch button per hero, named like "SeerDispatchButton".
        foreach (CharacterManager.Characters hero in Heroes)
            Set(Node(hero + "DispatchButton", panels["DispatchHeroPanel"].transform, typeof(UISprite), typeof(UIButton), typeof(HeroDispatchButton)).GetComponent<HeroDispatchButton>(), "m_character", hero);

        // Passing true includes inactive objects, which here is all of them. Only classes from
        // GameState's assembly are filled. This pass comes after every builder above, so the
        // objects those builders made are filled too.
        foreach (MonoBehaviour c in root.GetComponentsInChildren<MonoBehaviour>(true))
            if (c.GetType().Assembly == typeof(GameState).Assembly) Fill(c, root.transform);
        // Comes after the Fill pass, which gives OptionsPanel its m_soundButton. The SoundButton
        // is added to that button's object and filled on its own, because the pass has already
        // run.
        Fill(((UIButton)Get(panels["OptionsPanel"].GetComponent<OptionsPanel>(), "m_soundButton")).gameObject.AddComponent<SoundButton>(), root.transform);
        // A skill row's unlock button and cost sit in its locked footer, hidden once the skill is unlocked.
        Nest(((GameObject)Get(panels["SkillsPanel"].GetComponent<SkillsPanel>(), "m_upgradeListItemPrefab")).GetComponent<CharacterSkillListItem>(), "m_lockedFooter", "m_unlockButton", "m_costLabel");

        // Points every virtual joystick, inactive ones included, at the UI camera built above.
        foreach (NGUIVirtualJoystick joystick in root.GetComponentsInChildren<NGUIVirtualJoystick>(true)) joystick.m_camera = uiCamera;
        PanelManager panelManager = manager.AddComponent<PanelManager>();
        // The managed list holds every panel, the bare InputBlockerPanel too.
        panelManager.m_managedPanels = panels.Values.ToList();
        // The attract panel is the first panel shown.
        panelManager.m_initialPanel = panels["AttractPanel"];
        // Turning the root on is what lets components that were added while it was inactive wake
        // up for the first time.
        Activate(root);
    }

    /// <summary>The 3D hero preview of the hub and hero select: a camera drawing into the menus' render
    /// texture and a menu model a hero, the one in view shown.</summary>
    static void Build3dUi(GameObject root, Dictionary<string, GameObject> panels)
    {
        // One object carries the render camera, the event dispatcher, the menu UI and the hero
        // enabler. It is shared by two panels.
        GameObject ui = Node("3dUi", root.transform, typeof(Camera), typeof(CameraEventDispatcher), typeof(MenuCharacterUi), typeof(HeroGameObjectEnabler));
        // Starts hidden; the panels hold it as m_3dUi.
        ui.SetActive(false);
        HeroGameObjectEnabler enabler = ui.GetComponent<HeroGameObjectEnabler>();
        Set(enabler, "m_useSelectedHero", true);
        // One menu model per hero in Heroes order, each parented under the 3D UI object and paired
        // with its hero for the enabler.
        Set(enabler, "m_heroGameObjectPairs", Heroes.Select(hero => new HeroGameObjectEnabler.HeroGameObjectPair
            { Character = hero, GameObject = CharacterManager.CreateMenuCharacter(hero, ui.transform) }).ToList());
        Set(ui.GetComponent<MenuCharacterUi>(), "m_cameraEventDispatcher", ui.GetComponent<CameraEventDispatcher>());
        // The hub and hero select are given the same object, not copies.
        Set(panels["HeroCommandPanel"].GetComponent<HeroCommandPanel>(), "m_3dUi", ui);
        Set(panels["HeroSelectPanel"].GetComponent<HeroSelectPanel>(), "m_3dUi", ui);
        Set(panels["HeroSelectPanel"].GetComponent<HeroSelectPanel>(), "m_heroGameObjectEnabler", enabler);
    }

    /// <summary>
    /// Makes one child object with a widget and an alpha tween, and returns it as a one-element
    /// list. The tween is disabled so it plays only when started.
    /// </summary>
    static List<UITweener> Tweens(GameObject owner, string name, float duration, float from, float to)
    {
        TweenAlpha tween = Node(name, owner.transform, typeof(UIWidget), typeof(TweenAlpha)).GetComponent<TweenAlpha>();
        tween.duration = duration; tween.from = from; tween.to = to; tween.enabled = false;
        return new List<UITweener> { tween };
    }

    static void BuildTransition(GameObject panel)
    {
        TransitionPanel transition = panel.GetComponent<TransitionPanel>();
        // The transition panel's fields take arrays, so the lists are converted; the logo parade's
        // fields take the lists as they are.
        Set(transition, "m_enterTweens", Tweens(panel, "Enter", 0.25f, 0f, 1f).ToArray());
        Set(transition, "m_exitTweens", Tweens(panel, "Exit", 0.25f, 1f, 0f).ToArray());
    }

    static void BuildAttract(GameObject panel, GameObject root)
    {
        AttractPanel attract = panel.GetComponent<AttractPanel>();
        // The video object and its texture component are stored separately; the texture is read
        // from the object just made.
        attract.m_videoGameObject = Node("Video", panel.transform, typeof(K2Video.VideoTexture));
        attract.m_videoTexture = attract.m_videoGameObject.GetComponent<K2Video.VideoTexture>();
        // Takes whatever AudioMgr.Instance holds when the scene is built.
        attract.audioManager = AudioMgr.Instance;
    }

    static void BuildLogoParade(GameObject panel)
    {
        LogoParadePanel parade = panel.GetComponent<LogoParadePanel>();
        // Entry fades 0 to 1 and exit 1 to 0, each over a quarter second.
        Set(parade, "m_enterTweens", Tweens(panel, "LogoEnter", 0.25f, 0f, 1f));
        Set(parade, "m_exitTweens", Tweens(panel, "LogoExit", 0.25f, 1f, 0f));
        // Two logo sprite names.
        Set(parade, "m_logoSpriteNames", new List<string> { "logo-publisher", "logo-studio" });
    }

    /// <summary>
    /// Buttons and progress bars are made in Heroes order, so bar i belongs to hero i.
    /// </summary>
    static void BuildInitialHeroSelect(GameObject panel)
    {
        List<UIProgressBar> bars = new List<UIProgressBar>();
        foreach (CharacterManager.Characters hero in Heroes)
        {
            GameObject button = Node(hero + "Button", panel.transform, typeof(UISprite), typeof(UIButton), typeof(InitialHeroSelectButton), typeof(NGUIControllerNavigation));
            Set(button.GetComponent<InitialHeroSelectButton>(), "m_character", hero);
            // A row, left to right, for the arcade controller's stick; the first starts selected.
            button.transform.localPosition = new Vector3(300f * bars.Count, 0f, 0f);
            // bars.Count is read before this hero's bar is added, so it is the hero's index. Three
            // heroes sit at x 0, 300 and 600, and only the first starts selected.
            button.GetComponent<NGUIControllerNavigation>().startsSelected = bars.Count == 0;
            bars.Add(Node(hero + "Progress", panel.transform, typeof(UIProgressBar)).GetComponent<UIProgressBar>());
        }
        // The array order is what the panel matches against its heroes.
        Set(panel.GetComponent<InitialHeroSelectPanel>(), "m_liteVersionHeroProgress", bars.ToArray());
    }

    static void BuildHeroCommand(GameObject panel, Dictionary<string, GameObject> panels)
    {
        // Uses the first TabManager under the hub, the one added from PanelChildren; with none
        // there, the [0] throws.
        TabManager tabs = panel.GetComponentsInChildren<TabManager>(true)[0];
        // The tab order sets the indexes: StorePanel is tab 3, which the hub currency displays
        // open. HeroStatsPanel is the object whose class is StatsPanel.
        string[] tabPanels = { "HeroStatsPanel", "SkillsPanel", "HeroesPanel", "StorePanel" };
        TabButton[] buttons = tabPanels.Select(name =>
        {
            GameObject button = Node(name + "Tab", tabs.transform, typeof(UISprite), typeof(UIButton), typeof(PanelTabButton));
            Set(button.GetComponent<PanelTabButton>(), "m_panel", panels[name]);
            return (TabButton)button.GetComponent<PanelTabButton>();
        }).ToArray();
        // The buttons are stored as TabButton, in the order of the names above.
        Set(tabs, "m_buttons", buttons);
    }

    static void BuildHeroSelect(GameObject panel)
    {
        HeroSelectPanel heroSelect = panel.GetComponent<HeroSelectPanel>();
        // Each ToList makes a separate list, so the listed and starting heroes do not share one.
        Set(heroSelect, "m_listedHeroes", Heroes.ToList());
        Set(heroSelect, "m_startingHeroes", Heroes.ToList());
        GameObject banner = Node("campaignCompleteContainer", panel.transform);
        // The banner's label is set to "CAMPAIGN_COMPLETE".
        Child<UILabel>(banner.transform, "campaignCompleteLabel").text = "CAMPAIGN_COMPLETE";
        Set(heroSelect, "m_campaignCompleteContainer", banner);
    }

    /// <summary>The gems and experience on the map and the hub, where "get more" opens the store popup or
    /// the hub's store tab; energy on the map.</summary>
    static void BuildCurrencyDisplays(Dictionary<string, GameObject> panels)
    {
        TabManager tabs = panels["HeroCommandPanel"].GetComponentsInChildren<TabManager>(true)[0];
        // Two panels times two display types makes four displays, each named after its type.
        foreach (string panel in new[] { "MissionMapPanel", "HeroCommandPanel" })
            foreach ((Type type, string label) in new[] { (typeof(GemDisplay), "gemAmountLabel"), (typeof(ExperienceDisplay), "experienceAmountLabel") })
            {
                Component display = Node(type.Name, panels[panel].transform, type).GetComponent(type);
                // The amount label is a child named gemAmountLabel or experienceAmountLabel.
                Set(display, "m_amountLabel", Child<UILabel>(display, label));
                // The map's displays end here with just their label; only the hub's get a "get
                // more" target.
                if (panel == "MissionMapPanel") continue;
                // Looks up the nested GetMoreType enum by name and parses "Tab" from it.
                // Enum.Parse throws if the type or the member is missing.
                Set(display, "m_getMoreType", Enum.Parse(type.GetNestedType("GetMoreType"), "Tab"));
                Set(display, "m_getMoreTabManager", tabs);
                // 3 is StorePanel in BuildHeroCommand's tab order.
                Set(display, "m_getMoreTabIndex", 3);
            }
    }

    /// <summary>The store's items: shields from the app store, experience for shields, a Facebook like and
    /// a video; the store popup has shield and experience items of its own.</summary>
    static void BuildStore(GameObject store, GameObject popup)
    {
        UIGrid grid = Node("Grid", store.transform, typeof(UIGrid)).GetComponent<UIGrid>();
        // The main store's item arrays are not kept; only the popup needs them.
        StoreItems(grid);
        // The like item is given the grid it sits in.
        Set(Node("FacebookLike", grid.transform, typeof(FacebookLikeListItem)).GetComponent<FacebookLikeListItem>(), "m_grid", grid);
        Node("FreeEnergyVideo", grid.transform, typeof(VungleVideoListItem));
        // StoreItems is called again, so the popup gets its own item objects.
        UIGrid popupGrid = Node("itemGrid", popup.transform, typeof(UIGrid)).GetComponent<UIGrid>();
        (GameObject[] shields, GameObject[] experience) = StoreItems(popupGrid);
        Set(popup.GetComponent<StorePopupPanel>(), "m_itemGrid", popupGrid);
        Set(popup.GetComponent<StorePopupPanel>(), "m_shieldItems", shields);
        Set(popup.GetComponent<StorePopupPanel>(), "m_experienceItems", experience);
    }

    static (GameObject[], GameObject[]) StoreItems(UIGrid grid)
    {
        // One item per product ID; the ID is both the object's name and its m_productID.
        GameObject[] shields = GameState.ProductIDs.Select(id =>
        {
            GameObject item = Node(id, grid.transform, typeof(UIWidget), typeof(PremiumCurrencyListItem));
            Set(item.GetComponent<PremiumCurrencyListItem>(), "m_productID", id);
            return item;
        }).ToArray();
        // Two experience items. The amount is 50 times the cost: a cost of 10 gives 500, and a
        // cost of 50 gives 2500.
        GameObject[] experience = new[] { 10, 50 }.Select(cost =>
        {
            GameObject item = Node("Experience" + cost, grid.transform, typeof(ExperienceListItem));
            Set(item.GetComponent<ExperienceListItem>(), "m_cost", cost);
            Set(item.GetComponent<ExperienceListItem>(), "m_amount", cost * 50);
            return item;
        }).ToArray();
        // Returned so the popup can keep both arrays; the store ignores them.
        return (shields, experience);
    }

    /// <summary>One campaign a hero: a page a hotspot of the hero's location, in config order.</summary>
    static void BuildMissionMap(GameObject panel)
    {
        MissionMapPanel map = panel.GetComponent<MissionMapPanel>();
        List<HeroCampaignPair> pairs = new List<HeroCampaignPair>();
        foreach (CharacterManager.Characters hero in Heroes)
        {
            // Each hero gets a campaign object, and its pages sit under one UICenterOnChild.
            GameObject campaignObject = Node(hero + "Campaign", panel.transform, typeof(HeroCampaign));
            GameObject pagesObject = Node("Pages", campaignObject.transform, typeof(UICenterOnChild));
            List<GameObject> pages = new List<GameObject>();
            // Pages follow the order HotspotsOf gives, one hotspot per page.
            foreach (string hotspot in Missions.HotspotsOf(hero))
            {
                GameObject page = Node("Page" + pages.Count, pagesObject.transform, typeof(MissionMapPage));
                // Pages are spaced 1000 apart by index: the third page sits at x 2000.
                page.transform.localPosition = new Vector3(1000f * pages.Count, 0f, 0f);
                // The location point is named after the hotspot ID and stores that ID.
                Set(Node(hotspot, page.transform, typeof(HotspotLocationPoint)).GetComponent<HotspotLocationPoint>(), "m_hotspotId", hotspot);
                pages.Add(page);
            }
            HeroCampaign campaign = campaignObject.GetComponent<HeroCampaign>();
            Set(campaign, "m_pages", pages.ToArray());
            // One label ID per page from the hero name and page index, for example "SEER_PAGE_0"
            // for the Seer's first page.
            Set(campaign, "m_pageLabelStringIds", pages.Select((p, i) => hero.ToString().ToUpper() + "_PAGE_" + i).ToArray());
            HeroCampaignPair pair = new HeroCampaignPair();
            Set(pair, "m_hero", hero);
            Set(pair, "m_campaign", campaign);
            pairs.Add(pair);
        }
        // Pairs are in Heroes order.
        Set(map, "m_heroCampaignPairs", pairs.ToArray());

        // A hotspot's dispatch display (hero, time left, finish now) shows only while a hero is away.
        MissionMapHotspot hotspotPrefab = Prefab("Hotspot", new[] { typeof(MissionMapHotspot) }).GetComponent<MissionMapHotspot>();
        // Runs on the prefab's filled fields, so it has to follow the Prefab call.
        Nest(hotspotPrefab, "m_heroDispatchUi", "m_headerLabel", "m_timeLabel", "m_finishNowButton");
        Set(map, "m_hotspotPrefab", hotspotPrefab.gameObject);
    }

    /// <summary>Moves the placeholders of an object's fields into the object of another of its fields, which the code shows and hides.</summary>
    static void Nest(Component owner, string container, params string[] fields)
    {
        // The container field has to hold a GameObject, and every named field a Component, or
        // these casts throw.
        Transform into = ((GameObject)Get(owner, container)).transform;
        // SetParent with false keeps each placeholder's local position, rotation and scale under
        // its new parent.
        foreach (string field in fields) ((Component)Get(owner, field)).transform.SetParent(into, false);
    }
}
