/*
 * Drives the menu scene through a TestGame, checking the main, missions, sandbox, settings and
 * credits panels, quitting, and the timed scene transition. Each test acts with Run commands
 * ("click Type.Method", "wait seconds", "key Name") and asserts on the "path: text" lines that
 * Show returns. Restart carries the saves over to a fresh game, so every test follows the same
 * pattern: play, restart, then check what was saved. Helpers read sprite names and mixer values
 * that the text dump does not show.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu scene: main menu, missions, sandbox, settings, credits, quit, scene transitions.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Joins the sprite names of the active, enabled Images with this name, in the order
    /// Commands.All returns them. If two checks are shown, for example, the result is
    /// "checkMissionYes,checkMissionNo". A null sprite gives an empty entry.
    /// </summary>
    private static string Sprite(string name) =>
        string.Join(",", Commands.All<Image>().Where(i => i.name == name && i.isActiveAndEnabled).Select(i => i.sprite?.name));

    /// <summary>
    /// Reads a private mixer field of the settings panel by reflection, so the test can check the
    /// volume that was actually applied and not just the stored preference.
    /// </summary>
    private static float Mixer(MenuPanelSettings panel, string field, string parameter)
    {
        var mixer = (UnityEngine.Audio.AudioMixer)typeof(MenuPanelSettings)
            .GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(panel);
        // GetFloat returns false for an unknown parameter. NaN then fails the equality assertion
        // instead of throwing.
        return mixer.GetFloat(parameter, out float value) ? value : float.NaN;
    }

    [Fact]
    public void MainMenuPlaysMission1AndContinuesTheSave()
    {
        var game = new TestGame();
        // On a first run there is no mission save, so the main button is labelled Play and nothing
        // offers Continue.
        string menu = game.Show();
        Assert.Contains("Main/OnContinueButtonClicked: Play", menu);
        Assert.DoesNotContain(": Continue", menu);

        // The wait covers the scene transition into the game scene, where the mission opens with
        // its intro dialogue.
        game.Run("click MenuPanelMain.OnContinueButtonClicked", "wait 4");
        Assert.Equal(EMissionName.Mission1, MissionParameters.CurrentMissionName);
        Assert.True(DialogueManager.IsShowingDialogue);
        game.SkipDialogue();
        // Starting from the intro panel writes the mission save that the restarted game continues
        // below.
        game.Run("click IntroOutroManager.OnStartButtonClicked", "wait 2");

        // Restart starts a new game over the same data folder, so the mission save from the run
        // above is what the menu now sees.
        game = game.Restart();
        menu = game.Show();
        Assert.Contains("Main/OnContinueButtonClicked: Continue", menu);
        Assert.DoesNotContain(": Play", menu);
        game.Run("click MenuPanelMain.OnContinueButtonClicked", "wait 4");
        // The saved mission has played its intro dialogue already: straight to the intro panel.
        Assert.Equal(EMissionName.Mission1, MissionParameters.CurrentMissionName);
        Assert.False(DialogueManager.IsShowingDialogue);
        Assert.Contains("IntroOutro/intro/OnStartButtonClicked: Start", game.Show());
    }

    [Fact]
    public void MissionsPanelShowsProgressAndStartsMissions()
    {
        var game = new TestGame();
        game.Run("click MenuPanelMain.OnMissionsPanelButtonClicked", "wait 1");
        string panel = game.Show();
        Assert.Contains("Mission1/Unlocked/Title: A New Street", panel);
        Assert.Contains("Mission1/Unlocked/NoSave/OnMission1ButtonClicked: Start", panel);
        Assert.Contains("Mission2/Locked/State: Locked", panel);
        // Only Mission1 is unlocked, so exactly one main check is active, and it is unticked.
        Assert.Equal("checkMissionNo", Sprite("CheckMain"));

        // A mission 1 save, and its win recorded as the game records one.
        game.Run("click MenuPanelMissions.OnButtonBackToMainClicked", "wait 1");
        // StartMission1 reaches the management phase, which writes a mission save for Mission1.
        game.StartMission1();
        Assert.Equal(EGameState.Management, GameManager.GameState);
        // Records Mission1 progress in memory. SaveGlobal writes it to the global save so the
        // restarted game reads it back.
        ProgressManager.SetMissionProgress(EMissionName.Mission1, true, true);
        SaveManager.SaveGlobal();

        game = game.Restart();
        game.Run("click MenuPanelMain.OnMissionsPanelButtonClicked", "wait 1");
        panel = game.Show();
        Assert.Contains("Mission1/Unlocked/Ongoing/OnMissionContinueButtonClicked: Continue", panel);
        Assert.DoesNotContain("Mission1/Unlocked/NoSave", panel);
        Assert.Contains("Mission2/Unlocked/NoSave/OnMission2ButtonClicked: Start", panel);
        Assert.Contains("Mission2/Unlocked/Description: Elderly people want to move in.", panel);
        Assert.Contains("Mission3/Locked/State: Locked", panel);
        // After the recorded win, two main checks are shown, one per unlocked mission: Mission1
        // ticked and Mission2 not. The optional checks follow the same order.
        Assert.Equal("checkMissionYes,checkMissionNo", Sprite("CheckMain"));
        Assert.Equal("checkMissionOptionalYes,checkMissionOptionalNo", Sprite("CheckOptional"));
        Assert.StartsWith("Mission1End,Mission2Start,", Sprite("Image"));

        // Starting a mission that has no save begins at day 1 with its intro dialogue.
        game.Run("click MenuPanelMissions.OnMission2ButtonClicked", "wait 4");
        Assert.Equal(EMissionName.Mission2, MissionParameters.CurrentMissionName);
        Assert.True(DialogueManager.IsShowingDialogue);
        Assert.Contains("HUD/Canvas/dayText: 1", game.Show());
    }

    [Fact]
    public void SandboxPanelStartsAndContinuesEachSandbox()
    {
        var game = new TestGame();
        game.Run("click MenuPanelMain.OnSandboxPanelButtonClicked", "wait 1");
        string panel = game.Show();
        Assert.Contains("Sandbox/BuilderUnplayed/OnSandboxBuilderStartButtonClicked: Start", panel);
        Assert.Contains("Sandbox/PlannerUnplayed/OnSandboxPlannerStartButtonClicked: Start", panel);
        // No sandbox has been played yet, so no Played variant is present.
        Assert.DoesNotContain("Played/", panel);

        game.Run("click MenuPanelSandbox.OnSandboxBuilderStartButtonClicked", "wait 4");
        game.SkipDialogue();
        Assert.Contains("IntroOutro/introSandbox/Title", game.Show());
        game.Run("click IntroOutroManager.OnStartButtonClicked", "wait 2");
        Assert.Equal(EGameState.Management, GameManager.GameState);
        // The sandbox opens with $1000, unlike the mission start of $60 that MissionTests checks.
        Assert.Contains("HUD/Canvas/moneyText: $1000", game.Show());

        game = game.Restart();
        game.Run("click MenuPanelMain.OnSandboxPanelButtonClicked", "wait 1");
        panel = game.Show();
        Assert.Contains("Sandbox/BuilderPlayed/OnSandboxBuilderContinueButtonClicked: Continue", panel);
        Assert.DoesNotContain("BuilderUnplayed", panel);
        Assert.DoesNotContain("PlannerPlayed", panel);
        Assert.Contains("Sandbox/PlannerUnplayed/OnSandboxPlannerStartButtonClicked: Start", panel);
        // The sandbox has its own save: no mission save to continue.
        Assert.False(File.Exists(Path.Combine(game.DataPath, "RELEASEmissionsavedata.json")));

        // A continued sandbox skips its dialogue and goes straight to the sandbox intro panel.
        game.Run("click MenuPanelSandbox.OnSandboxBuilderContinueButtonClicked", "wait 4");
        Assert.Equal(EMissionName.SandboxBuilder, MissionParameters.CurrentMissionName);
        Assert.False(DialogueManager.IsShowingDialogue);
        Assert.Contains("IntroOutro/introSandbox/Title", game.Show());

        // Back in the menu, the sandbox's save is no mission save: Play still shows.
        game.Run("click IntroOutroManager.OnStartButtonClicked", "wait 2", "click HUDManager.OnSettingsButtonClicked", "click MiniMenuPanel.OnBackToMenuClicked", "wait 4");
        Assert.Contains("OnContinueButtonClicked: Play", game.Show());
    }

    [Fact]
    public void SettingsChangeAndAreKeptAcrossRestarts()
    {
        var game = new TestGame();
        game.Run("click MenuPanelMain.OnSettingsPanelButtonClicked", "wait 1");
        // The starting resolution caption is 2560 x 1440, and the dropdown lists only the
        // resolutions that pass the ratio filter.
        Assert.Contains("Settings/Resolution/Caption: 2560 x 1440", game.Show());
        // 1024 x 768 is narrower than the ratio filter allows.
        Assert.Equal(new[] { "1280 x 720", "1920 x 1080", "2560 x 1440" },
            Commands.All<TMPro.TMP_Dropdown>().First().options.Select(o => o.text));
        // From the default music volume of 5 (restored at the end of this test), seven ups and one
        // down give 9, so the test expects the up button to stop at 10. Seven downs are enough to
        // bring sounds to 0.
        for (int i = 0; i < 7; i++) game.Run("click MenuPanelSettings.OnMusicUpClicked", "click MenuPanelSettings.OnSoundsDownClicked");
        game.Run("click MenuPanelSettings.OnMusicDownClicked");
        Assert.Equal(9, PlayerPrefsController.MusicVolume);
        Assert.Equal(0, PlayerPrefsController.SoundsVolume);
        Assert.Equal("Bars9,Bars0", Sprite("Bars"));
        // Dropdown index 1 is "1920 x 1080" in the list checked above, which is why Screen.width
        // becomes 1920.
        game.Run("click MenuPanelSettings.OnFullscreenToggle off", "click MenuPanelSettings.OnResolutionDropdownValueSelected 1",
            "click MenuPanelSettings.OnToggleVillagerFollow off", "click MenuPanelSettings.OnToggleVillagerZoom on",
            "click MenuPanelSettings.OnToggleBigCursor on", "click MenuPanelSettings.OnButtonBackToMainClicked", "wait 1");
        Assert.False(Screen.fullScreen);
        Assert.Equal(1920, Screen.width);

        game = game.Restart();
        // Settings are read from the global save during Restart, before any panel is opened.
        Assert.False(SettingsManager.IsVillagerClickFollow);
        Assert.True(SettingsManager.IsVillagerClickZoom);
        Assert.False(SettingsManager.IsVillagerClickPause);
        Assert.True(SettingsManager.IsBigCursor);
        game.Run("click MenuPanelMain.OnSettingsPanelButtonClicked", "wait 1");
        Assert.Contains("Settings/Resolution/Caption: 1920 x 1080", game.Show());
        Assert.Equal("Bars9,Bars0", Sprite("Bars"));
        var panel = TestGame.Find<MenuPanelSettings>();
        // These are the on/off states of the active toggles in scene order, compared after the
        // restart so that they come from the loaded save.
        Assert.Equal(new[] { false, false, true, false, true }, Commands.All<Toggle>().Where(t => t.isActiveAndEnabled).Select(t => t.isOn));
        // The mixer values after loading must match those the volumes 9 and 0 produce.
        Assert.Equal((-1f, -80f), (Mixer(panel, "_musicMixer", "MusicVolume"), Mixer(panel, "_soundMixer", "SoundsVolume")));

        // Without a global save (first run) the settings and player prefs go back to defaults.
        File.Delete(Path.Combine(game.DataPath, "RELEASEglobalsavedata.json"));
        game = game.Restart();
        Assert.True(SettingsManager.IsVillagerClickFollow);
        Assert.False(SettingsManager.IsBigCursor);
        Assert.Equal(5, PlayerPrefsController.MusicVolume);
        Assert.True(PlayerPrefsController.IsFullScreen);
    }

    [Fact]
    public void CreditsPanelOpensTheLinkAndGoesBack()
    {
        var game = new TestGame();
        game.Run("click MenuPanelMain.OnCreditsPanelButtonClicked", "wait 1");
        string panel = game.Show();
        Assert.Contains("Menu/Credits/Text: Thank you for playing.", panel);
        Assert.DoesNotContain("Menu/Main/", panel);

        // Console output is redirected to capture the OpenURL log line. The finally block restores
        // the original writer even if Run throws, so later output does not go into the
        // StringWriter.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { game.Run("click MenuPanelCredits.OnDiscordButtonClicked"); }
        finally { Console.SetOut(console); }
        Assert.Contains("OpenURL https://discord.gg/example", log.ToString());

        game.Run("click MenuPanelCredits.OnButtonBackToMainClicked", "wait 1");
        panel = game.Show();
        Assert.Contains("Menu/Main/OnCreditsPanelButtonClicked: Credits", panel);
        Assert.DoesNotContain("Menu/Credits/", panel);
    }

    [Fact]
    public void QuitEndsTheProgramFromMenuAndGame()
    {
        var game = new TestGame();
        game.Run("click MenuPanelMain.OnQuitButtonClicked");
        // Quitting sets a flag on the test commands, so the asserts can check it while the test
        // process keeps running.
        Assert.True(game.Commands.Quit);

        // A fresh game in Mission1 has a cleared flag, so the second assert proves the mini menu's
        // quit sets it.
        game = new TestGame().StartMission1();
        Assert.False(game.Commands.Quit);
        game.Run("click HUDManager.OnSettingsButtonClicked", "click MiniMenuPanel.OnQuitGameClicked");
        Assert.True(game.Commands.Quit);
    }

    [Fact]
    public void SceneTransitionShowsHintSavesAndFadesMusic()
    {
        var game = new TestGame();
        string globalSave = Path.Combine(game.DataPath, "RELEASEglobalsavedata.json");
        AudioSource music = TestGame.Find<MenuMusicManager>().GetComponent<AudioSource>();
        // Menu music is playing at full level before the transition starts.
        Assert.True(music.volume > 0.1f);

        // Half a second into the transition, the hint is shown and the music has faded partway.
        // The global save is not written yet and the scene is still MenuScene.
        game.Run("click MenuPanelMain.OnContinueButtonClicked", "wait 0.5");
        Assert.Contains("SceneTransitionManager/Quit/Hint: ", game.Show());
        Assert.InRange(music.volume, 0.01f, 0.1f);
        Assert.False(File.Exists(globalSave));
        Assert.StartsWith("Scene: MenuScene", game.Show());

        // Paused meanwhile: the transition runs on real time and resets time once loaded.
        Time.timeScale = 0;

        // Even with timeScale at 0 the transition keeps going: 1.1 s in, the global save exists,
        // and the scene is still MenuScene until the next second has passed.
        game.Run("wait 0.6");
        Assert.True(File.Exists(globalSave));
        Assert.StartsWith("Scene: MenuScene", game.Show());
        game.Run("wait 1");
        Assert.Contains("Scene: GameScene", game.Show());
        // Loading the game scene sets timeScale back to 1 and removes the hint.
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("SceneTransitionManager/Quit/Hint", game.Show());
    }
}
