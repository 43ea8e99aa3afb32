/*
 * Covers the game scene from the mission load through the HUD, the mini menu and saving, and the
 * ending reached after Mission 5. Text pulls one value out of the Show dump. Json turns save parts
 * into comparable strings. WinSavedMission edits the mission save file on disk so that a restarted
 * game continues a mission that is already won, without playing it through. The tests then restart
 * and continue, to check that what was written comes back the same.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene's load, HUD and mini menu, saves, and the ending after Mission 5.
/// </summary>
public class MissionTests
{
    /// <summary>The text shown at that object path, or null.</summary>
    private static string Text(TestGame game, string path) =>
        game.Show().Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.StartsWith(path + ": "))?.Substring(path.Length + 2);

    /// <summary>A save part as JSON, client types counted zero left out (a load lists every type).</summary>
    private static string Json(object data) =>
        Regex.Replace(JsonUtility.ToJson(data), @"\{""ClientType"":\d+,""People"":0\},?", "").Replace(",]", "]");

    private static string MissionSavePath(TestGame game) => Path.Combine(game.DataPath, "RELEASEmissionsavedata.json");

    /// <summary>The mission save as the game writes it once the mission is won and left for the menu.</summary>
    private static void WinSavedMission(TestGame game)
    {
        // Requires a mission save on disk, so the mission must already have reached management.
        // Only the objectives part is replaced. The completion day is set to the saved day, and
        // every other manager's data is written back unchanged.
        var save = JsonUtility.FromJson<MissionSaveData>(File.ReadAllText(MissionSavePath(game)));
        save.ObjectivesManagerSaveData = new ObjectivesManagerSaveData { HasCompletedObjectives = true, CompletionDay = save.GameManagerSaveData.Day };
        File.WriteAllText(MissionSavePath(game), JsonUtility.ToJson(save));
    }

    [Fact]
    public void MissionLoadsWithIntroDialoguePanelAndUnlockPopups()
    {
        var game = new TestGame();
        // After 3.5 s the first dialogue line is still being typed, so the shown text is a
        // non-empty prefix of it.
        game.Run("click MenuPanelMain.OnContinueButtonClicked", "wait 3.5");
        string[] lines = MissionParameters.IntroDialogue.Select(d => d.Text).ToArray();
        string typed = Text(game, "Dialogue/Open/Text");
        Assert.True(typed.Length > 0 && typed.Length < lines[0].Length && lines[0].StartsWith(typed), typed);
        // The first Space completes the current line. The second moves to the next line, which
        // starts typing again.
        game.Run("key Space");
        Assert.Equal(lines[0], Text(game, "Dialogue/Open/Text"));
        game.Run("key Space", "wait 0.2");
        typed = Text(game, "Dialogue/Open/Text");
        Assert.True(typed.Length < lines[1].Length && lines[1].StartsWith(typed), typed);
        // While the dialogue runs, the game state stays None.
        Assert.Equal(EGameState.None, GameManager.GameState);

        game.SkipDialogue();
        string screen = game.Show();
        Assert.Equal(EGameState.Intro, GameManager.GameState);
        Assert.Contains("IntroOutro/intro/introNameText: A New Street", screen);
        Assert.Contains("IntroOutro/intro/introMissionText: Reach 10 people and build a ramen shop.", screen);
        Assert.Contains("HUD/Canvas/moneyText: $60", screen);
        Assert.Contains("HUD/Canvas/dayText: 1", screen);
        // The mission save is written only once Start is clicked, not when the intro panel opens.
        Assert.False(File.Exists(MissionSavePath(game)));

        game.Run("click IntroOutroManager.OnStartButtonClicked", "wait 2");
        Assert.Equal(EGameState.Management, GameManager.GameState);
        Assert.True(File.Exists(MissionSavePath(game)));
        string[] titles = MissionParameters.UnlockPopups.Select(p => p.Title).ToArray();
        Assert.Equal(2, titles.Length);
        // The unlock popups appear one at a time in MissionParameters order, and each confirm
        // brings up the next one.
        foreach (string title in titles)
        {
            Assert.Equal(title, Text(game, "Popups/Popup/Unlock/unlockTitleText"));
            game.Run("click PopupManager.OnConfirmButtonClicked", "wait 1");
        }
        Assert.DoesNotContain("Popups/Popup", game.Show());
    }

    [Fact]
    public void HudShowsTheStreetAndMiniMenuLeadsOn()
    {
        var game = new TestGame().StartMission1();
        string hud = game.Show();
        foreach (string shown in new[] { "moneyText: $60", "peopleText: 4", "beautyText: 1", "timeText: 6:00 am", "dayText: 1",
                     "Satisfaction/_text: 0%", "gameStateText: Manage your shops!", "ObjectivesButton/OnMissionButtonClicked: Objectives" })
            Assert.Contains("HUD/Canvas/" + shown, hud);
        // The report needs a finished day.
        Assert.DoesNotContain("ReportButton", hud);

        // The objectives button toggles the panel: a first click opens it and a second click
        // closes it.
        game.Run("click HUDManager.OnMissionButtonClicked", "wait 1");
        Assert.Contains("_textDescription: Reach 10 people.", game.Show());
        game.Run("click HUDManager.OnMissionButtonClicked", "wait 1");
        Assert.DoesNotContain("_textDescription: Reach 10 people.", game.Show());

        game.Run("click HUDManager.OnSettingsButtonClicked", "wait 1", "click MiniMenuPanel.OnKeyboardShortcutsButtonClicked");
        string menu = game.Show();
        Assert.Contains("MiniMenu/Open/KeyboardShortcuts/Text: Space or Escape: pause.", menu);
        Assert.DoesNotContain("Next mission", menu);
        // Changing a setting from the in-game settings writes the global save right away, with no
        // return to the menu needed.
        game.Run("click MiniMenuPanel.OnKeyboardShortcutsCloseClicked", "click MiniMenuPanel.OnGameSettingsButtonClicked",
            "click MenuPanelSettings.OnToggleVillagerPause on", "click MiniMenuPanel.OnGameSettingsCloseClicked");
        Assert.DoesNotContain("KeyboardShortcuts/Text", game.Show());
        Assert.Contains("\"IsVillagerClickPause\":true", File.ReadAllText(Path.Combine(game.DataPath, "RELEASEglobalsavedata.json")));

        // A won mission kept on: the mini menu offers the next one.
        WinSavedMission(game);
        game = game.Restart();
        game.Run("click MenuPanelMain.OnContinueButtonClicked", "wait 4");
        Assert.Contains("IntroOutro/outroWin/OnNextMissionButtonClicked: Next Mission", game.Show());
        // Keep playing takes the won mission back to management, and from there the mini menu
        // offers the next mission.
        game.Run("click IntroOutroManager.OnContinueButtonClicked", "wait 1", "click HUDManager.OnSettingsButtonClicked", "wait 1");
        Assert.Equal(EGameState.Management, GameManager.GameState);
        game.Run("click MiniMenuPanel.OnNextMissionClicked", "wait 4");
        Assert.Equal(EMissionName.Mission2, MissionParameters.CurrentMissionName);
        Assert.True(DialogueManager.IsShowingDialogue);

        game.Run("click HUDManager.OnSettingsButtonClicked", "wait 1", "click MiniMenuPanel.OnBackToMenuClicked", "wait 3");
        Assert.StartsWith("Scene: MenuScene", game.Show());
    }

    [Fact]
    public void NextDayIsSavedAndContinuedWithEveryManagerAsSaved()
    {
        var game = new TestGame().StartMission1();
        // This clicks through a new building choice and its customization, adds one ingredient,
        // then starts the day. The building appears in the save below as ShopRamen at index 1.
        game.Run("click ManagementManager.OnNewBuildingButtonClicked", "wait 1", "click BuildingSelectionManager.OnSelectCardRightClicked",
            "click BuildingSelectionManager.OnSelectCardRightClicked", "click BuildingSelectionManager.OnChooseCardClicked", "wait 1", "click BuildingCustomizationManager.OnEndButtonClicked", "wait 1",
            "click IngredientSelector#1.OnPlusButtonClicked", "click ManagementManager.OnStartDayButtonClicked", "wait 1");
        game.SkipDialogue();
        // Alpha3 is pressed before the polling loop below.
        game.Run("key Alpha3");
        // Polls up to 30 times 5 s, leaving the loop as soon as the daily report appears.
        for (int i = 0; i < 30 && GameManager.GameState != EGameState.DailyReport; i++) game.Run("wait 5");
        game.Run("click ReportManager.OnEndButtonClicked", "wait 5");
        Assert.Equal(2, GameManager.Day);
        // The HUD lines are captured without the gameState line, so they can be compared after the
        // restart.
        string[] hud = game.Show().Split('\n').Where(l => l.StartsWith("HUD/Canvas/") && !l.Contains("gameState")).ToArray();
        var saved = JsonUtility.FromJson<MissionSaveData>(File.ReadAllText(MissionSavePath(game)));
        Assert.Equal(2, saved.GameManagerSaveData.Day);
        Assert.Equal(EBuildingType.ShopRamen, saved.StreetManagerSaveData.Buildings[1].BuildingType);
        Assert.True(saved.MoneyManagerSaveData.TotalEarnedMoney > 0);

        game = game.Restart();
        game.Run("click MenuPanelMain.OnContinueButtonClicked", "wait 4");
        Assert.False(DialogueManager.IsShowingDialogue);
        // The continued game skips the dialogue and shows the same HUD values it showed when it
        // was saved.
        Assert.Equal(hud, game.Show().Split('\n').Where(l => l.StartsWith("HUD/Canvas/") && !l.Contains("gameState")).ToArray());
        Assert.Contains("HUD/Canvas/dayText: 2", hud);
        // Each manager holds what it loaded: saving now would write the same data.
        Assert.Equal(Json(saved.GameManagerSaveData), Json(GameManager.PrepareSaveData()));
        Assert.Equal(Json(saved.MoneyManagerSaveData), Json(MoneyManager.PrepareSaveData()));
        Assert.Equal(Json(saved.StreetManagerSaveData), Json(StreetManager.PrepareSaveData()));
        Assert.Equal(Json(saved.ShopsManagerSaveData), Json(ShopsManager.PrepareSaveData()));
        Assert.Equal(Json(saved.DailyStatsManagerSaveData), Json(DailyStatsManager.PrepareSaveData()));
        Assert.Equal(Json(saved.ServicesManagerSaveData), Json(ServicesManager.PrepareSaveData()));
        Assert.Equal(Json(saved.SatisfactionManagerSaveData), Json(SatisfactionManager.PrepareSaveData()));
        Assert.Equal(Json(saved.ObjectivesManagerSaveData), Json(ObjectivesManager.PrepareSaveData()));
        Assert.Equal(Json(saved.GameStatsManagerSaveData), Json(GameStatsManager.PrepareSaveData()));
    }

    [Fact]
    public void WonMission5EndsWithDialogueCreditsAndBackToMenu()
    {
        // Mission 4 won, as the game records it; then Mission 5 from the missions panel.
        var game = new TestGame();
        // Recording Mission4 as won unlocks Mission5 in the missions panel after the restart.
        ProgressManager.SetMissionProgress(EMissionName.Mission4, true, false);
        SaveManager.SaveGlobal();
        game = game.Restart();
        game.Run("click MenuPanelMain.OnMissionsPanelButtonClicked", "wait 1", "click MenuPanelMissions.OnMission5ButtonClicked", "wait 4");
        game.SkipDialogue();
        game.Run("click IntroOutroManager.OnStartButtonClicked", "wait 2");
        Assert.Equal(EMissionName.Mission5, MissionParameters.CurrentMissionName);

        WinSavedMission(game);
        game = game.Restart();
        game.Run("click MenuPanelMain.OnContinueButtonClicked", "wait 4", "click HUDManager.OnSettingsButtonClicked");
        string screen = game.Show();
        // After Mission 5, the outro's next-mission button reads "Say Goodbye" and leads to the
        // end scene instead of another mission.
        Assert.Contains("IntroOutro/outroWin/OnNextMissionButtonClicked: Say Goodbye", screen);
        Assert.DoesNotContain("Next mission", screen);

        game.Run("click IntroOutroManager.OnNextMissionButtonClicked", "wait 4");
        Assert.StartsWith("Scene: EndScene", game.Show());
        Assert.True(DialogueManager.IsShowingDialogue);
        Assert.DoesNotContain("End/Credits", game.Show());
        // Once the dialogue ends, the music fades in from silence.
        AudioSource music = TestGame.Find<EndMenuMusicManager>().GetComponent<AudioSource>();
        // Clicks through the end dialogue, up to 600 presses, until the music starts rising from
        // 0. It is then only slightly above silence.
        for (int i = 0; i < 600 && music.volume == 0; i++)
            game.Run("key Mouse0");
        Assert.InRange(music.volume, 0.001f, 0.01f);
        game.Run("wait 5");
        Assert.Contains("End/Credits/Text: Press Escape to return to the menu.", game.Show());
        // Five seconds later the credits text is shown, the music is loud, and at least one
        // lightbug exists.
        Assert.True(music.volume > 0.1f);
        Assert.NotEmpty(Commands.All<EndMenuLightbug>());

        game.Run("key Escape", "wait 0.5");
        Assert.InRange(music.volume, 0.01f, 0.1f);
        // Polls in 0.03 s steps, at most 150 times (4.5 s), until the menu scene's music manager
        // exists.
        for (int i = 0; i < 150 && TestGame.Find<MenuMusicManager>() == null; i++)
            game.Run("wait 0.03");
        Assert.StartsWith("Scene: MenuScene", game.Show());
        // The menu's music fades in from silence too.
        Assert.InRange(TestGame.Find<MenuMusicManager>().GetComponent<AudioSource>().volume, 0f, 0.01f);
    }
}
