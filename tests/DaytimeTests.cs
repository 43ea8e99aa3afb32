/*
 * Plays whole days through TestGame's click, key, wait and show commands and checks the daytime
 * systems: villagers, clickable street items, speed controls, the report and day transition, Steam
 * stats, music, camera, tooltips and cursor, satisfaction and the waste service. The Play
 * extensions are the shared moves, also used by the daily events tests; each starts from
 * management and returns the same game, so calls chain as Build, StartDay, EndDay. Trash, bikes,
 * cats and thoughts appear at times a test cannot fix, so the helpers poll in short waits and read
 * results from the static managers afterwards.
 */
using Steamworks;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The moves several daytime and objectives tests share.</summary>
public static class Play
{
    /// <summary>From management: the third card (Mission 1's ramen shop) placed, customization ended.</summary>
    public static TestGame BuildThirdCard(this TestGame game) => game.Build(2);

    /// <summary>From management: the card that many steps right of the first placed, customization ended.</summary>
    public static TestGame Build(this TestGame game, int rights)
    {
        game.Run("click ManagementManager.OnNewBuildingButtonClicked");
        for (int i = 0; i < rights; i++)
            game.Run("click BuildingSelectionManager.OnSelectCardRightClicked");
        // Choosing the card opens customization and ending it places the building; the one-second
        // waits let each screen change finish before the next click.
        game.Run("click BuildingSelectionManager.OnChooseCardClicked", "wait 1", "click BuildingCustomizationManager.OnEndButtonClicked", "wait 1");
        return game;
    }

    /// <summary>From management: starts the day, through its dialogue, at very fast speed.</summary>
    public static TestGame StartDay(this TestGame game)
    {
        game.Run("click ManagementManager.OnStartDayButtonClicked", "wait 1");
        game.SkipDialogue();
        // Alpha3 is the very fast key, which the speed test shows gives a timeScale of 3, so days
        // pass quickly.
        game.Run("key Alpha3");
        return game;
    }

    /// <summary>Runs frames until the day has ended.</summary>
    public static TestGame EndDay(this TestGame game)
    {
        // At most 120 one-second waits, so a day that never ends leaves the caller's state asserts
        // to fail instead of looping forever; it stops as soon as the state leaves Daytime.
        for (int i = 0; i < 120 && GameManager.GameState == EGameState.Daytime; i++)
            game.Run("wait 1");
        return game;
    }
}

public class DaytimeTests
{
    /// <summary>Runs frames until a live T shows up, or gives up after that many seconds.</summary>
    private static T WaitFor<T>(TestGame game, float seconds) where T : Component
    {
        for (float t = 0; t < seconds && TestGame.Find<T>() == null; t += 0.5f)
            game.Run("wait 0.5");
        return TestGame.Find<T>();
    }

    /// <summary>Clicks each of these pointer targets once as soon as one shows, until all are clicked or the day ends.</summary>
    private static void ClickEach(TestGame game, params string[] types)
    {
        var left = types.ToList();
        while (left.Count > 0 && GameManager.GameState == EGameState.Daytime)
        {
            // Loops over a copy because each matched type is removed from left inside the loop.
            foreach (string type in left.ToList())
                if (Commands.All<MonoBehaviour>().Any(c => c.GetType().Name == type && c.isActiveAndEnabled))
                {
                    game.Run($"click {type}.OnPointerDown");
                    left.Remove(type);
                }
            game.Run("wait 0.25");
        }
        // If the day ended first, left still holds the types never seen, so the failure lists
        // them.
        Assert.Empty(left);
    }

    /// <summary>The builder sandbox's first day, with a ramen shop added to its houses.</summary>
    private static TestGame SandboxDay(TestGame game = null)
    {
        // An optional game lets a test change settings in the menu before the sandbox starts, as
        // the cats and bikes test does.
        game = (game ?? new TestGame()).StartSandbox().Build(6);
        game.Run("click ManagementManager.OnStopManagingBuildingClicked");
        return game.StartDay();
    }

    /// <summary>Mission 1's first day, with its ramen shop.</summary>
    private static TestGame Mission1Day()
    {
        var game = new TestGame().StartMission1().BuildThirdCard();
        game.Run("click ManagementManager.OnStopManagingBuildingClicked");
        return game.StartDay();
    }

    [Fact]
    public void DayBringsVillagersWhoShopUntilTheyAllLeave()
    {
        var game = Mission1Day();
        game.Run("wait 2");
        // After two seconds at least one villager is moving; its position is kept to prove it
        // moves during the next half second.
        Villager villager = Commands.All<Villager>().First(v => v.State == EVillagerState.Moving);
        Vector3 position = villager.transform.position;
        Assert.Contains("gameStateText: The day goes on.", game.Run("wait 0.5", "show"));
        Assert.NotEqual(position, villager.transform.position);
        Assert.True(VillagersManager.CurrentVillagersCount > 0);

        // A villager stopped by a click near the end keeps the day going past its time.
        while (DaytimeManager.DayProgress < 0.9f)
            game.Run("wait 0.25");
        game.Run("click Villager.OnPointerDown", "wait 4");
        // DayProgress stops at exactly 1 rather than running over, and the state stays Daytime
        // while the villager is held.
        Assert.Equal(1, DaytimeManager.DayProgress);
        Assert.Equal(EGameState.Daytime, GameManager.GameState);
        // The second click releases the villager, so the day can end and every villager leaves.
        game.Run("click Villager.OnPointerDown");
        game.EndDay();
        Assert.Equal(EGameState.DailyReport, GameManager.GameState);
        Assert.Equal(0, VillagersManager.RemainingVillagersCount);
        Assert.True(DailyStatsManager.CompletedStats.Money.Shops > 0);
        // Checks the report's total against the money actually held, so any day income left out of
        // Money.Total would break this.
        Assert.Equal(30 + DailyStatsManager.CompletedStats.Money.Total, MoneyManager.Money);
        Assert.Contains($"_moneyShopsStat/_valueText: ${DailyStatsManager.CompletedStats.Money.Shops}", game.Show());
        Assert.True(SatisfactionManager.ClampedSatisfaction > 0);
    }

    [Fact]
    public void TrashTanukiAndThoughtsRespondToClicks()
    {
        var game = Mission1Day();
        // Waits up to 10 seconds for trash; clicking it and then the hidden object pays
        // MoneyPerTrash and MoneyPerTanuki within a single run.
        Assert.NotNull(WaitFor<Trash>(game, 10));
        int money = MoneyManager.Money;
        game.Run("click Trash.OnPointerDown", "click HiddenObject.OnPointerDown");
        Assert.Equal(money + GameParameters.MoneyPerTrash + GameParameters.MoneyPerTanuki, MoneyManager.Money);
        Assert.Equal(1, GameStatsManager.TrashClicked);
        Assert.Null(TestGame.Find<HiddenObject>());
        Assert.NotEmpty(Commands.All<Cloud>());

        Villager villager = Commands.All<Villager>().First(v => v.isActiveAndEnabled && v.State == EVillagerState.Moving);
        // The index counts only active villagers, the same list the click's #index is matched
        // against here.
        int index = Commands.All<Villager>().Where(v => v.isActiveAndEnabled).ToList().IndexOf(villager);
        string shown = game.Run($"click Villager#{index}.OnPointerDown", "show");
        Assert.Equal(EVillagerState.Discussing, villager.State);
        Assert.Contains("ThoughtBubble/Thought: ", shown);
        // A second click on the same villager closes its thought and ends the discussion.
        Assert.DoesNotContain("ThoughtBubble/Thought: ", game.Run($"click Villager#{index}.OnPointerDown", "show"));
        Assert.NotEqual(EVillagerState.Discussing, villager.State);

        game.EndDay();
        Assert.Contains("_trashDisplay/_valueText: 1", game.Show());
        Assert.Contains("_tanukiDisplay/_valueText: 1", game.Show());
        // The tanuki found during the day gives a shop hint once the report is ended and the next
        // day loads.
        Assert.Contains("ShopHint/Title: A tanuki tells you a secret!", game.Run("click ReportManager.OnEndButtonClicked", "wait 3", "show"));
    }

    [Fact]
    public void SandboxCatsBikesAndASavedThought()
    {
        var game = new TestGame();
        // With villager pause on, a villager showing a thought stops the game: timeScale reads 0
        // while the thought is open and returns to 3, the very fast speed StartDay set, once the
        // villager is clicked again.
        game.Run("click MenuPanelMain.OnSettingsPanelButtonClicked", "wait 1", "click MenuPanelSettings.OnToggleVillagerPause on",
            "click MenuPanelSettings.OnButtonBackToMainClicked", "wait 1");
        ClickEach(SandboxDay(game), "Bike", "Cat");
        Assert.Equal(1, GameStatsManager.BikesClicked);
        Assert.Equal(1, GameStatsManager.CatsClicked);
        Assert.Equal(GameParameters.SatisfactionPerCat, SatisfactionManager.SatisfactionCats);

        for (int i = 0; TestGame.Find<ThoughtSaveButton>() == null; i++)
        {
            // Villagers are clicked until one thinks about a shop, which is when the save button
            // appears; one whose thought has no save button is clicked again to close it before
            // the next try, with 40 tries as the limit.
            Assert.True(i < 40, "no villager thought about a shop");
            game.Run("click Villager.OnPointerDown");
            if (TestGame.Find<ThoughtSaveButton>() == null)
                game.Run("click Villager.OnPointerDown", "wait 0.5");
        }
        Assert.Equal(0, Time.timeScale);
        game.Run("click ThoughtSaveButton.OnSaveButtonClicked");
        Assert.Single(DailyStatsManager.OpenStats.SavedThoughts);
        // A second save of the same thought is refused.
        Assert.StartsWith("refused", game.Run("click ThoughtSaveButton.OnSaveButtonClicked"));
        game.Run("click Villager.OnPointerDown");
        Assert.Equal(3, Time.timeScale);
    }

    [Fact]
    public void SpeedButtonsAndKeysSetTheTimeScaleAndPHidesTheHud()
    {
        var game = Mission1Day();
        Assert.Contains("Speed/Text: x2", game.Run("click HUDManager.OnSpeedButtonFastClicked", "show"));
        Assert.Equal(2, Time.timeScale);
        game.Run("click HUDManager.OnSpeedButtonPauseClicked");
        Assert.Equal(0, Time.timeScale);
        // The clock is compared as text after a second of paused frames, so any drift fails the
        // check.
        string clock = DaytimeManager.DayProgress.ToString();
        game.Run("wait 1");
        Assert.Equal(clock, DaytimeManager.DayProgress.ToString());
        game.Run("click HUDManager.OnSpeedButtonVeryFastClicked");
        Assert.Equal(3, Time.timeScale);
        game.Run("click HUDManager.OnSpeedButtonNormalClicked");
        Assert.Equal(1, Time.timeScale);

        // Space pauses; Escape from the pause returns to normal speed.
        game.Run("key Space");
        Assert.Equal(EdaytimeSpeedName.Paused, TimeManager.GetCurrentSpeedName());
        game.Run("key Escape");
        Assert.Equal(EdaytimeSpeedName.Normal, TimeManager.GetCurrentSpeedName());
        game.Run("key Alpha2");
        Assert.Equal(2, Time.timeScale);
        game.Run("key Alpha1");
        Assert.Equal(1, Time.timeScale);
        game.Run("key Alpha3");
        Assert.Contains("Speed/Text: x3", game.Show());

        // P toggles the HUD: the first press hides its canvas, and the second shows it again with
        // the speed label still at x3.
        Assert.DoesNotContain("HUD/Canvas", game.Run("key P", "show"));
        Assert.Contains("HUD/Canvas/Speed/Text: x3", game.Run("key P", "show"));
    }

    [Fact]
    public void ReportTabsThenTheTransitionStartsASavedNextDay()
    {
        var game = Mission1Day().EndDay();
        Assert.Contains("Report/Screen/Overall/", game.Show());
        // Each tab button shows its own section and hides the one shown before.
        string shops = game.Run("click ReportManager.OnShopsButtonClicked", "show");
        Assert.Contains("Shops/shopReport1/_buildingTypeName: Ramen", shops);
        Assert.Contains("Shops/shopReport1/ShopName/InputField/Text: " + ShopsManager.Shops[0].DisplayName, shops);
        Assert.DoesNotContain("Report/Screen/Overall/", shops);
        Assert.Contains($"Shops/_totalSalesText: ${DailyStatsManager.CompletedStats.Money.Shops}", shops);
        string satisfaction = game.Run("click ReportManager.OnSatisfactionButtonClicked", "show");
        Assert.Contains($"Satisfaction/_overralValue/_valueText: {SatisfactionManager.ClampedSatisfaction}%", satisfaction);
        Assert.DoesNotContain("Report/Screen/Shops/", satisfaction);
        Assert.Contains("Report/Screen/Overall/", game.Run("click ReportManager.OnOverallButtonClicked", "show"));
        // Left on the shops tab, for the next opening.
        game.Run("click ReportManager.OnShopsButtonClicked");

        // Ending the report shows the day transition for day 2 with the day's hint; two seconds
        // later management begins.
        string transition = game.Run("click ReportManager.OnEndButtonClicked", "wait 0.5", "show");
        Assert.Contains("DayTransition/Screen/textDay: 2", transition);
        Assert.Contains("DayTransition/Screen/textHint: " + DailyStatsManager.CompletedStats.DailyHint, transition);
        Assert.DoesNotContain("Report/Screen", transition);
        game.Run("wait 2");
        Assert.Equal(EGameState.Management, GameManager.GameState);
        Assert.Contains("HUD/Canvas/dayText: 2", game.Show());
        Assert.StartsWith("not shown", game.Run("click ReportManager.OnShopsButtonClicked"));
        // Opened again, the report is on Overall and one click shows the shops.
        Assert.Contains("Report/Screen/Shops/", game.Run("click HUDManager.OnReportButtonClicked", "click ReportManager.OnShopsButtonClicked", "show"));

        // Restarting and continuing loads the save: day 2 and the single shop prove that the end
        // of day 1 was saved.
        game.Restart().Run("click MenuPanelMain.OnContinueButtonClicked", "wait 4");
        Assert.Equal(2, GameManager.Day);
        Assert.Single(ShopsManager.Shops);
    }

    [Fact]
    public void AchievementsCountThroughSteam()
    {
        // One click on each of the four items; each stat then reads 1, the tanuki achievement
        // unlocks on its first find, and the trash achievement stays locked after a single trash.
        ClickEach(SandboxDay(), "Trash", "HiddenObject", "Bike", "Cat");
        foreach (string stat in new[] { "STAT_TRASH", "STAT_BIKERS", "STAT_CATS" })
            Assert.True(SteamUserStats.GetStat(stat, out int value) && value == 1, stat);
        Assert.True(SteamUserStats.GetAchievement("ACHIEVEMENT_TANUKI", out bool tanuki) && tanuki);
        Assert.True(SteamUserStats.GetAchievement("ACHIEVEMENT_TRASH", out bool trash) && !trash);
    }

    [Fact]
    public void MusicCrossfadesIntoTheDayAndSoundsPlay()
    {
        var game = new TestGame().StartMission1().BuildThirdCard();
        game.Run("click ManagementManager.OnStopManagingBuildingClicked");
        // The music manager has several audio sources, so the track is picked by its clip name.
        AudioSource Track(EMusicName name) => Commands.All<MusicManager>().First().GetComponents<AudioSource>().First(s => s.clip.name == name.ToString());
        Assert.Equal(0.3f, Track(EMusicName.MusicBase).volume, 3);
        Assert.Equal(0, Track(EMusicName.MusicMid).volume);

        game.Run("click ManagementManager.OnStartDayButtonClicked");
        float base1 = Track(EMusicName.MusicBase).volume, mid1 = Track(EMusicName.MusicMid).volume;
        // Right after the start click both tracks are part way through the crossfade; a second
        // later MusicMid has taken the full 0.3 and MusicBase is silent.
        Assert.InRange(base1, 0.01f, 0.29f);
        Assert.InRange(mid1, 0.01f, 0.29f);
        game.Run("wait 1");
        Assert.Equal(0, Track(EMusicName.MusicBase).volume);
        Assert.Equal(0.3f, Track(EMusicName.MusicMid).volume, 3);
        Assert.Equal(0, Track(EMusicName.MusicExcited).volume);

        game.SkipDialogue();
        // Eight W presses zoom in, and the zoom ratio then enters the crowd volume below.
        game.Run("wait 2", "key W", "key W", "key W", "key W", "key W", "key W", "key W", "key W");
        // At a fixed zoom the crowd follows the villagers who come and go.
        int villagers = VillagersManager.CurrentVillagersCount;
        // Waits up to 30 seconds for the villager count to change, so the volume is checked
        // against a count it had to follow.
        for (int i = 0; i < 30 && VillagersManager.CurrentVillagersCount == villagers; i++) game.Run("wait 1");
        Assert.NotEqual(villagers, VillagersManager.CurrentVillagersCount);
        // Crowd volume is count / 20 × (ZoomedRatio − 0.5) × 0.3; for example, 10 villagers at a
        // ratio of 1 give 10 / 20 × 0.5 × 0.3 = 0.075.
        Assert.Equal(VillagersManager.CurrentVillagersCount / 20f * (CameraMover.ZoomedRatio - 0.5f) * 0.3f, Track(EMusicName.AmbianceCrowd).volume, 4);

        Assert.NotNull(WaitFor<Trash>(game, 20));
        game.Run("click Trash.OnPointerDown");
        // Finds the source now playing the Trash clip; idle sources may have no clip, hence the
        // null-conditional.
        AudioSource trash = Commands.All<SoundsParameters>().First().GetComponents<AudioSource>().First(s => s.clip?.name == "Trash" && s.isPlaying);

        // The game's settings set the mixers that the music and the sounds play through.
        game.Run("click HUDManager.OnSettingsButtonClicked", "click MiniMenuPanel.OnGameSettingsButtonClicked",
            "click MenuPanelSettings.OnMusicDownClicked", "click MenuPanelSettings.OnSoundsDownClicked");
        // One step down on each slider sets its mixer parameter to -15.
        Assert.True(Track(EMusicName.MusicMid).outputAudioMixerGroup.audioMixer.GetFloat("MusicVolume", out float music) && music == -15);
        Assert.True(trash.outputAudioMixerGroup.audioMixer.GetFloat("SoundsVolume", out float sounds) && sounds == -15);
    }

    [Fact]
    public void CameraMovesAndZoomsUnlessAManagedBuildingLocksIt()
    {
        var game = new TestGame().StartMission1().BuildThirdCard();
        Vector3 shop = Camera.main.transform.position;
        // Building moves the camera onto the new shop, away from (0, 0.5, -10), and opens its
        // recipe window.
        Assert.NotEqual(new Vector3(0, 0.5f, -10), shop);
        Assert.Contains("ShopRecipeWindow", game.Show());
        // The first LeftArrow only closes the recipe window; the camera moves on the second.
        game.Run("key LeftArrow");
        Assert.Equal(shop, Camera.main.transform.position);
        Assert.DoesNotContain("ShopRecipeWindow", game.Show());

        game.Run("key LeftArrow");
        Assert.True(Camera.main.transform.position.x < shop.x);
        Vector3 left = Camera.main.transform.position;
        game.Run("key D", "key D");
        Assert.True(Camera.main.transform.position.x > left.x);
        float size = Camera.main.orthographicSize;
        // W zooms in by shrinking the orthographic size; two S presses bring ZoomedRatio back to
        // 0, not below.
        game.Run("key W");
        Assert.True(CameraMover.ZoomedRatio > 0);
        Assert.True(Camera.main.orthographicSize < size);
        game.Run("key S", "key S");
        Assert.Equal(0, CameraMover.ZoomedRatio);
    }

    [Fact]
    public void TooltipsShowOnHoverAndTheCursorFollowsItsSettings()
    {
        var game = new TestGame().StartSandbox();
        // TooltipOnHover#1 is the second hover target, the one for elderly people.
        Assert.Contains("Tooltips/Tooltip/Text: Young people", game.Run("click TooltipOnHover.OnPointerEnter", "show"));
        Assert.DoesNotContain("Tooltips/Tooltip", game.Run("click TooltipOnHover.OnPointerExit", "show"));
        Assert.Contains("Tooltips/Tooltip/Text: Elderly people", game.Run("click TooltipOnHover#1.OnPointerEnter", "show"));

        Transform cursor = Commands.All<CursorManager>().First().transform.GetChild(0);
        Assert.Equal(Vector3.one, cursor.localScale);
        // The big cursor option scales the cursor's first child by 2.5 on every axis.
        game.Run("click HUDManager.OnSettingsButtonClicked", "click MiniMenuPanel.OnGameSettingsButtonClicked", "click MenuPanelSettings.OnToggleBigCursor on");
        Assert.Equal(new Vector3(2.5f, 2.5f, 2.5f), cursor.localScale);
        Input.SetMousePosition(new Vector3(120, 80, 0));
        game.Run("wait 0.1");
        // After 0.1 second the cursor sits at the mouse position set just before.
        Assert.Equal(new Vector3(120, 80, 0), cursor.position);

        game.Run("click MiniMenuPanel.OnGameSettingsCloseClicked", "click HUDManager.OnSettingsButtonClicked");
        game.Build(6);
        game.Run("click ManagementManager.OnStopManagingBuildingClicked");
        game.StartDay();
        ClickEach(game, "Cat");
        // Petting a cat sets the PetCat trigger on an animator under the cursor's parent.
        Assert.Contains("PetCat", cursor.parent.GetComponentInChildren<Animator>().Triggers);
    }

    [Fact]
    public void SatisfactionMovesThroughTheDayFromYesterdaysValue()
    {
        var game = Mission1Day();
        int start = SatisfactionManager.ClampedSatisfaction;
        game.Run("wait 3");
        int noon = SatisfactionManager.ClampedSatisfaction;
        int end = Mathf.RoundToInt(SatisfactionManager.TrueSatisfaction);
        // Satisfaction rises through the day: the start value, the value three seconds in, and the
        // rounded true value it heads for must be strictly increasing.
        Assert.True(start < noon && noon < end, $"{start} {noon} {end}");
        // The single ramen shop gives half the shop-diversity maximum.
        Assert.Equal(GameParameters.MaxSatisfactionShopDiversity / 2, SatisfactionManager.SatisfactionShopDiversity);

        game.EndDay().Run("click ReportManager.OnEndButtonClicked", "wait 3");
        game.ClosePopups();
        // The next day's HUD shows the value the previous day was heading for.
        Assert.Contains($"Satisfaction/_text: {end}%", game.Show());
        float beauty = SatisfactionManager.SatisfactionBeauty;
        game.Build(1);
        // The card one step right shows a beauty of 8; building it raises SatisfactionBeauty while
        // the shown satisfaction stays at the day's value.
        Assert.Contains("beautyText: 8", game.Show());
        Assert.True(SatisfactionManager.SatisfactionBeauty > beauty);
        Assert.Contains($"Satisfaction/_text: {end}%", game.Show());
    }

    [Fact]
    public void TheWasteServiceCleansTrashByItself()
    {
        var game = new TestGame().StartSandbox().Build(11);
        // The card eleven steps right offers the waste service; toggling it on and hiring makes it
        // active before the day starts.
        game.Run("click ServiceToggle.OnToggleClicked on", "click ServiceManagementWindow.OnHireButtonClicked");
        Assert.True(ServicesManager.IsServiceActive(EServiceName.Waste));
        game.StartDay();
        Trash trash = WaitFor<Trash>(game, 20);
        Assert.NotNull(trash);
        int money = MoneyManager.Money;
        game.Run("wait 2");
        // Within two seconds the trash is gone with no click counted: a tanuki worker is on the
        // street, and money has risen by at least one trash reward.
        Assert.DoesNotContain(trash, Commands.All<Trash>());
        Assert.Contains(Commands.All<StreetStuffSpriteOrderer>(), o => o.name.StartsWith(DataBuildings.TanukiWorker.name));
        Assert.True(MoneyManager.Money >= money + GameParameters.MoneyPerTrash);
        Assert.Equal(0, GameStatsManager.TrashClicked);
    }
}
