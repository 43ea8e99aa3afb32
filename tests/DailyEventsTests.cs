/*
 * Checks the daily events by forcing each one onto a chosen day of the builder sandbox and reading
 * what it leaves behind. SandboxWith replaces the sandbox mission data's fixed-day list with one
 * that holds only events of the wanted type. It then starts a fresh game, lets the caller play
 * while the event is still forced, and clears the list again. Money, residents, card prices, day
 * statistics and shop recipes are then compared with what a day without the event gives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class DailyEventsTests
{
    /// <summary>
    /// The builder sandbox started with that event forced on that day, as the mission data's fixed days force it, and played
    /// as asked while it is forced.
    /// </summary>
    private static TestGame SandboxWith(EDailyEventType type, int day = 1, Func<TestGame, TestGame> play = null)
    {
        MissionData data = GameAssets.Missions.First(m => m.Name == EMissionName.SandboxBuilder).Data;
        // The forced day holds the data's own events of that type, filtered from its DailyEvents
        // list, so each test runs against the sandbox data's real event values.
        GameAssets.Set(data, "_dailyEventsFixedDays", new[] { new DailyEventsFixedDayData { Day = day, DailyEvents = data.DailyEvents.Where(e => e.Type == type).ToArray() } });
        try
        {
            // Play runs inside the try because an event forced on a later day, such as day 2 in
            // the taste tests, only takes effect once the game reaches that day; with no play the
            // freshly started game is returned unchanged.
            return (play ?? (g => g))(new TestGame().StartSandbox());
        }
        finally
        {
            // Cleared in finally, even when play throws, because the data object comes from the
            // static mission list and the next game started from it would otherwise get the event
            // too.
            GameAssets.Set(data, "_dailyEventsFixedDays", Array.Empty<DailyEventsFixedDayData>());
        }
    }

    /// <summary>Opens the building selection on the card that many steps right of the first.</summary>
    private static string Card(TestGame game, int rights)
    {
        game.Run("click ManagementManager.OnNewBuildingButtonClicked");
        for (int i = 0; i < rights; i++)
            game.Run("click BuildingSelectionManager.OnSelectCardRightClicked");
        return game.Show();
    }

    [Fact]
    public void TheDaysNewsShowsInItsPopupAndPanel()
    {
        var game = new TestGame();
        game.Run("click MenuPanelMain.OnSandboxPanelButtonClicked", "wait 1", "click MenuPanelSandbox.OnSandboxBuilderStartButtonClicked", "wait 4");
        game.SkipDialogue();
        string popup = game.Run("click IntroOutroManager.OnStartButtonClicked", "wait 2", "show");
        DailyEventData news = DailyEventsManager.CurrentEvent;
        Assert.Contains("Popups/Popup/DailyNews/dailyNewsTitleText: " + news.Title, popup);
        Assert.Contains("Popups/Popup/DailyNews/dailyNewsDescriptionText: " + news.Description, popup);
        Assert.DoesNotContain("Popups/Popup", game.Run("click PopupManager.OnConfirmButtonClicked", "wait 1", "show"));

        string panel = game.Run("click HUDManager.OnDailyNewsButtonClicked", "show");
        Assert.Contains("NewsPanel/_titleText: " + news.Title, panel);
        Assert.Contains("NewsPanel/_dayText: 1", panel);
        Assert.DoesNotContain("NewsPanel", game.Run("click DailyNewsPanel.OnDailyNewsConfirmButtonClicked", "show"));
    }

    [Fact]
    public void EventsChangeMoneyResidentsAndBuildingPrices()
    {
        SandboxWith(EDailyEventType.MoneyChange);
        Assert.Equal(1030, MoneyManager.Money);

        SandboxWith(EDailyEventType.YoungBecomesOld);
        // 7 young and 9 old make the 16 in total, and all 9 old residents are found in the
        // buildings, so the event moves people between the types without losing any.
        Assert.Equal(7, StreetManager.People[EClientType.Young]);
        Assert.Equal(9, StreetManager.People[EClientType.Old]);
        Assert.Equal(16, StreetManager.TotalPeople);
        Assert.Equal(9, StreetManager.Buildings.Sum(b => b.People.GetValueOrDefault(EClientType.Old)));

        var game = SandboxWith(EDailyEventType.BuildingsPriceBonusPercentage);
        string house = Card(game, 0);
        // 20% off the house's full $20 (shown by the type-bonus game below) gives 20 × 0.8 = 16.
        Assert.Contains("costText: $16", house);
        Assert.Contains("discountText: -20%", house);

        game = SandboxWith(EDailyEventType.BuildingTypePriceBonusPercentage);
        house = Card(game, 0);
        Assert.Contains("costText: $20", house);
        Assert.DoesNotContain("discountText", house);
        // The selection that Card opened is still on screen, so five more right clicks reach the
        // Boba card, the only one the type bonus applies to.
        string boba = game.Run(Enumerable.Repeat("click BuildingSelectionManager.OnSelectCardRightClicked", 5).Append("show").ToArray());
        Assert.Contains("nameText: Boba", boba);
        Assert.Contains("discountText: -30%", boba);
    }

    [Fact]
    public void DayBonusesAddBikesCatsClientsTrashAndCheaperFeelingPrices()
    {
        (int bikes, int cats, int young, int old, int trash, int priceGrade, int profit, int oldPriceGrade) Day(EDailyEventType type)
        {
            var game = SandboxWith(type).Build(6);
            game.Run("click ManagementManager.OnStopManagingBuildingClicked");
            game.StartDay().EndDay();
            DailyStats stats = DailyStatsManager.CompletedStats;
            ShopStats shop = stats.Shops.ShopStats.Single();
            ClientTypeShopStats young = shop.GetClientTypeStats(EClientType.Young);
            return (stats.Activities.BikesTotal, stats.Activities.CatsTotal, young.ClientsCount, shop.GetClientTypeStats(EClientType.Old).ClientsCount,
                stats.Activities.TrashTotal, young.PriceGrade, young.ProfitPerClient, shop.GetClientTypeStats(EClientType.Old).PriceGrade);
        }

        // The upgrades discount serves as the baseline: nothing in these days buys an upgrade, so
        // its figures stand for a day with no bonus.
        var plain = Day(EDailyEventType.UpgradesPriceBonusPercentage);
        // Without this guard the doubling checks would pass with no bikes or cats at all, since 2
        // × 0 = 0.
        Assert.True(plain.bikes > 0 && plain.cats > 0);
        Assert.Equal(2 * plain.bikes, Day(EDailyEventType.BikesBonusPercentage).bikes);
        Assert.Equal(2 * plain.cats, Day(EDailyEventType.CatsBonusPercentage).cats);
        var all = Day(EDailyEventType.ClientsBonusPercentage);
        Assert.Equal((plain.young + 1, plain.old + 1), (all.young, all.old));
        var old = Day(EDailyEventType.ClientsOfClientTypeBonusPercentage);
        Assert.Equal((plain.young, plain.old + 1), (old.young, old.old));
        // The card six steps right is a ramen shop, the only shop here, so a bonus for that shop
        // type reaches both client types, as the all-clients bonus does.
        var ramen = Day(EDailyEventType.ClientsInShopTypeBonusPercentage);
        Assert.Equal((plain.young + 1, plain.old + 1), (ramen.young, ramen.old));
        Assert.True(Day(EDailyEventType.TrashBonusPercentage).trash > plain.trash);
        var payDay = Day(EDailyEventType.ProfitShiftForClientTypeValue);
        Assert.True(payDay.priceGrade > plain.priceGrade);
        // The shift changes how good the price feels to clients, not what the shop earns from each
        // one.
        Assert.Equal(plain.profit, payDay.profit);
        // Only the event's client type feels the shift.
        Assert.Equal(plain.oldPriceGrade, payDay.oldPriceGrade);
    }

    [Fact]
    public void TasteChangesRedrawOnlyTheirClientTypesRecipes()
    {
        (string young, string old) before = default;
        string Recipe(EClientType client) => string.Join(",", ShopsManager.GetPerfectRecipe(EBuildingType.ShopRamen, client).Select(i => i.Key + "=" + i.Value));
        // Forces the event on day 2, plays day 1 to its report, records the recipes there, then
        // ends the report so that day 2 begins; the assert confirms the forced event is the
        // current one.
        void Day2(EDailyEventType type) => SandboxWith(type, 2, game =>
        {
            game.Build(6).StartDay().EndDay();
            before = (Recipe(EClientType.Young), Recipe(EClientType.Old));
            game.Run("click ReportManager.OnEndButtonClicked", "wait 3");
            Assert.Equal(type, DailyEventsManager.CurrentEvent.Type);
            return game;
        });

        // These asserts show that the data's all-shops taste event is for Young and its shop-type
        // event is for Old; each pair also proves that the other client type's recipe was kept.
        Day2(EDailyEventType.TasteChangeInAllShopsForClientType);
        Assert.NotEqual(before.young, Recipe(EClientType.Young));
        Assert.Equal(before.old, Recipe(EClientType.Old));

        Day2(EDailyEventType.TasteChangeInShopTypeForClientType);
        Assert.Equal(before.young, Recipe(EClientType.Young));
        Assert.NotEqual(before.old, Recipe(EClientType.Old));
    }
}
