/*
 * Builds the menu scene's object tree in code: the cross-scene and per-scene managers, then a menu
 * object with one animator and five panels. Each helper creates a named child GameObject, adds a
 * component and hands its references to GameAssets.Set under a field name, so the string names
 * here must match the fields of the receiving classes. Buttons and toggles come from
 * Placeholders.Tie, named after the handler they call, and Build calls Placeholders.Fill only
 * after every object exists. MultiSceneManagers, SceneManagers, SettingsPanel and the small Add,
 * Child, Text, ButtonTo and ToggleTo helpers are public so other scenes' builders can reuse them.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds MenuScene as the editor's scene holds it, and the small building helpers the other
/// scenes share.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// Plays the part of a view animation: each trigger's clip brings the child view named after it
    /// on screen and takes the other views off.
    /// </summary>
    public class Views : MonoBehaviour
    {
        /// <summary>
        /// The view objects this component switches between, matched by their GameObject names.
        /// </summary>
        [SerializeField] private GameObject[] _views;

        /// <summary>
        /// Adds the component to the animator's own object, because Unity delivers animation events
        /// to components on that object. For each view it requests an event that calls Show plus
        /// the view's name, so a view named Main needs ShowMain below.
        /// </summary>
        public static Views Add(Animator animator, params GameObject[] views)
        {
            Views component = animator.gameObject.AddComponent<Views>();
            GameAssets.Set(component, "_views", views);
            foreach (GameObject view in views)
                animator.AddEvent(view.name, 0, "Show" + view.name);
            return component;
        }

        /// <summary>
        /// Activates only the view whose name equals name and deactivates every other one. If no
        /// view has that name, all of them end up inactive.
        /// </summary>
        private void Show(string name)
        {
            foreach (GameObject view in _views) view.SetActive(view.name == name);
        }

        /// <summary>
        /// One parameterless wrapper per view name, so an animation event can call it by name.
        /// Main, Missions, Settings, Credits and Sandbox serve the menu, and Quit and Arrive serve
        /// the transition screens.
        /// </summary>
        private void ShowMain() => Show("Main");
        private void ShowMissions() => Show("Missions");
        private void ShowSettings() => Show("Settings");
        private void ShowCredits() => Show("Credits");
        private void ShowSandbox() => Show("Sandbox");
        private void ShowQuit() => Show("Quit");
        private void ShowArrive() => Show("Arrive");
        private void ShowOpen() => Show("Open");
        private void ShowClose() => Show("Close");
    }

    /// <summary>
    /// Tip lines given to SceneTransitionManager as its _hints.
    /// </summary>
    private static readonly string[] _hints =
    {
        "Click a villager to read what they think of your street.",
        "Space pauses the day, and 1, 2 and 3 set its speed.",
        "Clean the trash on the sidewalks to keep villagers happy.",
    };

    /// <summary>
    /// Creates the managers before the menu, and leaves Main as the only active panel so the menu
    /// opens on it.
    /// </summary>
    public static void Build()
    {
        Add<Camera>("Main Camera");
        MultiSceneManagers();
        SceneManagers();
        // The music manager gets a looping AudioSource on the same object.
        Add<MenuMusicManager>("MenuMusicManager").gameObject.AddComponent<AudioSource>().loop = true;

        MainMenuManager menu = Add<MainMenuManager>("Menu");
        Animator animator = menu.gameObject.AddComponent<Animator>();
        MenuPanel main = MainPanel(menu.transform, animator);
        MenuPanel missions = MissionsPanel(menu.transform, animator);
        MenuPanel sandbox = SandboxPanel(menu.transform, animator);
        MenuPanelSettings settings = SettingsPanel(menu.transform, animator, "Settings");
        // SettingsPanel does not call Panel itself, because the game scene also uses it. This menu
        // therefore adds the Back button and the Settings trigger here.
        Panel(settings, "Settings", animator, ButtonTo(settings.transform, "Back", settings, nameof(MenuPanel.OnButtonBackToMainClicked)));
        MenuPanel credits = CreditsPanel(menu.transform, animator);
        GameAssets.Set(menu, "_panelMain", main);
        GameAssets.Set(menu, "_panelMission", missions);
        GameAssets.Set(menu, "_panelSettings", settings);
        GameAssets.Set(menu, "_panelCredit", credits);
        GameAssets.Set(menu, "_panelSandbox", sandbox);
        // Passes all five panels as views, so a trigger's Show call turns its panel on and the
        // other four off.
        Views.Add(animator, main.gameObject, missions.gameObject, sandbox.gameObject, settings.gameObject, credits.gameObject);
        foreach (MenuPanel panel in new[] { missions, sandbox, settings, credits })
            panel.gameObject.SetActive(false);

        // Comes last so that every tied button, toggle and dropdown already exists.
        Placeholders.Fill();
    }

    /// <summary>
    /// The singletons kept across scenes: the first scene's copies stay, later copies remove
    /// themselves.
    /// </summary>
    public static void MultiSceneManagers()
    {
        // MissionParameters receives the mission data list from GameAssets.Missions.
        GameAssets.Set(Add<MissionParameters>("MissionParameters"), "_missionsData", GameAssets.Missions);
        Add<SaveManager>("SaveManager");
        Add<ProgressManager>("ProgressManager");

        SceneTransitionManager transition = Add<SceneTransitionManager>("SceneTransitionManager");
        Animator transitionAnimator = transition.gameObject.AddComponent<Animator>();
        // Naming the screen Quit makes ShowQuit activate it. The hint text is created under it, so
        // hints only show with that screen.
        GameObject screen = Child(transition.transform, "Quit");
        GameAssets.Set(transition, "_transitionAnimator", transitionAnimator);
        GameAssets.Set(transition, "_hintText", Text(screen.transform, "Hint", ""));
        GameAssets.Set(transition, "_hints", _hints);
        // The transition animator gets two views: ShowQuit shows the hint screen and hides Arrive,
        // and ShowArrive does the reverse.
        Views.Add(transitionAnimator, screen, Child(transition.transform, "Arrive"));
        // Only the Quit screen starts hidden, so the Arrive child stays active when the scene
        // opens.
        screen.SetActive(false);

        CursorManager cursor = Add<CursorManager>("CursorManager");
        GameObject cursorObject = Child(cursor.transform, "Cursor");
        GameAssets.Set(cursor, "_cursorObject", cursorObject);
        // The cursor's Animator sits on the Cursor child, not on the manager object.
        GameAssets.Set(cursor, "_animator", cursorObject.AddComponent<Animator>());
    }

    /// <summary>
    /// The per-scene parameter singletons: time speeds, sounds and the interface's checkmarks.
    /// </summary>
    public static void SceneManagers()
    {
        // Four speeds, from Paused at 0 through Normal 1 and Fast 2 to VeryFast 3.
        GameAssets.Set(Add<TimeManager>("TimeManager"), "_daytimeSpeeds", new[]
        {
            new daytimeSpeed { Name = EdaytimeSpeedName.Paused, Speed = 0 },
            new daytimeSpeed { Name = EdaytimeSpeedName.Normal, Speed = 1 },
            new daytimeSpeed { Name = EdaytimeSpeedName.Fast, Speed = 2 },
            new daytimeSpeed { Name = EdaytimeSpeedName.VeryFast, Speed = 3 },
        });
        SoundsParameters sounds = GameAssets.Set(Add<SoundsParameters>("SoundsParameters"), "_soundsData", GameAssets.Sounds);
        GameAssets.Set(sounds, "_soundsMixerGroup", GameAssets.SoundGroup);
        UIParameters ui = Add<UIParameters>("UIParameters");
        // Each field gets a blank Sprite named after the field without its underscore. For
        // example, _checkMissionNo gets a sprite named checkMissionNo.
        foreach (string check in new[] { "_checkMissionNo", "_checkMissionYes", "_checkMissionOptionalNo", "_checkMissionOptionalYes" })
            GameAssets.Set(ui, check, new Sprite { name = check.Substring(1) });
    }

    private static MenuPanel MainPanel(Transform parent, Animator animator)
    {
        MenuPanelMain panel = Add<MenuPanelMain>("Main", parent);
        Button play = ButtonTo(panel.transform, "Play", panel, nameof(MenuPanelMain.OnContinueButtonClicked));
        Button @continue = ButtonTo(panel.transform, "Continue", panel, nameof(MenuPanelMain.OnContinueButtonClicked));
        GameAssets.Set(panel, "_playButton", play.gameObject);
        GameAssets.Set(panel, "_continueButton", @continue.gameObject);
        // The main panel is given an empty trigger string. Its buttons are Play, Continue and the
        // five that lead to other panels or quit.
        return Panel(panel, "", animator, play, @continue,
            ButtonTo(panel.transform, "Missions", panel, nameof(MenuPanelMain.OnMissionsPanelButtonClicked)),
            ButtonTo(panel.transform, "Sandbox", panel, nameof(MenuPanelMain.OnSandboxPanelButtonClicked)),
            ButtonTo(panel.transform, "Settings", panel, nameof(MenuPanelMain.OnSettingsPanelButtonClicked)),
            ButtonTo(panel.transform, "Credits", panel, nameof(MenuPanelMain.OnCreditsPanelButtonClicked)),
            ButtonTo(panel.transform, "Quit", panel, nameof(MenuPanelMain.OnQuitButtonClicked)));
    }

    /// <summary>
    /// Five mission cards; each card's start button calls the panel's handler for its mission.
    /// </summary>
    private static MenuPanel MissionsPanel(Transform parent, Animator animator)
    {
        MenuPanelMissions panel = Add<MenuPanelMissions>("Missions", parent);
        Text(panel.transform, "Title", "Missions");
        List<Button> buttons = new List<Button>();
        List<MissionLaunchWindow> windows = new List<MissionLaunchWindow>();
        // Builds the five cards Mission1 to Mission5.
        for (int i = 1; i <= 5; i++)
        {
            MissionLaunchWindow window = Add<MissionLaunchWindow>("Mission" + i, panel.transform);
            // Enum arithmetic picks the mission. For i = 3 the value is Mission1 + 2, two places
            // past Mission1.
            GameAssets.Set(window, "_mission", EMissionName.Mission1 + i - 1);
            GameObject unlocked = Child(window.transform, "Unlocked");
            GameObject locked = Child(window.transform, "Locked");
            GameAssets.Set(window, "_unlocked", unlocked);
            GameAssets.Set(window, "_locked", locked);
            // The empty suffix fills the unlocked card's fields and the Locked suffix fills the
            // locked copy, as Card explains.
            Card(window, unlocked.transform, "");
            Card(window, locked.transform, "Locked");
            Text(locked.transform, "State", "Locked");
            GameAssets.Set(window, "_checkmarkMain", Add<Image>("CheckMain", unlocked.transform));
            GameAssets.Set(window, "_checkmarkOptional", Add<Image>("CheckOptional", unlocked.transform));

            // For i = 3 the handler is OnMission3ButtonClicked. It is shared by Start and Restart,
            // while Continue calls the card's own OnMissionContinueButtonClicked.
            string handler = "OnMission" + i + "ButtonClicked";
            GameObject noSave = Child(unlocked.transform, "NoSave");
            GameObject ongoing = Child(unlocked.transform, "Ongoing");
            GameAssets.Set(window, "_noSaveButtons", noSave);
            GameAssets.Set(window, "_ongoingButtons", ongoing);
            buttons.Add(ButtonTo(noSave.transform, "Start", panel, handler));
            buttons.Add(ButtonTo(ongoing.transform, "Continue", window, nameof(MissionLaunchWindow.OnMissionContinueButtonClicked)));
            buttons.Add(ButtonTo(ongoing.transform, "Restart", panel, handler));
            windows.Add(window);
        }
        // Five missions at three buttons each, plus Back, give the panel 16 buttons.
        GameAssets.Set(panel, "_missionLaunchWindows", windows.ToArray());
        buttons.Add(ButtonTo(panel.transform, "Back", panel, nameof(MenuPanel.OnButtonBackToMainClicked)));
        return Panel(panel, "Missions", animator, buttons.ToArray());
    }

    private static void Card(MissionLaunchWindow window, Transform parent, string suffix)
    {
        // An empty suffix maps the image to _imageUnlocked, while the text fields stay unsuffixed,
        // as in _textNumber. The Locked suffix gives _imageLocked and _textNumberLocked.
        GameAssets.Set(window, "_image" + (suffix == "" ? "Unlocked" : suffix), Add<Image>("Image", parent));
        GameAssets.Set(window, "_textNumber" + suffix, Text(parent, "Number", ""));
        GameAssets.Set(window, "_textTitle" + suffix, Text(parent, "Title", ""));
        GameAssets.Set(window, "_textDescription" + suffix, Text(parent, "Description", ""));
    }

    private static MenuPanel SandboxPanel(Transform parent, Animator animator)
    {
        MenuPanelSandbox panel = Add<MenuPanelSandbox>("Sandbox", parent);
        Text(panel.transform, "Title", "Sandbox");
        List<Button> buttons = new List<Button>();
        // Each mode gets an unplayed and a played group. Builder, for example, yields
        // _builderUnplayed, _builderPlayed and handlers such as
        // OnSandboxBuilderStartButtonClicked.
        foreach (string mode in new[] { "Builder", "Planner" })
        {
            GameObject unplayed = Child(panel.transform, mode + "Unplayed");
            GameObject played = Child(panel.transform, mode + "Played");
            Text(unplayed.transform, "Title", mode);
            Text(played.transform, "Title", mode);
            GameAssets.Set(panel, "_" + mode.ToLowerInvariant() + "Unplayed", unplayed);
            GameAssets.Set(panel, "_" + mode.ToLowerInvariant() + "Played", played);
            buttons.Add(ButtonTo(unplayed.transform, "Start", panel, "OnSandbox" + mode + "StartButtonClicked"));
            buttons.Add(ButtonTo(played.transform, "Continue", panel, "OnSandbox" + mode + "ContinueButtonClicked"));
            // Restart reuses the Start handler of its mode.
            buttons.Add(ButtonTo(played.transform, "Restart", panel, "OnSandbox" + mode + "StartButtonClicked"));
        }
        buttons.Add(ButtonTo(panel.transform, "Back", panel, nameof(MenuPanel.OnButtonBackToMainClicked)));
        // Two modes at three buttons each, plus Back, give seven buttons.
        return Panel(panel, "Sandbox", animator, buttons.ToArray());
    }

    /// <summary>
    /// The settings panel, also used by the game scene's mini menu: eleven volume levels (mixer
    /// decibels, the default level 5 in the middle) and as many bar sprites.
    /// </summary>
    public static MenuPanelSettings SettingsPanel(Transform parent, Animator animator, string name)
    {
        MenuPanelSettings panel = Add<MenuPanelSettings>(name, parent);
        Text(panel.transform, "Title", "Settings");
        float[] levels = { -80, -30, -24, -19, -15, -11, -8, -5, -3, -1, 0 };
        GameAssets.Set(panel, "_volumeLevels", levels);
        GameAssets.Set(panel, "_toggleFullscreen", ToggleTo(panel.transform, "Fullscreen", panel, nameof(MenuPanelSettings.OnFullscreenToggle)));
        // The tied object is cast to TMP_Dropdown and its caption is a Text child created next.
        TMP_Dropdown resolution = (TMP_Dropdown)Placeholders.Tie(panel, nameof(MenuPanelSettings.OnResolutionDropdownValueSelected), panel.transform, "Resolution");
        resolution.captionText = Text(resolution.transform, "Caption", "");
        GameAssets.Set(panel, "_resolutionDropdown", resolution);
        foreach (string volume in new[] { "Music", "Sounds" })
        {
            VolumeBars bars = Add<VolumeBars>(volume + "Volume", panel.transform);
            GameAssets.Set(bars, "_barsImage", Add<Image>("Bars", bars.transform));
            // Makes one blank sprite per volume level, Bars0 to Bars10 for the eleven levels.
            GameAssets.Set(bars, "_barsSprites", levels.Select((_, i) => new Sprite { name = "Bars" + i }).ToArray());
            GameAssets.Set(panel, "_" + volume.ToLowerInvariant() + "Bars", bars);
            // Music maps to _musicMixer, but Sounds maps to the singular _soundMixer, while its
            // bars field stays _soundsBars.
            GameAssets.Set(panel, "_" + (volume == "Music" ? "music" : "sound") + "Mixer", volume == "Music" ? GameAssets.MusicMixer : GameAssets.SoundMixer);
            // These buttons are only tied to OnMusicDownClicked, OnSoundsUpClicked and so on. They
            // are not put into any panel's _buttons list.
            ButtonTo(bars.transform, "-", panel, "On" + volume + "DownClicked");
            ButtonTo(bars.transform, "+", panel, "On" + volume + "UpClicked");
        }
        // For example, VillagerFollow fills _toggleVillagerFollow with a toggle calling
        // OnToggleVillagerFollow.
        foreach (string toggle in new[] { "VillagerFollow", "VillagerZoom", "VillagerPause", "BigCursor" })
            GameAssets.Set(panel, "_toggle" + toggle, ToggleTo(panel.transform, toggle, panel, "OnToggle" + toggle));
        GameAssets.Set(panel, "_animator", animator);
        return panel;
    }

    private static MenuPanel CreditsPanel(Transform parent, Animator animator)
    {
        MenuPanelCredits panel = Add<MenuPanelCredits>("Credits", parent);
        Text(panel.transform, "Title", "Credits");
        Text(panel.transform, "Text", "Thank you for playing.");
        return Panel(panel, "Credits", animator,
            ButtonTo(panel.transform, "Community", panel, nameof(MenuPanelCredits.OnDiscordButtonClicked)),
            ButtonTo(panel.transform, "Back", panel, nameof(MenuPanel.OnButtonBackToMainClicked)));
    }

    /// <summary>
    /// Stores the buttons, the shared animator and the trigger name on the panel. It returns the
    /// panel typed as T, which lets the caller keep a subtype such as MenuPanelSettings.
    /// </summary>
    private static T Panel<T>(T panel, string trigger, Animator animator, params Button[] buttons) where T : MenuPanel
    {
        GameAssets.Set(panel, "_buttons", buttons);
        GameAssets.Set(panel, "_animator", animator);
        GameAssets.Set(panel, "_animationTrigger", trigger);
        return panel;
    }

    /// <summary>
    /// A new object carrying a T, at the scene's root or under parent.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        // With a null parent the new object stays at the scene root.
        return Child(parent, name).AddComponent<T>();
    }

    public static GameObject Child(Transform parent, string name)
    {
        GameObject child = new GameObject(name);
        if (parent != null) child.transform.SetParent(parent);
        return child;
    }

    public static TMP_Text Text(Transform parent, string name, string text)
    {
        // Adds a TextMeshProUGUI on its own child but returns it as the TMP_Text base type.
        TMP_Text component = Add<TextMeshProUGUI>(name, parent);
        component.text = text;
        return component;
    }

    /// <summary>
    /// A button labelled label calling target.method, as the scene ties it.
    /// </summary>
    public static Button ButtonTo(Transform parent, string label, Component target, string method)
    {
        // The button's object is named after the method, not the label. A Back button, for
        // example, is called OnButtonBackToMainClicked.
        Button button = (Button)Placeholders.Tie(target, method, parent, method);
        // The label text sits on the same object as the button.
        button.gameObject.AddComponent<TextMeshProUGUI>().text = label;
        return button;
    }

    public static Toggle ToggleTo(Transform parent, string label, Component target, string method)
    {
        // Toggles follow the same pattern: the object is named after the method and a text
        // component on it carries the label.
        Toggle toggle = (Toggle)Placeholders.Tie(target, method, parent, method);
        toggle.gameObject.AddComponent<TextMeshProUGUI>().text = label;
        return toggle;
    }
}
