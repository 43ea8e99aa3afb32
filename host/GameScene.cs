using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static GameAssets;

/// <summary>
/// Builds GameScene as the editor's scene holds it: the camera, the street, every manager, the
/// interface's screens and windows, and the prefabs the game clones.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Plays the part of a clip that shows a screen from the trigger on, for a while.
    /// </summary>
    public class Clip : MonoBehaviour
    {
        [SerializeField] private GameObject _screen;

        /// <summary>
        /// The screen shows at 0 s of the trigger's clip and hides at the given second; until the
        /// clip plays it stays hidden.
        /// </summary>
        public static void Add(Animator animator, string trigger, GameObject screen, float seconds)
        {
            Set(animator.gameObject.AddComponent<Clip>(), "_screen", screen);
            animator.AddEvent(trigger, 0, nameof(ShowScreen));
            animator.AddEvent(trigger, seconds, nameof(HideScreen));
            screen.SetActive(false);
        }

        private void ShowScreen() => _screen.SetActive(true);
        private void HideScreen() => _screen.SetActive(false);
    }

    /// <summary>
    /// Static, so it outlives a Build. Every Prefab call adds to it, and Build's last step fills
    /// the whole list.
    /// </summary>
    private static readonly List<GameObject> _prefabs = new();

    public static void Build()
    {
        // Cleared first so a second Build does not fill the previous build's prefabs again.
        _prefabs.Clear();
        Camera camera = Add<Camera>("Main Camera");
        // At z = -10 the camera stands in front of the street, whose points all lie at z = 0.
        camera.transform.position = new Vector3(0, 0.5f, -10);
        Set(camera.gameObject.AddComponent<CameraMover>(), "_camera", camera);

        MenuScene.MultiSceneManagers();
        MenuScene.SceneManagers();
        Parameters();
        // Each manager is a bare root object named after its type, with no references set here.
        foreach (Type manager in new[] { typeof(GameManager), typeof(ShopsManager), typeof(ServicesManager), typeof(SatisfactionManager),
            typeof(MoneyManager), typeof(DailyStatsManager), typeof(GameStatsManager), typeof(DailyEventsManager), typeof(ObjectivesManager),
            typeof(KeyboardInputsManager) })
            new GameObject(manager.Name).AddComponent(manager);
        Set(new GameObject("MusicManager").AddComponent<MusicManager>(), "_musicMixerGroup", MusicGroup);

        Street();
        Daytime();
        Effects();
        Hud();
        Management();
        BuildingScreens();
        Report();
        Popups();
        IntroOutro();
        // The same dialogue box that EndScene builds.
        EndScene.Dialogue(null);
        Transitions();

        // The buildings' prefabs are complete as they are: a building that is no shop keeps no shop.
        Placeholders.Fill(_prefabs.Concat(ClientTypes.Select(c => c.Prefab.gameObject)).Append(DataBuildings.TanukiWorker.gameObject).ToArray());
    }

    private static void Parameters()
    {
        // First throws if no root object is named UIParameters, so such an object must exist by
        // the time this runs.
        UIParameters ui = Engine.RootGameObjects.First(g => g.name == "UIParameters").GetComponent<UIParameters>();
        // Positive and negative use the same colours as the objective positive and negative ones
        // below.
        Set(ui, "_colorPositive", new Color(0.2f, 0.7f, 0.3f));
        Set(ui, "_colorNegative", new Color(0.9f, 0.2f, 0.2f));
        Set(ui, "_colorMoney", new Color(1f, 0.8f, 0.2f));
        Set(ui, "_colorObjectivePositive", new Color(0.2f, 0.7f, 0.3f));
        Set(ui, "_colorObjectiveNeutral", new Color(0.9f, 0.7f, 0.2f));
        Set(ui, "_colorObjectiveNegative", new Color(0.9f, 0.2f, 0.2f));
        // Skip(1) leaves out the lowest ECustomizationColor value, since GetValues lists values in
        // ascending order. Every other colour gets a plain and a clicked sprite, such as "Color" +
        // c + "Clicked".
        Set(ui, "_buttonColors", Enum.GetValues<ECustomizationColor>().Skip(1).Select(c => new CustomizationButtonColor
            { Color = c, SpriteMain = Sprite("Color" + c), SpriteClicked = Sprite("Color" + c + "Clicked") }).ToArray());
        // Levels 1 to 4, sprites ShopLevel1 to ShopLevel4.
        Set(ui, "_shopLevelSprites", Enumerable.Range(1, 4).Select(i => Sprite("ShopLevel" + i)).ToArray());
        Set(ui, "_checkNo", Sprite("CheckNo"));
        Set(ui, "_checkYes", Sprite("CheckYes"));
        // Likewise the lowest thought theme gets no icon.
        Set(ui, "_thoughtPreviewIcons", Enum.GetValues<EThoughtPreviewTheme>().Skip(1).Select(t => new ThoughtPreviewIcon
            { Theme = t, Icon = Sprite("Thought" + t) }).ToArray());

        // Five levels in ascending order at 0, 20, 40, 60 and 80, each with an icon and a big icon
        // named after its threshold, such as Satisfaction40 and SatisfactionBig40.
        Set(Add<GameParameters>("GameParameters"), "_satisfactionLevels", new[] { 0, 20, 40, 60, 80 }.Select(t => new SatisfactionLevel
            { Threshold = t, Icon = Sprite("Satisfaction" + t), BigIcon = Sprite("SatisfactionBig" + t) }).ToArray());
        GameData data = Add<GameData>("GameData");
        Set(data, "_articleDisplayNames", ArticleNames);
        Set(data, "_ingredientDisplayNames", IngredientNames);
    }

    /// <summary>
    /// The street runs from the origin down the diagonal (-1, -1/√3): the buildings on it, the
    /// sidewalks, the cats' path and the road for bikes in front, an exit at each end.
    /// </summary>
    private static void Street()
    {
        StreetManager street = Add<StreetManager>("Street");
        Set(street, "_firstBuildingPoint", Child(street.transform, "FirstBuildingPoint").transform);
        // Both sidewalks run from x = 6 to x = -120, 0.3 apart.
        Set(street, "_streetPaths", new[] { Path(street, "Sidewalk1", -1f, 6, -120), Path(street, "Sidewalk2", -1.3f, 6, -120) });
        // The two roads run in opposite directions: Road1 from x = 8 to -40, Road2 from -40 back
        // to 8.
        Set(street, "_bikePaths", new[] { Path(street, "Road1", -2f, 8, -40), Path(street, "Road2", -2.3f, -40, 8) });
        Set(street, "_catPath", Path(street, "CatPath", -0.6f, 6, -120));
        // Both exits sit at offset -1.15, midway between the sidewalks at -1 and -1.3, at x = 4
        // and x = -25.
        Set(street, "_streetExitPoint1", Point<ExitPoint>(street.transform, "StreetExit1", -1.15f, 4));
        Set(street, "_streetExitPoint2", Point<ExitPoint>(street.transform, "StreetExit2", -1.15f, -25));

        StreetConstructor constructor = Add<StreetConstructor>("Constructor", street.transform);
        // The constructor sits 0.4 below the buildings' line.
        constructor.transform.position = new Vector3(0, -0.4f, 0);
        Set(street, "_streetConstructor", constructor);
        // One group per pavement colour, each with start and end sprites and two middle parts, A
        // and B.
        Set(constructor, "_pavementGroups", Enum.GetValues<EStreetPavementColor>().Select(c => new StreetPavementGroup
        {
            Color = c, SpriteStart = Sprite("Pavement" + c + "Start"), SpriteEnd = Sprite("Pavement" + c + "End"),
            _possibleParts = new[] { Pavement("Pavement" + c + "A"), Pavement("Pavement" + c + "B") },
        }).ToArray());
        // Reading FirstPosition as the first slot and Frequency as the step, trees take slots 1,
        // 5, 9…, decorations 3, 7, 11… and lamps 2, 8, 14…, so no two kinds share a slot. Every
        // tree colour and decoration type gets its own entry on the same slots.
        List<StreetElementRegular> regular = Enum.GetValues<EStreetTreeColor>().Select(c => new StreetElementRegular
            { FirstPosition = 1, Frequency = 4, IsTree = true, TreeColor = c, Prefabs = new[] { SpritePrefab<Transform>("Tree" + c).gameObject } }).ToList();
        regular.AddRange(Enum.GetValues<EStreeDecorationType>().Select(d => new StreetElementRegular
            { FirstPosition = 3, Frequency = 4, IsDecoration = true, DecorationType = d, Prefabs = new[] { SpritePrefab<Transform>("Decoration" + d).gameObject } }));
        regular.Add(new StreetElementRegular { FirstPosition = 2, Frequency = 6, Prefabs = new[] { SpritePrefab<Transform>("Lamp").gameObject } });
        Set(constructor, "_regularElements", regular.ToArray());
        // One random element: flowers or a bench, first at slot 1 to 3, recurring every 3 to 6.
        Set(constructor, "_randomElements", new[] { new StreetElementRandom { MinFirstPosition = 1, MaxFirstPosition = 3, MinFrequency = 3, MaxFrequency = 6,
            Prefabs = new[] { SpritePrefab<Transform>("Flowers").gameObject, SpritePrefab<Transform>("Bench").gameObject } } });

        VillagersManager villagers = Add<VillagersManager>("Villagers");
        Set(villagers, "_dailyVillagersHolder", Child(villagers.transform, "Daily").transform);
        Set(villagers, "_pooledVillagersHolder", Child(villagers.transform, "Pooled").transform);
    }

    /// <summary>
    /// A path along the street's diagonal, offset vertically from the buildings' line, from one x
    /// to another.
    /// </summary>
    private static StreetPath Path(Component street, string name, float offset, float fromX, float toX)
    {
        return new StreetPath
        {
            Point1Transform = Point<Transform>(street.transform, name + "Start", offset, fromX),
            Point2Transform = Point<Transform>(street.transform, name + "End", offset, toX),
        };
    }

    private static T Point<T>(Transform parent, string name, float offset, float x) where T : Component
    {
        GameObject point = Child(parent, name);
        // 0.57735026 is 1/√3, the diagonal's slope, so a point at x lies offset above the
        // buildings' line there. For Sidewalk1 (offset -1), x = 6 gives y ≈ 2.46 and x = -120
        // gives y ≈ -70.28.
        point.transform.position = new Vector3(x, offset + x * 0.57735026f, 0);
        // T may be Transform, which every GameObject already has and which cannot be added twice;
        // the existing one is returned then.
        return point.GetComponent<T>() ?? point.AddComponent<T>();
    }

    private static void Daytime()
    {
        DaytimeManager daytime = Add<DaytimeManager>("Daytime");
        Gradient sky = new Gradient();
        // Light blue at 0 to orange at 1, fully opaque throughout.
        sky.SetKeys(new[] { new GradientColorKey(new Color(0.6f, 0.8f, 1f), 0), new GradientColorKey(new Color(1f, 0.6f, 0.4f), 1) },
            new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
        Set(daytime, "_skyGradient", sky);
        Set(daytime, "_hiddenObjectsHolder", Child(daytime.transform, "HiddenObjects").transform);
        Set(daytime, "_trashHolder", Child(daytime.transform, "Trash").transform);

        HiddenObject hidden = SpritePrefab<HiddenObject>("HiddenTanuki");
        Set(hidden, "_spriteRenderer", hidden.GetComponentInChildren<SpriteRenderer>());
        Set(daytime, "_hiddenObjectPrefab", hidden);

        Trash trash = SpritePrefab<Trash>("Trash");
        Set(trash, "_objectSprites", new[] { Sprite("Can"), Sprite("Paper"), Sprite("Bottle") });
        Set(trash, "_objectSpriteRenderer", trash.GetComponentInChildren<SpriteRenderer>());
        Set(trash, "_spriteOrderer", trash.gameObject.AddComponent<StreetStuffSpriteOrderer>());
        Set(trash, "_tanukiWorkerPrefab", DataBuildings.TanukiWorker);
        trash.gameObject.AddComponent<SelfDestroyer>();
        Animator trashAnimator = trash.gameObject.AddComponent<Animator>();
        // The Clean clip's event at 0.5 s calls DestroySelf, so the SelfDestroyer sits on the same
        // object as the animator.
        trashAnimator.AddEvent("Clean", 0.5f, nameof(SelfDestroyer.DestroySelf));
        Set(trash, "_animator", trashAnimator);
        Set(daytime, "_trashPrefab", trash);

        Set(daytime, "_bikePrefabs", new[] { Walker<Bike>("BikeA"), Walker<Bike>("BikeB") });
        Set(daytime, "_catPrefabs", new[] { Walker<Cat>("CatA"), Walker<Cat>("CatB") });
    }

    /// <summary>
    /// A bike or cat: its sprite under a direction holder, an animator and a sprite orderer.
    /// </summary>
    private static T Walker<T>(string name) where T : Component
    {
        T walker = Prefab<T>(name);
        GameObject direction = Child(walker.transform, "Direction");
        // The sprite has the prefab's own name, such as "BikeA".
        Child<SpriteRenderer>(direction, "Sprite").sprite = Sprite(name);
        Set(walker, "_directionHolder", direction.transform);
        Set(walker, "_animator", walker.gameObject.AddComponent<Animator>());
        Set(walker, "_spriteOrderer", walker.gameObject.AddComponent<StreetStuffSpriteOrderer>());
        return walker;
    }

    private static void Effects()
    {
        FXManager fx = Add<FXManager>("FX");
        Set(fx, "_canvasTransform", Child(fx.transform, "Canvas").transform);
        Set(fx, "_moneyFXPrefab", Fx("MoneyFX"));
        Set(fx, "_recycleFXPrefab", Fx("RecycleFX"));

        Bird bird = SpritePrefab<Bird>("Bird");
        Set(bird, "_animator", bird.gameObject.AddComponent<Animator>());
        Set(Add<BirdsManager>("Birds"), "_birdPrefabs", new[] { bird });
        Set(Add<CloudsManager>("Clouds"), "_cloudPrefabs", new[] { SpritePrefab<Cloud>("CloudA"), SpritePrefab<Cloud>("CloudB") });

        TooltipManager tooltip = Add<TooltipManager>("Tooltips");
        GameObject box = Child(tooltip.transform, "Tooltip");
        Set(tooltip, "_tooltipObject", box);
        Set(tooltip, "_tooltipTransform", box.AddComponent<RectTransform>());
        Set(tooltip, "_tooltipText", MenuScene.Text(box.transform, "Text", ""));
    }

    /// <summary>
    /// A one-shot effect whose clip removes it when it ends.
    /// </summary>
    private static GameObject Fx(string name)
    {
        Transform fx = SpritePrefab<Transform>(name);
        fx.gameObject.AddComponent<SelfDestroyer>();
        // The event at 1 s removes the effect; the SelfDestroyer added above is on the animator's
        // object for that.
        fx.gameObject.AddComponent<Animator>().AddEvent(null, 1f, nameof(SelfDestroyer.DestroySelf));
        return fx.gameObject;
    }

    private static void Hud()
    {
        HUDManager hud = Add<HUDManager>("HUD");
        Set(hud, "_animator", hud.gameObject.AddComponent<Animator>());
        Transform canvas = Child(hud.transform, "Canvas").transform;
        Set(hud, "_canvas", canvas.gameObject);
        Texts(hud, canvas, "_moneyText", "_peopleText", "_beautyText", "_gameStateText", "_timeText", "_dayText");
        Set(hud, "_satisfactionDisplay", Add<SatisfactionDisplay>("Satisfaction", canvas));
        Set(hud, "_gameStateDescriptions", new[]
        {
            new GameStateDescription { State = EGameState.Intro, Description = "Welcome to your street!" },
            new GameStateDescription { State = EGameState.BuildingSelection, Description = "Choose a building." },
            new GameStateDescription { State = EGameState.BuildingCustomization, Description = "Customize your building." },
            new GameStateDescription { State = EGameState.Management, Description = "Manage your street." },
            new GameStateDescription { State = EGameState.Daytime, Description = "The day goes on." },
            new GameStateDescription { State = EGameState.DailyReport, Description = "The day is over." },
        });

        ClientTypeDetailsHUDDisplay clientTypes = Add<ClientTypeDetailsHUDDisplay>("ClientTypes", canvas);
        Set(clientTypes, "_clientTypeDisplayPrefab", Prefab<ClientTypeInlineSmall>("ClientTypeInlineSmall"));
        Set(hud, "_clientTypeDetailsHUDDisplay", clientTypes);

        GameObject speedButtons = Child(canvas, "SpeedButtons");
        Set(hud, "_speedButtons", speedButtons);
        // The field name is built from the label, so "Paused" fills _toggleSpeedPaused; renaming a
        // speed means renaming the field.
        foreach (string speed in new[] { "Paused", "Normal", "Fast", "VeryFast" })
        {
            Toggle toggle = MenuScene.Add<Toggle>(speed, speedButtons.transform);
            // Paused shows "||", Normal ">", Fast ">>" and VeryFast ">>>".
            toggle.gameObject.AddComponent<TextMeshProUGUI>().text = speed == "Paused" ? "||" : speed == "Normal" ? ">" : speed == "Fast" ? ">>" : ">>>";
            Set(hud, "_toggleSpeed" + speed, toggle);
        }
        GameObject speedElement = Child(canvas, "Speed");
        Set(hud, "_speedElement", speedElement);
        Set(hud, "_speedText", MenuScene.Text(speedElement.transform, "Text", ""));

        // The field holds the button's holder object, not the button itself.
        Set(hud, "_reportButton", ButtonObject(canvas, "Report", hud, nameof(HUDManager.OnReportButtonClicked)));
        Set(hud, "_objectivesButton", ButtonObject(canvas, "Objectives", hud, nameof(HUDManager.OnMissionButtonClicked)));
        Set(hud, "_dailyNewsButton", ButtonObject(canvas, "News", hud, nameof(HUDManager.OnDailyNewsButtonClicked)));
        MenuScene.ButtonTo(canvas, "Menu", hud, nameof(HUDManager.OnSettingsButtonClicked));

        // The HUD's objectives panel slides open and closed.
        Set(hud, "_objectivesPanel", Objectives(canvas, true));
        DailyNewsPanel news = Add<DailyNewsPanel>("NewsPanel", canvas);
        // The news panel starts hidden.
        news.gameObject.SetActive(false);
        Set(hud, "_dailyNewsPanel", news);

        MiniMenuPanel menu = Add<MiniMenuPanel>("MiniMenu", canvas);
        Animator menuAnimator = menu.gameObject.AddComponent<Animator>();
        Set(menu, "_animator", menuAnimator);
        GameObject open = Child(menu.transform, "Open");
        MenuScene.Views.Add(menuAnimator, open, Child(menu.transform, "Close"));
        // The menu's Open part starts hidden.
        open.SetActive(false);
        MenuScene.ButtonTo(open.transform, "Settings", menu, nameof(MiniMenuPanel.OnGameSettingsButtonClicked));
        MenuScene.ButtonTo(open.transform, "Keyboard shortcuts", menu, nameof(MiniMenuPanel.OnKeyboardShortcutsButtonClicked));
        Set(menu, "_nextMissionButton", ButtonObject(open.transform, "Next mission", menu, nameof(MiniMenuPanel.OnNextMissionClicked)));
        MenuScene.ButtonTo(open.transform, "Back to menu", menu, nameof(MiniMenuPanel.OnBackToMenuClicked));
        MenuScene.ButtonTo(open.transform, "Quit", menu, nameof(MiniMenuPanel.OnQuitGameClicked));
        // The settings panel lives inside Open, uses the menu's animator and starts hidden.
        MenuPanelSettings settings = MenuScene.SettingsPanel(open.transform, menuAnimator, "GameSettings");
        MenuScene.ButtonTo(settings.transform, "Close", menu, nameof(MiniMenuPanel.OnGameSettingsCloseClicked));
        settings.gameObject.SetActive(false);
        Set(menu, "_gameSettingsPanel", settings);
        GameObject shortcuts = Child(open.transform, "KeyboardShortcuts");
        MenuScene.Text(shortcuts.transform, "Text", "Space or Escape: pause. 1, 2, 3: speed. P: hide the interface. Arrows: move and zoom.");
        MenuScene.ButtonTo(shortcuts.transform, "Close", menu, nameof(MiniMenuPanel.OnKeyboardShortcutsCloseClicked));
        // The shortcuts panel starts hidden too.
        shortcuts.SetActive(false);
        Set(menu, "_keyboardShortcutsPanel", shortcuts);
        Set(hud, "_miniMenuPanel", menu);
    }

    /// <summary>
    /// The objectives panel, the HUD's sliding in and out with its clips, or the report's.
    /// </summary>
    private static ObjectivesPanel Objectives(Transform parent, bool isSliding)
    {
        ObjectivesPanel panel = Add<ObjectivesPanel>("ObjectivesPanel", parent);
        Transform content = panel.transform;
        if (isSliding)
        {
            Animator animator = panel.gameObject.AddComponent<Animator>();
            Set(panel, "_animator", animator);
            GameObject open = Child(panel.transform, "Open");
            MenuScene.Views.Add(animator, open, Child(panel.transform, "Close"));
            open.SetActive(false);
            // From here the holders go under Open, so deactivating Open hides them too.
            content = open.transform;
        }
        Set(panel, "_missionHolder", Child(content, "Mission").transform);
        Set(panel, "_optionalHolder", Child(content, "Optional").transform);
        // Each call makes a new prefab, so the HUD's panel and the report's panel each hold their
        // own ObjectiveDisplay.
        ObjectiveDisplay display = Prefab<ObjectiveDisplay>("ObjectiveDisplay");
        GameObject bar = Child(display.transform, "ProgressBar");
        Set(display, "_progressBar", bar);
        Set(display, "_textProgression", MenuScene.Text(bar.transform, "Progression", ""));
        Set(panel, "_objectiveDisplayPrefab", display);
        return panel;
    }

    private static void Management()
    {
        ManagementManager management = Add<ManagementManager>("Management");
        Set(management, "_animator", management.gameObject.AddComponent<Animator>());
        Transform screen = Child(management.transform, "Screen").transform;
        Set(management, "_UIScreen", screen.gameObject);
        Set(management, "_newBuildingButton", MenuScene.ButtonTo(screen, "New building", management, nameof(ManagementManager.OnNewBuildingButtonClicked)));
        Set(management, "_startDayButton", MenuScene.ButtonTo(screen, "Start day", management, nameof(ManagementManager.OnStartDayButtonClicked)));

        UpgradeWindow upgrade = Window<UpgradeWindow>(screen, "UpgradeWindow", management);
        Set(upgrade, "_twoOptionsIntro", Child(upgrade.transform, "TwoOptionsIntro"));
        Set(upgrade, "_oneOptionIntro", Child(upgrade.transform, "OneOptionIntro"));
        // Each offer's texts sit on its button, the badge's text inside the badge, so hiding one hides them.
        for (int i = 1; i <= 2; i++)
        {
            // For i = 1 this wires "Upgrade 1" to OnButton1Clicked and fills _button1,
            // _upgrade1TextPrice and so on; the method and fields must carry exactly these names.
            Button button = MenuScene.ButtonTo(upgrade.transform, "Upgrade " + i, upgrade, "OnButton" + i + "Clicked");
            Set(upgrade, "_button" + i, button);
            Texts(upgrade, button.transform, $"_upgrade{i}TextPrice", $"_upgrade{i}TextDetails", $"_upgrade{i}TextEffects");
            Part(upgrade, button.transform, $"_upgrade{i}DiscountObject", $"_upgrade{i}DiscountText");
            // Only the second offer's button is listed in _button2GameObjects.
            if (i == 2) Set(upgrade, "_button2GameObjects", new[] { button.gameObject });
        }
        Set(management, "_upgradeWindow", upgrade);

        ShopRecipeManagementWindow recipe = Window<ShopRecipeManagementWindow>(screen, "ShopRecipeWindow", management);
        ShopWindowParts(recipe);
        // Four ingredient selectors, each with its own PerfectIndicator prefab.
        Set(recipe, "_ingredientSelectors", Enumerable.Range(0, 4).Select(i =>
        {
            IngredientSelector selector = Add<IngredientSelector>("Ingredient" + i, recipe.transform);
            Set(selector, "_perfectIndicatorPrefab", PerfectIndicator());
            return selector;
        }).ToArray());
        Set(management, "_shopRecipeManagementWindow", recipe);

        ShopSelectionManagementWindow selection = Window<ShopSelectionManagementWindow>(screen, "ShopSelectionWindow", management);
        ShopWindowParts(selection);
        // Six article selectors and three article slots.
        Set(selection, "_articleSelectors", Enumerable.Range(0, 6).Select(i => Add<ArticleSelector>("Article" + i, selection.transform)).ToArray());
        Set(selection, "_articleSlots", Enumerable.Range(0, 3).Select(i =>
        {
            // Each slot has a Filled part with its texts and buttons and an Empty part.
            ArticleSlot slot = Add<ArticleSlot>("Slot" + i, selection.transform);
            GameObject filled = Child(slot.transform, "Filled");
            Set(slot, "_filled", filled);
            Texts(slot, filled.transform, "_nameText", "_costText", "_priceText", "_profitText");
            Set(slot, "_minusButton", MenuScene.Add<Button>("-", filled.transform));
            Set(slot, "_plusButton", MenuScene.Add<Button>("+", filled.transform));
            Set(slot, "_perfectIndicatorsHolder", Child(filled.transform, "Perfect").transform);
            // With the four above, this makes seven PerfectIndicator prefabs of the same name.
            Set(slot, "_perfectIndicatorPrefab", PerfectIndicator());
            Set(slot, "_empty", Child(slot.transform, "Empty"));
            return slot;
        }).ToArray());
        Set(management, "_shopSelectionManagementWindow", selection);

        ServiceManagementWindow services = Window<ServiceManagementWindow>(screen, "ServiceWindow", management);
        // One toggle per EServiceName value, named after the service, each with its own animator.
        Set(services, "_toggles", Enum.GetValues<EServiceName>().Select(s =>
        {
            ServiceToggle toggle = Add<ServiceToggle>(s.ToString(), services.transform);
            Set(toggle, "_service", s);
            Set(toggle, "_window", services);
            Set(toggle, "_animator", toggle.gameObject.AddComponent<Animator>());
            Set(toggle, "_toggle", MenuScene.ToggleTo(toggle.transform, s.ToString(), toggle, nameof(ServiceToggle.OnToggleClicked)));
            return toggle;
        }).ToArray());
        // The NotBought part holds the cost and the Hire button; the Bought part shows "Hired".
        GameObject notBought = Child(services.transform, "NotBought");
        Set(services, "_notBought", notBought);
        Set(services, "_costText", MenuScene.Text(notBought.transform, "Cost", ""));
        Set(services, "_buyButton", MenuScene.ButtonTo(notBought.transform, "Hire", services, nameof(ServiceManagementWindow.OnHireButtonClicked)));
        GameObject bought = Child(services.transform, "Bought");
        MenuScene.Text(bought.transform, "Text", "Hired");
        Set(services, "_bought", bought);
        Set(management, "_serviceManagementWindow", services);

        Set(management, "_demolitionWindow", Window<DemolitionWindow>(screen, "DemolitionWindow", management));
    }

    private static T Window<T>(Transform screen, string name, ManagementManager management) where T : Component
    {
        T window = Add<T>(name, screen);
        // Every window's Close button ends managing the building.
        MenuScene.ButtonTo(window.transform, "Close", management, nameof(ManagementManager.OnStopManagingBuildingClicked));
        return window;
    }

    /// <summary>
    /// The parts both shop windows share: the shop's name, its satisfaction report and its hint and
    /// thoughts.
    /// </summary>
    private static void ShopWindowParts(Component window)
    {
        Set(window, "_shopNameDisplay", ShopName(window.transform));
        ShopManagementSatisfactionReport report = Add<ShopManagementSatisfactionReport>("Satisfaction", window.transform);
        Set(report, "_clientTypeShopReportPrefab", Prefab<ClientTypeShopReport>("ClientTypeShopReport"));
        Set(window, "_satisfactionReport", report);
        HintAndThoughtsDisplay hints = Add<HintAndThoughtsDisplay>("HintAndThoughts", window.transform);
        GameObject hint = Child(hints.transform, "Hint");
        Set(hints, "_hintContent", hint);
        Set(hints, "_hintIngredientText", MenuScene.Text(hint.transform, "Ingredient", ""));
        GameObject thought = Child(hints.transform, "Thought");
        Set(hints, "_thoughtContent", thought);
        Texts(hints, thought.transform, "_nameText", "_thoughtText");
        Set(window, "_hintAndThoughtDisplay", hints);
    }

    /// <summary>
    /// A shop's name in its input field, as the shop windows and the report show it.
    /// </summary>
    private static ShopNameDisplay ShopName(Transform parent)
    {
        ShopNameDisplay name = Add<ShopNameDisplay>("ShopName", parent);
        TMP_InputField field = Add<TMP_InputField>("InputField", name.transform);
        // The input field's text component is its Text child, so what the player types shows
        // there.
        field.textComponent = MenuScene.Text(field.transform, "Text", "");
        Set(name, "_inputField", field);
        return name;
    }

    /// <summary>
    /// Every call creates another prefab; nothing is shared.
    /// </summary>
    private static PerfectIndicator PerfectIndicator() => Prefab<PerfectIndicator>("PerfectIndicator");

    private static void BuildingScreens()
    {
        BuildingSelectionManager selection = Add<BuildingSelectionManager>("BuildingSelection");
        Transform screen = Child(selection.transform, "Screen").transform;
        Set(selection, "_UIScreen", screen.gameObject);
        Set(selection, "_cardsHolder", Child(screen, "Cards").transform);
        Set(selection, "_okButton", MenuScene.ButtonTo(screen, "OK", selection, nameof(BuildingSelectionManager.OnChooseCardClicked)));
        MenuScene.ButtonTo(screen, "<", selection, nameof(BuildingSelectionManager.OnSelectCardLeftClicked));
        MenuScene.ButtonTo(screen, ">", selection, nameof(BuildingSelectionManager.OnSelectCardRightClicked));

        BuildingCard card = Prefab<BuildingCard>("BuildingCard");
        Set(card, "_animator", card.gameObject.AddComponent<Animator>());
        Texts(card, card.transform, "_nameText", "_descriptionText", "_costText");
        Part(card, card.transform, "_peopleObject", "_peopleText");
        Transform clientType = Part(card, card.transform, "_clientTypeObject", "_mostlyText");
        Set(card, "_clientTypeIcon", MenuScene.Add<Image>("Icon", clientType));
        Set(card, "_clientTypeTooltip", MenuScene.Add<TooltipOnHover>("Tooltip", clientType));
        Part(card, card.transform, "_beautyObject", "_beautyText");
        Set(card, "_shopLevelIcon", MenuScene.Add<Image>("ShopLevel", Part(card, card.transform, "_shopPart")));
        Transform requirements = Part(card, card.transform, "_requirementsPart");
        Part(card, requirements, "_requirementPeoplePart", "_requirementPeopleText");
        Part(card, requirements, "_requirementSatisfactionPart", "_requirementSatisfactionText");
        // The bar part has no texts.
        Part(card, requirements, "_requirementBarPart");
        Part(card, card.transform, "_discountObject", "_discountText");
        Set(selection, "_cardPrefab", card);

        BuildingCustomizationManager customization = Add<BuildingCustomizationManager>("BuildingCustomization");
        // The screen variable now holds the customization screen.
        screen = Child(customization.transform, "Screen").transform;
        Set(customization, "_UIScreen", screen.gameObject);
        Set(customization, "_selectorsHolder", Child(screen, "Selectors").transform);
        MenuScene.ButtonTo(screen, "Done", customization, nameof(BuildingCustomizationManager.OnEndButtonClicked));
        CustomizationOptionsSelector selector = Prefab<CustomizationOptionsSelector>("CustomizationOptionsSelector");
        CustomizationOptionButton button = Prefab<CustomizationOptionButton>("CustomizationOptionButton");
        Set(button, "_toggle", button.gameObject.AddComponent<Toggle>());
        Set(button, "_textIndex", button.gameObject.AddComponent<TextMeshProUGUI>());
        Set(selector, "_buttonPrefab", button);
        Set(customization, "_selectorPrefab", selector);
    }

    /// <summary>
    /// A part of a card that the card shows or hides, with its texts inside.
    /// </summary>
    private static Transform Part(Component owner, Transform parent, string field, params string[] texts)
    {
        // TrimStart drops every leading underscore: "_peopleObject" becomes the child
        // "peopleObject".
        GameObject part = Child(parent, field.TrimStart('_'));
        Set(owner, field, part);
        Texts(owner, part.transform, texts);
        return part.transform;
    }

    private static void Report()
    {
        ReportManager report = Add<ReportManager>("Report");
        Transform screen = Child(report.transform, "Screen").transform;
        Set(report, "_UIScreen", screen.gameObject);
        MenuScene.ButtonTo(screen, "Next day", report, nameof(ReportManager.OnEndButtonClicked));
        ToggleGroup tabs = screen.gameObject.AddComponent<ToggleGroup>();
        foreach (string tab in new[] { "Overall", "Shops", "Satisfaction" })
        {
            // The tab's name gives both the handler and the field: "Shops" calls
            // OnShopsButtonClicked and fills _toggleShops.
            Toggle toggle = MenuScene.ToggleTo(screen, tab, report, "On" + tab + "ButtonClicked");
            // In one ToggleGroup, turning a tab on turns the others off.
            toggle.group = tabs;
            // Overall starts on without calling its handler, since SetIsOnWithoutNotify skips
            // onValueChanged.
            toggle.SetIsOnWithoutNotify(tab == "Overall");
            Set(report, "_toggle" + tab, toggle);
        }

        OverallReportPanel overall = Add<OverallReportPanel>("Overall", screen);
        // The report's objectives panel does not slide: no animator, holders directly under it.
        Set(overall, "_objectivesPanel", Objectives(overall.transform, false));
        MainInfoReport main = Add<MainInfoReport>("MainInfo", overall.transform);
        Set(main, "_clientTypesCountPrefab", Prefab<ClientTypeCountDisplay>("ClientTypeCountDisplay"));
        Set(overall, "_mainInfoReport", main);
        Set(report, "_panelOverall", overall.gameObject);
        Set(report, "_overallReportPanel", overall);

        ShopsReportPanel shops = Add<ShopsReportPanel>("Shops", screen);
        foreach (string field in new[] { "_shopReport1", "_shopReport2" })
        {
            ShopReport shop = Add<ShopReport>(field.TrimStart('_'), shops.transform);
            // Each shop report gets its own ClientTypeShopReport prefab, as do both shop windows.
            Set(shop, "_clientTypeShopReportPrefab", Prefab<ClientTypeShopReport>("ClientTypeShopReport"));
            Set(shop, "_shopNameDisplay", ShopName(shop.transform));
            Set(shops, field, shop);
        }
        Set(report, "_panelShops", shops.gameObject);
        Set(report, "_shopsReportPanel", shops);

        SatisfactionReportPanel satisfaction = Add<SatisfactionReportPanel>("Satisfaction", screen);
        Set(report, "_panelSatisfaction", satisfaction.gameObject);
        Set(report, "_satisfactionReportPanel", satisfaction);
    }

    private static void Popups()
    {
        PopupManager popups = Add<PopupManager>("Popups");
        GameObject popup = Child(popups.transform, "Popup");
        Set(popups, "_popup", popup);
        Set(popups, "_animator", popup.AddComponent<Animator>());
        Set(popups, "_background", Child(popup.transform, "Background"));
        MenuScene.ButtonTo(popup.transform, "OK", popups, nameof(PopupManager.OnConfirmButtonClicked));

        ShopHintDisplay hint = Add<ShopHintDisplay>("ShopHint", popup.transform);
        MenuScene.Text(hint.transform, "Title", "A tanuki tells you a secret!");
        Set(popups, "_shopHintContent", hint.gameObject);
        Set(popups, "_shopHintDisplay", hint);

        GameObject news = Child(popup.transform, "DailyNews");
        Set(popups, "_dailyNewsContent", news);
        Texts(popups, news.transform, "_dailyNewsDayText", "_dailyNewsTitleText", "_dailyNewsDescriptionText", "_dailyNewsbuttonText");

        GameObject unlock = Child(popup.transform, "Unlock");
        Set(popups, "_unlockContent", unlock);
        Set(popups, "_unlockImage", MenuScene.Add<Image>("Image", unlock.transform));
        Texts(popups, unlock.transform, "_unlockTitleText", "_unlockDescriptionText");
    }

    private static void IntroOutro()
    {
        IntroOutroManager intro = Add<IntroOutroManager>("IntroOutro");
        Transform panel = Panel(intro, "_introPanel");
        Set(intro, "_introImage", MenuScene.Add<Image>("Image", panel));
        Texts(intro, panel, "_introNumberText", "_introNameText", "_introLoreText", "_introMissionText", "_introOptionalText");
        MenuScene.ButtonTo(panel, "Start", intro, nameof(IntroOutroManager.OnStartButtonClicked));

        panel = Panel(intro, "_outroWinPanel");
        MenuScene.Text(panel, "Title", "Mission complete!");
        Set(intro, "_outroWinImage", MenuScene.Add<Image>("Image", panel));
        Texts(intro, panel, "_outroNumberText", "_outroNameText", "_outroDaysText", "_outroMissionText", "_outroOptionalText");
        Set(intro, "_outroMissionCheck", MenuScene.Add<Image>("MissionCheck", panel));
        Set(intro, "_outroOptionalCheck", MenuScene.Add<Image>("OptionalCheck", panel));
        Set(intro, "_outroContinueText", MenuScene.ButtonTo(panel, "Next Mission", intro, nameof(IntroOutroManager.OnNextMissionButtonClicked)).GetComponent<TMP_Text>());
        MenuScene.ButtonTo(panel, "Keep playing", intro, nameof(IntroOutroManager.OnContinueButtonClicked));
        MenuScene.ButtonTo(panel, "Menu", intro, nameof(IntroOutroManager.OnMenuButtonClicked));

        panel = Panel(intro, "_outroLosePanel");
        MenuScene.Text(panel, "Title", "Mission failed");
        Texts(intro, panel, "_outroLoseMissionText", "_outroLoseOptionalText");
        MenuScene.ButtonTo(panel, "Restart", intro, nameof(IntroOutroManager.OnRestartButtonClicked));
        MenuScene.ButtonTo(panel, "Menu", intro, nameof(IntroOutroManager.OnMenuButtonClicked));

        // The sandbox intro's Start calls the same handler as the mission intro's.
        panel = Panel(intro, "_introSandboxPanel");
        MenuScene.Text(panel, "Title", "Sandbox: build the street you like.");
        MenuScene.ButtonTo(panel, "Start", intro, nameof(IntroOutroManager.OnStartButtonClicked));
    }

    private static Transform Panel(Component owner, string field)
    {
        // Drops the leading underscore and the five-letter "Panel" ending: "_introPanel" (11
        // characters) gives Substring(1, 5) = "intro", and "_outroWinPanel" gives "outroWin". A
        // field shorter than six characters makes Substring throw.
        GameObject panel = Child(owner.transform, field.Substring(1, field.Length - 6));
        Set(owner, field, panel);
        return panel.transform;
    }

    /// <summary>
    /// The new-day and win screens, each shown by its clip, whose event starts the new day or the
    /// outro.
    /// </summary>
    private static void Transitions()
    {
        DayTransitionManager day = Add<DayTransitionManager>("DayTransition");
        Animator animator = day.gameObject.AddComponent<Animator>();
        Set(day, "_animator", animator);
        GameObject screen = Child(day.transform, "Screen");
        MenuScene.Text(screen.transform, "Title", "Day");
        Texts(day, screen.transform, "_textDay", "_textHint");
        // The day screen shows from 0 s to 2 s of the Start clip, and the new day begins at 1 s,
        // while the screen is up.
        Clip.Add(animator, "Start", screen, 2f);
        animator.AddEvent("Start", 1f, nameof(DayTransitionManager.AnimatorTriggerNewDay));

        WinAnimationManager win = Add<WinAnimationManager>("WinAnimation");
        animator = win.gameObject.AddComponent<Animator>();
        Set(win, "_animator", animator);
        screen = Child(win.transform, "Screen");
        MenuScene.Text(screen.transform, "Text", "Well done!");
        // The win screen hides at 2 s, the same moment the event ending the animation fires.
        Clip.Add(animator, "Win", screen, 2f);
        animator.AddEvent("Win", 2f, nameof(WinAnimationManager.OnAnimatorAnimationEnd));
    }

    private static T Add<T>(string name, Transform parent = null) where T : Component => MenuScene.Add<T>(name, parent);

    private static GameObject Child(Transform parent, string name) => MenuScene.Child(parent, name);

    private static void Texts(Component owner, Transform parent, params string[] fields)
    {
        foreach (string field in fields)
            Set(owner, field, MenuScene.Text(parent, field.TrimStart('_'), ""));
    }

    /// <summary>
    /// An object holding a button that calls target.method.
    /// </summary>
    private static GameObject ButtonObject(Transform parent, string label, Component target, string method)
    {
        // Spaces are dropped from the holder's name: "Next mission" gives "NextmissionButton".
        GameObject holder = Child(parent, label.Replace(" ", "") + "Button");
        MenuScene.ButtonTo(holder.transform, label, target, method);
        return holder;
    }

    /// <summary>
    /// A prefab asset carrying a T; its unset references get placeholders with the scene's.
    /// </summary>
    private static T Prefab<T>(string name) where T : Component
    {
        GameObject prefab = GameObject.CreatePrefab(name);
        _prefabs.Add(prefab);
        // As in Point: T is often Transform, already present on every GameObject.
        return prefab.GetComponent<T>() ?? prefab.AddComponent<T>();
    }

    private static SpriteRenderer Pavement(string name)
    {
        // Here the renderer is on the prefab's root, unlike SpritePrefab's Sprite child.
        SpriteRenderer piece = Prefab<SpriteRenderer>(name);
        piece.sprite = Sprite(name);
        return piece;
    }

    private static T SpritePrefab<T>(string name) where T : Component
    {
        T prefab = Prefab<T>(name);
        // The sprite goes on a "Sprite" child and is named like the prefab, while T stays on the
        // root.
        GameAssets.Child<SpriteRenderer>(prefab.gameObject, "Sprite").sprite = Sprite(name);
        return prefab;
    }
}
