/*
 * Plays Mission 1 by scripted turns to check winning, the objective progress bars, the optional
 * goal and losing by the day limit. Day runs one day until it ends or the win animation starts,
 * and can click trash as it appears. NextDay closes the report and any popups. WinMission1 chains
 * them over three days of building. The tests then read progress and achievements through
 * ProgressManager and SteamUserStats, and the outro panels through the Show dump.
 */
using System.Linq;
using Steamworks;
using Xunit;

public class ObjectivesTests
{
    /// <summary>Ends the day's report and waits through the transition to the next management phase.</summary>
    private static TestGame NextDay(TestGame game)
    {
        // Three seconds covers the move from the report to the next management phase. ClosePopups
        // then clears any unlocks that appear there.
        game.Run("click ReportManager.OnEndButtonClicked", "wait 3");
        game.ClosePopups();
        return game;
    }

    /// <summary>Runs the day to its end (or the win), cleaning each piece of trash as it shows if asked.</summary>
    private static TestGame Day(TestGame game, bool clean = false)
    {
        // StartDay is followed by at most 400 steps. Without cleaning that is 100 s of waiting.
        // The loop stops early when the day leaves Daytime or the win animation begins.
        game.StartDay();
        for (int i = 0; i < 400 && GameManager.GameState == EGameState.Daytime && !WinAnimationManager.IsPlayingAnimation; i++)
            game.Run(clean && TestGame.Find<Trash>() != null ? "click Trash.OnPointerDown" : "wait 0.25");
        return game;
    }

    /// <summary>Mission 1 played to its win: a ramen shop on day one, a house on days two and three.</summary>
    private static TestGame WinMission1(TestGame game, bool clean = false)
    {
        // Day one uses the third building card. Days two and three each build with index 0. The
        // last day gets no NextDay because the win ends it.
        game.StartMission1().BuildThirdCard().Run("click ManagementManager.OnStopManagingBuildingClicked");
        NextDay(Day(game, clean));
        NextDay(Day(game.Build(0), clean));
        return Day(game.Build(0), clean);
    }

    [Fact]
    public void MeetingTheObjectivesWinsWithProgressSavedThenTheOutro()
    {
        var game = WinMission1(new TestGame());
        Assert.False(ObjectivesManager.IsOptionalDone);
        // Without cleaning, the optional goal is not met, so its achievement stays locked.
        Assert.False(SteamUserStats.GetAchievement("ACHIEVEMENT_MISSION_1_OPTIONAL", out bool optional) && optional);
        Assert.Contains("WinAnimation/Screen/Text: Well done!", game.Run("wait 0.5", "show"));
        Assert.True(ObjectivesManager.IsMissionDone);
        // The win came during the third day's run, so that day is recorded as the completion day
        // and shown in the outro.
        Assert.Equal(3, ObjectivesManager.CompletionDay);
        Assert.True(ProgressManager.GetMissionProgressMain(EMissionName.Mission1));
        Assert.True(SteamUserStats.GetAchievement("ACHIEVEMENT_MISSION_1_MAIN", out bool main) && main);
        // A winning day skips the daily report.
        Assert.DoesNotContain("Report/Screen", game.Show());

        Assert.Contains("Dialogue/Open/Text: ", game.Run("wait 2", "show"));
        game.SkipDialogue();
        string panel = game.Run("wait 1", "show");
        Assert.Contains("outroWin/Title: Mission complete!", panel);
        Assert.Contains("outroWin/outroDaysText: 3", panel);
        Assert.Contains("outroWin/OnContinueButtonClicked: Keep playing", panel);
        Assert.Contains("outroWin/OnMenuButtonClicked: Menu", panel);

        // Next mission loads Mission2 from day 1, with its dialogue.
        game.Run("click IntroOutroManager.OnNextMissionButtonClicked", "wait 4");
        Assert.Equal(EMissionName.Mission2, MissionParameters.CurrentMissionName);
        Assert.Equal(1, GameManager.Day);
        Assert.True(DialogueManager.IsShowingDialogue);

        // After the restart, only Mission1's progress remains. Mission2 was started but not won.
        game.Restart();
        Assert.True(ProgressManager.GetMissionProgressMain(EMissionName.Mission1));
        Assert.False(ProgressManager.GetMissionProgressMain(EMissionName.Mission2));
    }

    [Fact]
    public void ProgressBarsFollowTheStreetAndOptionalsCountAtTheWin()
    {
        var game = new TestGame().StartMission1().BuildThirdCard();
        string panel = game.Run("click HUDManager.OnMissionButtonClicked", "show");
        // The bars read straight from the street on day one, before any day has run, and the
        // optional bar starts at 0 of 3.
        Assert.Contains("Mission/ObjectiveDisplay (Clone)/ProgressBar/Progression: 4 / 10", panel);
        Assert.Contains("Mission/ObjectiveDisplay (Clone)/ProgressBar/Progression: 1 / 1", panel);
        Assert.Contains("Mission/ObjectiveDisplay (Clone)/ProgressBar/Progression: 1 / 10", panel);
        Assert.Contains("Optional/ObjectiveDisplay (Clone)/ProgressBar/Progression: 0 / 3", panel);
        Assert.DoesNotContain("ObjectivesPanel/Open", game.Run("click HUDManager.OnMissionButtonClicked", "show"));

        game = WinMission1(new TestGame(), clean: true);
        // Cleaning at least three pieces of trash during the three days fills the 0 / 3 optional
        // bar.
        Assert.True(GameStatsManager.TrashClicked >= 3);
        Assert.True(ObjectivesManager.IsOptionalDone);
        Assert.True(ProgressManager.GetMissionProgressOptional(EMissionName.Mission1));
        Assert.True(SteamUserStats.GetAchievement("ACHIEVEMENT_MISSION_1_OPTIONAL", out bool optional) && optional);

        // The menu button saves the won mission; continuing it reopens the win panel, not the intro.
        game.Run("wait 2.5");
        game.SkipDialogue();
        game.Run("wait 1", "click IntroOutroManager.OnMenuButtonClicked", "wait 4");
        // Menu saves the won mission, so continuing it after a restart opens the win panel instead
        // of the intro.
        Assert.Contains("outroWin/Title: Mission complete!", game.Restart().Run("click MenuPanelMain.OnContinueButtonClicked", "wait 4", "show"));
        Assert.True(ObjectivesManager.IsMissionDone && ObjectivesManager.IsOptionalDone);
        Assert.True(ObjectivesManager.ObjectivesStatus.Values.All(met => met));
    }

    [Fact]
    public void ReachingTheDayLimitLosesAndRestartBeginsAnew()
    {
        var game = new TestGame().StartMission1().Build(0);
        // Nine played days, each followed by NextDay, bring the game to day 10 without a loss.
        // Playing the tenth day then ends in the lose outro.
        for (int day = 1; day < 10; day++)
            NextDay(Day(game));
        Assert.Equal(10, GameManager.Day);
        Assert.DoesNotContain("outroLose", game.Show());
        string panel = Day(game).Show();
        Assert.Contains("outroLose/Title: Mission failed", panel);
        Assert.Contains("outroLose/outroLoseMissionText: Reach 10 people and build a ramen shop.", panel);
        Assert.False(ObjectivesManager.IsMissionDone);
        Assert.False(ProgressManager.GetMissionProgressMain(EMissionName.Mission1));

        game.Run("click IntroOutroManager.OnRestartButtonClicked", "wait 4");
        Assert.Equal(EMissionName.Mission1, MissionParameters.CurrentMissionName);
        // Restarting from the lose panel resets to day 1 and the starting street of 4 people, the
        // same as the HUD showed at the mission start.
        Assert.Equal(1, GameManager.Day);
        Assert.Equal(4, StreetManager.TotalPeople);
    }
}
