/*
 * Tests building management by driving the game through TestGame's text commands ("click", "wait",
 * "key") and checking the screen text from Show, the strings that Run returns and the game's
 * static managers. The helpers Builder, Place, Hire, RunDay and SetRecipe build up each test in
 * order: start Sandbox Builder, place buildings from the selection carousel, hire services at an
 * office, play one day and set shop recipes. Each test starts its own TestGame. The tests read
 * shared state straight from managers such as MoneyManager, StreetManager and ShopsManager. They
 * address buildings as Building#n, where n is the index in StreetManager.Buildings. Index 4 is
 * always the first building placed after the four starting houses.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Building selection, customization, shop management, services, upgrades and demolition in
/// Sandbox Builder: $1000, four houses (16 people, beauty 4), every building and service.
/// </summary>
public class ManagementTests
{
    /// <summary>From the menu into Sandbox Builder's first management phase.</summary>
    internal static TestGame Builder(int seed = 1) => new TestGame(seed: seed).StartSandbox();

    /// <summary>Chooses the card of that type (cards follow EBuildingType) and ends its customization.</summary>
    internal static Building Place(TestGame game, EBuildingType type)
    {
        // Stopping management first closes any building window left open by an earlier step, so
        // this helper works after another Place or Hire. The wait gives the selection screen time
        // to open before the cards are clicked.
        game.Run("click ManagementManager.OnStopManagingBuildingClicked", "click ManagementManager.OnNewBuildingButtonClicked", "wait 1");
        // Assumes the carousel opens on the card whose EBuildingType value is 0. Each right arrow
        // moves one card on, so (int)type clicks reach the card wanted.
        for (int i = 0; i < (int)type; i++)
            game.Run("click BuildingSelectionManager.OnSelectCardRightClicked");
        // Choosing the card enters customization. Ending it right away keeps the default look and
        // places the building, which leaves it under management.
        game.Run("click BuildingSelectionManager.OnChooseCardClicked", "wait 1", "click BuildingCustomizationManager.OnEndButtonClicked", "wait 1");
        // Read after the placement has finished, so it is the building just placed and not an
        // earlier one.
        return StreetManager.LastPlacedBuilding;
    }

    /// <summary>Places a tanuki office and hires the services given through its window.</summary>
    internal static void Hire(TestGame game, params EServiceName[] services)
    {
        Building office = Place(game, EBuildingType.ServiceBuilding);
        // The office is found by its index in StreetManager.Buildings. Its service button opens
        // the services window even though Place left the office under management.
        game.Run("click ManagementManager.OnStopManagingBuildingClicked", $"click Building#{StreetManager.Buildings.IndexOf(office)}.OnServiceButtonClicked");
        foreach (EServiceName service in services)
            game.Run($"click ServiceToggle#{(int)service}.OnToggleClicked on", "click ServiceManagementWindow.OnHireButtonClicked");
        game.Run("click ManagementManager.OnStopManagingBuildingClicked");
    }

    private static int Count(string screen, string text) => screen.Split('\n').Count(l => l.Contains(text));

    /// <summary>
    /// Starts the day at full speed, ends its report and the next day's popups; returns the screen
    /// shown when the next day began.
    /// </summary>
    internal static string RunDay(TestGame game, params string[] during)
    {
        // The wait lets the day begin before the speed key is pressed.
        game.Run("click ManagementManager.OnStopManagingBuildingClicked", "click ManagementManager.OnStartDayButtonClicked", "wait 1", "key Alpha3");
        // Commands that must happen during the day itself, such as clicking the hidden tanuki.
        game.Run(during);
        // Polls at most 60 times, two seconds each. If the report never comes, the loop simply
        // ends and the helper goes on regardless.
        for (int i = 0; i < 60 && GameManager.GameState != EGameState.DailyReport; i++)
            game.Run("wait 2");
        game.Run("click ReportManager.OnEndButtonClicked", "wait 3");
        // Captured before ClosePopups, so the next day's popups, such as the tanuki hint, appear
        // in the returned text.
        string screen = game.Show();
        game.ClosePopups();
        return screen;
    }

    /// <summary>Clicks the open recipe window's ingredient buttons until the recipe is the one given.</summary>
    private static void SetRecipe(TestGame game, ShopRecipe shop, System.Collections.Generic.Dictionary<EIngredientName, int> recipe)
    {
        // Selector i belongs to ingredient i in the shop data's order, which is why the loop goes
        // by index and not by name.
        for (int i = 0; i < shop.Data.Ingredients.Length; i++)
        {
            EIngredientName name = shop.Data.Ingredients[i].Name;
            // Clicks plus or minus toward the target and stops as soon as the quantity matches.
            // After ten clicks it gives up, for example when a click is refused.
            for (int n = 0; n < 10 && shop.IngredientsQuantity[name] != recipe[name]; n++)
                game.Run($"click IngredientSelector#{i}.{(shop.IngredientsQuantity[name] < recipe[name] ? "OnPlus" : "OnMinus")}ButtonClicked");
        }
    }

    /// <summary>
    /// The carousel shows one card and previews its building on the street. The arrows wrap around.
    /// A card whose people requirement is unmet can't be chosen. Closing removes the preview.
    /// Placing a house changes money, beauty and people by the card's values.
    /// </summary>
    [Fact]
    public void BuildingSelectionBrowsesPreviewsAndPlaces()
    {
        TestGame game = Builder();
        game.Run("click ManagementManager.OnNewBuildingButtonClicked", "wait 1");
        string screen = game.Show();
        Assert.Equal(1, Count(screen, "/nameText:"));
        Assert.Contains("nameText: House", screen);
        Assert.Contains("peopleText: +4 people", screen);
        Assert.Contains("mostlyText: Mostly", screen);
        Assert.Contains("costText: $20", screen);
        // The card's building stands previewed on the street, not yet placed.
        Assert.Equal(5, Commands.All<Building>().Count(b => b.gameObject.activeInHierarchy));
        // The preview is active in the scene but not listed among the street's buildings.
        Assert.Equal(4, StreetManager.Buildings.Count);

        game.Run("click BuildingSelectionManager.OnSelectCardLeftClicked");
        Assert.Contains("nameText: Tanuki Office", game.Show());
        game.Run("click BuildingSelectionManager.OnSelectCardRightClicked", "click BuildingSelectionManager.OnSelectCardRightClicked",
            "click BuildingSelectionManager.OnSelectCardRightClicked");
        screen = game.Show();
        // The shrine needs 20 people: 16 live here.
        Assert.Contains("nameText: Shrine", screen);
        Assert.Contains("requirementPeopleText: 20", screen);
        // Choosing the shrine is refused because 16 people are below its requirement of 20.
        Assert.StartsWith("refused", game.Run("click BuildingSelectionManager.OnChooseCardClicked"));

        game.Run("click BuildingCard.OnCloseButtonClicked", "wait 1");
        Assert.Equal(EGameState.Management, GameManager.GameState);
        // Closing the card hides the preview again, leaving only the four placed houses active.
        Assert.Equal(4, Commands.All<Building>().Count(b => b.gameObject.activeInHierarchy));

        Place(game, EBuildingType.HouseYoung);
        Assert.Equal(5, StreetManager.Buildings.Count);
        // The $20 house takes $1000 down to $980.
        Assert.Equal(980, MoneyManager.Money);
        // Beauty goes from the starting 4 to 5, so the house adds 1.
        Assert.Equal(5, StreetManager.Beauty);
        // 16 people plus the card's 4 make 20.
        Assert.Equal(20, StreetManager.TotalPeople);
        Assert.Contains("moneyText: $980", game.Show());

        // A mission with no buildings: the left arrow keeps an empty selection.
        MissionData data = GameAssets.Missions.First(m => m.Name == EMissionName.SandboxBuilder).Data;
        BuildingData[] buildings = data.BuildingsData;
        // Replaces the private field of the shared mission asset by name, so the change can reach
        // later tests. The finally block puts the original array back even if the assertion fails.
        GameAssets.Set(data, "_buildingsData", new BuildingData[0]);
        try
        {
            game.Run("click ManagementManager.OnStopManagingBuildingClicked", "click ManagementManager.OnNewBuildingButtonClicked", "wait 1");
            // With an empty card list, the left arrow must not raise an error. The test checks
            // only that the returned text doesn't mention one.
            Assert.DoesNotContain("error", game.Run("click BuildingSelectionManager.OnSelectCardLeftClicked"));
        }
        finally
        {
            GameAssets.Set(data, "_buildingsData", buildings);
        }
    }

    /// <summary>
    /// Choosing the first card (House) enters customization with Roof and Walls choices. Toggles
    /// set the customization flags and switch the matching building parts. Later the customization
    /// sign works only once the Custo service is hired, and each use is counted as a repaint.
    /// </summary>
    [Fact]
    public void CustomizationSetsFlagsAndPartsAndCountsRepaints()
    {
        TestGame game = Builder();
        game.Run("click ManagementManager.OnNewBuildingButtonClicked", "wait 1", "click BuildingSelectionManager.OnChooseCardClicked", "wait 1");
        Assert.Equal(EGameState.BuildingCustomization, GameManager.GameState);
        string screen = game.Show();
        Assert.Contains("_nameText: Roof", screen);
        Assert.Contains("_nameText: Walls", screen);

        // Roof options are buttons 0-2, walls 3-5.
        game.Run("click CustomizationOptionButton#1.OnToggleClicked on", "click CustomizationOptionButton#5.OnToggleClicked on");
        CustomizableBuilding house = StreetManager.LastPlacedBuilding.CustomizableBuilding;
        Assert.Equal(1, house.GetFlag(ECustomizationFlag.Roof));
        // Walls button 5 is the third walls option (5 - 3 = 2), and it is stored under the
        // ColorBase flag.
        Assert.Equal(2, house.GetFlag(ECustomizationFlag.ColorBase));
        BuildingPart[] parts = Commands.Walk<BuildingPart>(house.transform).Where(p => p.gameObject.activeSelf).ToArray();
        // Only the base and the two chosen parts stay active, in this order.
        Assert.Equal(new[] { "Base", "Roof1", "Walls2" }, parts.Select(p => p.name));

        game.Run("click BuildingCustomizationManager.OnEndButtonClicked", "wait 1");
        Assert.Equal(EGameState.Management, GameManager.GameState);
        Assert.DoesNotContain("_nameText: Roof", game.Show());

        // The sign shows only with the customization service; each use counts a repaint.
        Assert.StartsWith("not shown", game.Run("click Building.OnCustomizationButtonClicked"));
        // Hire places a tanuki office and buys Custo. After that, the same button is shown and
        // enters customization.
        Hire(game, EServiceName.Custo);
        game.Run("click Building.OnCustomizationButtonClicked");
        Assert.Equal(EGameState.BuildingCustomization, GameManager.GameState);
        Assert.Equal(1, GameStatsManager.RepaintedCount);
    }

    /// <summary>
    /// A new boba shop opens its recipe window: cost $6, price $11, profit $5, named Boba. An
    /// ingredient added raises both cost and price, so the profit stays the same. The price buttons
    /// change only the profit. The name can be edited once after each press of the edit button.
    /// </summary>
    [Fact]
    public void RecipeShopWindowChangesIngredientsPriceAndName()
    {
        TestGame game = Builder();
        ShopRecipe shop = (ShopRecipe)Place(game, EBuildingType.ShopBoba).Shop;
        string screen = game.Show();
        Assert.Contains("_productNameText: Customize your bubble tea", screen);
        Assert.Contains("Ingredient0/_nameText: tea", screen);
        Assert.Contains("ShopRecipeWindow/_costText: $6", screen);
        Assert.Contains("ShopRecipeWindow/_priceText: $11", screen);
        Assert.Contains("ShopRecipeWindow/_profitText: $5", screen);
        Assert.Contains("InputField/Text: Boba", screen);

        // A tapioca ($2) more raises cost and price alike.
        game.Run("click IngredientSelector#2.OnPlusButtonClicked");
        screen = game.Show();
        Assert.Contains("Ingredient2/_valueText: 2", screen);
        Assert.Contains("ShopRecipeWindow/_costText: $8", screen);
        Assert.Contains("ShopRecipeWindow/_priceText: $13", screen);
        // Each unit of an ingredient shows one visual, so two tapioca give two active visuals.
        Assert.Equal(2, Commands.All<RecipeIngredientVisual>().Count(v => v.Ingredient == EIngredientName.Tapioca && v.gameObject.activeInHierarchy));

        // Lowering the price by $1 leaves the cost alone, so the profit falls from $5 to $4.
        game.Run("click ShopRecipeManagementWindow.OnMinusButtonClicked");
        Assert.Contains("ShopRecipeWindow/_profitText: $4", game.Show());
        Assert.Equal(4, shop.ProductProfit);

        // The name is locked until the edit button opens it.
        Assert.StartsWith("refused", game.Run("click ShopNameDisplay.OnEndEdit Tea Time"));
        game.Run("click ShopNameDisplay.OnEditButtonClicked", "click ShopNameDisplay.OnEndEdit Tea Time");
        Assert.Equal("Tea Time", shop.DisplayName);
        Assert.Contains("InputField/Text: Tea Time", game.Show());
        Assert.StartsWith("refused", game.Run("click ShopNameDisplay.OnEndEdit Other"));
    }

    /// <summary>
    /// A konbini holds at most three articles, kept in the order they were chosen. Each filled slot
    /// shows its article's cost, price and profit, and the slot's plus button raises the price.
    /// Unselecting an article moves the ones after it forward, and the next article chosen goes to
    /// the end.
    /// </summary>
    [Fact]
    public void SelectionShopWindowSelectsUpToThreeAndPricesThem()
    {
        TestGame game = Builder();
        ShopSelection shop = (ShopSelection)Place(game, EBuildingType.ShopKonbini).Shop;
        game.Run("click ArticleSelector#0.OnPlusButtonClicked", "click ArticleSelector#2.OnPlusButtonClicked", "click ArticleSelector#4.OnPlusButtonClicked");
        // Selectors 0, 2 and 4 are the first, third and fifth articles in the konbini's data.
        Assert.Equal(new[] { EArticleName.Cafe, EArticleName.Noodles, EArticleName.Onigiri }, shop.SelectedArticles);
        Assert.StartsWith("refused", game.Run("click ArticleSelector#1.OnPlusButtonClicked"));
        string screen = game.Show();
        Assert.Contains("Slot1/Filled/nameText: Noodles", screen);
        Assert.Contains("Slot1/Filled/costText: $3", screen);
        Assert.Contains("Slot1/Filled/priceText: $5", screen);

        // Raising the Noodles price from $5 to $6 against a $3 cost gives a $3 profit.
        game.Run("click ArticleSlot#1.OnPlusButtonClicked");
        Assert.Contains("Slot1/Filled/profitText: $3", game.Show());
        Assert.Equal(6, shop.ArticlePrices[EArticleName.Noodles]);

        // Unselecting frees a place and the slots close up.
        game.Run("click ArticleSelector#0.OnMinusButtonClicked", "click ArticleSelector#1.OnPlusButtonClicked");
        // Cafe is removed and the others move up. CornDog, from selector 1, joins at the end.
        Assert.Equal(new[] { EArticleName.Noodles, EArticleName.Onigiri, EArticleName.CornDog }, shop.SelectedArticles);
        Assert.Contains("Slot0/Filled/nameText: Noodles", game.Show());
    }

    /// <summary>
    /// Over 50 refreshes of the bookstore's tastes, each client type likes exactly
    /// ArticlesLikedCount distinct articles, and the elderly's list is never wholly inside the
    /// young's list.
    /// </summary>
    [Fact]
    public void LikedArticlesAreDistinctAndDifferBetweenOldAndYoung()
    {
        Builder();
        for (int i = 0; i < 50; i++)
        {
            ShopsManager.RefreshSelections(EBuildingType.ShopBookstore);
            var young = ShopsManager.GetPerfectSelection(EBuildingType.ShopBookstore, EClientType.Young);
            var old = ShopsManager.GetPerfectSelection(EBuildingType.ShopBookstore, EClientType.Old);
            Assert.Equal(GameParameters.ArticlesLikedCount, young.Distinct().Count());
            Assert.Equal(GameParameters.ArticlesLikedCount, old.Distinct().Count());
            Assert.False(old.All(young.Contains));
        }
    }

    /// <summary>
    /// With seed 3, clicking the hidden tanuki during the day gives a hint about the konbini. The
    /// article it names is one of the liked articles of the hint's client type, compared by display
    /// name.
    /// </summary>
    [Fact]
    public void TheTanukiHintAtASelectionShopNamesALikedArticle()
    {
        TestGame game = Builder(seed: 3);
        Place(game, EBuildingType.ShopKonbini);
        RunDay(game, "wait 2", "click HiddenObject.OnPointerDown");
        ShopHintData hint = DailyStatsManager.CompletedStats.Shops.ShopHint;
        Assert.Equal(EBuildingType.ShopKonbini, hint.ShopType);
        Assert.Contains(hint.ArticleDisplayName, ShopsManager.GetPerfectSelection(EBuildingType.ShopKonbini, hint.ClientType).Select(GameData.GetArticleDisplayName));
    }

    /// <summary>
    /// Placing an office opens its services window on Recycling. Hiring takes the service's cost:
    /// $950 after the office, minus $30, leaves $920. Selecting Recipe shows its $60 cost without
    /// hiring it. The balance check is inclusive: $59 is refused and exactly $60 hires it, leaving
    /// $0.
    /// </summary>
    [Fact]
    public void ServicesWindowBrowsesAndHiresWhenMoneyAllows()
    {
        TestGame game = Builder();
        Place(game, EBuildingType.ServiceBuilding);
        string screen = game.Show();
        Assert.Contains("ServiceWindow/_nameText: Recycling Service", screen);
        Assert.Contains("NotBought/Cost: $30", screen);

        game.Run("click ServiceManagementWindow.OnHireButtonClicked");
        Assert.True(ServicesManager.IsServiceActive(EServiceName.Recycling));
        Assert.Equal(920, MoneyManager.Money);
        Assert.Contains("Bought/Text: Hired", game.Show());

        game.Run("click ServiceToggle#1.OnToggleClicked on");
        screen = game.Show();
        Assert.Contains("ServiceWindow/_nameText: Recipe Service", screen);
        Assert.Contains("NotBought/Cost: $60", screen);
        Assert.False(ServicesManager.IsServiceActive(EServiceName.Recipe));

        // $60 is enough for the $60 service, $59 is not.
        MoneyManager.ChangeMoney(59 - MoneyManager.Money);
        // Selecting Recycling and then Recipe brings Recipe back into the window after the balance
        // change.
        game.Run("click ServiceToggle#0.OnToggleClicked on", "click ServiceToggle#1.OnToggleClicked on");
        Assert.StartsWith("refused", game.Run("click ServiceManagementWindow.OnHireButtonClicked"));
        MoneyManager.ChangeMoney(1);
        game.Run("click ServiceToggle#0.OnToggleClicked on", "click ServiceToggle#1.OnToggleClicked on", "click ServiceManagementWindow.OnHireButtonClicked");
        Assert.True(ServicesManager.IsServiceActive(EServiceName.Recipe));
        Assert.Equal(0, MoneyManager.Money);
    }

    [Fact]
    public void UpgradeWindowOffersAndApplies()
    {
        TestGame game = Builder();
        Place(game, EBuildingType.ShopBoba);
        // Building#4 is the boba. Stopping management first frees its upgrade button.
        game.Run("click ManagementManager.OnStopManagingBuildingClicked", "click Building#4.OnUpgradeButtonClicked");
        string screen = game.Show();
        // The boba offers two upgrades: a $40 kitchen and a $20 beauty upgrade. With no sale on,
        // neither shows a discount.
        Assert.Contains("upgrade1TextPrice: $40", screen);
        Assert.Contains("upgrade1TextDetails: A bigger kitchen.", screen);
        Assert.Contains("upgrade2TextPrice: $20", screen);
        Assert.Contains("upgrade2TextEffects: +3 beauty", screen);
        Assert.DoesNotContain("DiscountText", screen);

        // The beauty upgrade raises beauty from 5 to 8 and leaves $950 after the $30 boba and the
        // $20 upgrade.
        game.Run("click UpgradeWindow.OnButton2Clicked", "wait 1");
        Assert.Equal(8, StreetManager.Beauty);
        Assert.Equal(950, MoneyManager.Money);
        // Once one upgrade is taken, the other is no longer offered. The building's Upgrade flag
        // records choice 2, and the upgrade button is hidden from then on.
        Assert.DoesNotContain("upgrade1TextPrice", game.Show());
        Assert.Equal(2, StreetManager.Buildings[4].CustomizableBuilding.GetFlag(ECustomizationFlag.Upgrade));
        Assert.StartsWith("not shown", game.Run("click Building#4.OnUpgradeButtonClicked"));
    }

    /// <summary>
    /// With Recycling hired, demolishing the boba shows a $15 refund. Cancelling keeps all six
    /// buildings: four houses, the boba and the office. Confirming pays the refund, removes the
    /// shop and moves the office into its place. A konbini is then placed and demolished, and a day
    /// is played. The saved game still holds the konbini's tastes when Sandbox Builder is
    /// continued.
    /// </summary>
    [Fact]
    public void DemolitionWithRecyclingRefundsAndClosesTheGap()
    {
        TestGame game = Builder();
        Building shop = Place(game, EBuildingType.ShopBoba);
        Hire(game, EServiceName.Recycling);
        Vector3 shopPosition = shop.transform.position;
        int money = MoneyManager.Money;

        game.Run("click Building#4.OnDemolishButtonClicked");
        Assert.Contains("DemolitionWindow/_earningsText: $15", game.Show());
        game.Run("click DemolitionWindow.OnCancelDemolition");
        Assert.Equal(6, StreetManager.Buildings.Count);

        game.Run("click Building#4.OnDemolishButtonClicked", "click DemolitionWindow.OnConfirmDemolition", "wait 1");
        Assert.Equal(money + 15, MoneyManager.Money);
        Assert.Equal(5, StreetManager.Buildings.Count);
        Assert.Empty(ShopsManager.Shops);
        // A destroyed Unity object converts to false, so this checks that the shop's Building was
        // destroyed.
        Assert.False(shop);
        // The office behind it moves up into its place.
        Assert.Equal(shopPosition.x, StreetManager.Buildings[4].transform.position.x, 3);
        Assert.Equal(shopPosition.y, StreetManager.Buildings[4].transform.position.y, 3);
        Assert.DoesNotContain("DemolitionWindow", game.Show());

        // The next day's save still holds the tastes of the demolished boba and konbini; continuing loads them.
        Place(game, EBuildingType.ShopKonbini);
        // The konbini is Building#5, after the boba's removal left the office at index 4.
        game.Run("click ManagementManager.OnStopManagingBuildingClicked", "click Building#5.OnDemolishButtonClicked", "click DemolitionWindow.OnConfirmDemolition", "wait 1");
        RunDay(game);
        // Restart returns a new TestGame, so the variable is replaced before going back through
        // the menu to continue the saved game.
        game = game.Restart();
        game.Run("click MenuPanelMain.OnSandboxPanelButtonClicked", "wait 1", "click MenuPanelSandbox.OnSandboxBuilderContinueButtonClicked", "wait 4");
        Assert.Equal(5, StreetManager.Buildings.Count);
        // Continuing starts at the intro with the saved five buildings.
        Assert.Equal(EGameState.Intro, GameManager.GameState);
        Assert.True(ShopsManager.HasPerfectSelections(EBuildingType.ShopKonbini));
    }

    /// <summary>
    /// The boba recipe is set to the young's perfect recipe and the Recipe service is hired.
    /// Clicking the hidden tanuki during the day then brings a hint on the next day. The shop
    /// window marks every selector as perfect, and the hint's quantity matches the perfect recipe
    /// of the hint's client type.
    /// </summary>
    [Fact]
    public void RecipeServiceShowsPerfectIngredientsAndTheTanukiHint()
    {
        TestGame game = Builder();
        ShopRecipe shop = (ShopRecipe)Place(game, EBuildingType.ShopBoba).Shop;
        SetRecipe(game, shop, ShopsManager.GetPerfectRecipe(EBuildingType.ShopBoba, EClientType.Young));
        Hire(game, EServiceName.Recipe);
        string nextDay = RunDay(game, "wait 2", "click HiddenObject.OnPointerDown");
        Assert.Contains("ShopHint/Title: A tanuki tells you a secret!", nextDay);

        game.Run("click Building#4.OnShopButtonClicked");
        // Every ingredient is perfect for the young clients who came yesterday.
        foreach (IngredientSelector selector in Commands.All<IngredientSelector>())
            Assert.Contains(Commands.Walk<PerfectIndicator>(selector.transform), p => p.gameObject.activeInHierarchy);
        ShopHintData hint = DailyStatsManager.CompletedStats.Shops.ShopHint;
        Assert.Equal(EBuildingType.ShopBoba, hint.ShopType);
        // The hint gives only the ingredient's display name, so the ingredient is found by
        // matching it. Single throws if no ingredient matches, or more than one.
        EIngredientName ingredient = shop.Data.Ingredients.Select(i => i.Name).Single(i => GameData.GetIngredientDisplayName(i) == hint.IngredientDisplayName);
        Assert.Equal(ShopsManager.GetPerfectRecipe(EBuildingType.ShopBoba, hint.ClientType)[ingredient], hint.PerfectQuantity);
        // The window's hint line shows the perfect quantity and then the ingredient's name.
        Assert.Contains($"HintAndThoughts/Hint/Ingredient: {hint.PerfectQuantity} {hint.IngredientDisplayName}", game.Show());
    }

    /// <summary>
    /// The profit is kept between $0 and $19. Removing the tea takes it from 1 to 0, and a second
    /// removal is refused. Price and cost both fall by $1 (11 to 10), so the profit stays at $5.
    /// From $5, fourteen rises reach the $19 maximum. Nineteen cuts reach $0, and one more is
    /// refused. At $0 the profit text is shown in the negative color.
    /// </summary>
    [Fact]
    public void PriceButtonsKeepProfitBetweenZeroAndTheMaximum()
    {
        TestGame game = Builder();
        ShopRecipe recipe = (ShopRecipe)Place(game, EBuildingType.ShopBoba).Shop;
        // Taking the tea ($1) away lowers the price with the cost: the profit stays, and no less than none.
        game.Run("click IngredientSelector#0.OnMinusButtonClicked");
        Assert.StartsWith("refused", game.Run("click IngredientSelector#0.OnMinusButtonClicked"));
        Assert.Equal(10, recipe.ProductPrice);
        Assert.Equal(5, recipe.ProductProfit);
        for (int i = 0; i < 14; i++) game.Run("click ShopRecipeManagementWindow.OnPlusButtonClicked");
        Assert.Equal(19, recipe.ProductProfit);
        Assert.StartsWith("refused", game.Run("click ShopRecipeManagementWindow.OnPlusButtonClicked"));
        for (int i = 0; i < 19; i++) game.Run("click ShopRecipeManagementWindow.OnMinusButtonClicked");
        Assert.Equal(0, recipe.ProductProfit);
        Assert.StartsWith("refused", game.Run("click ShopRecipeManagementWindow.OnMinusButtonClicked"));
        Assert.Equal(UIParameters.ColorNegative, Commands.All<TMPro.TMP_Text>().Single(t => t.name == "_profitText" && t.isActiveAndEnabled).color);

        ShopSelection selection = (ShopSelection)Place(game, EBuildingType.ShopKonbini).Shop;
        // The unindexed ArticleSelector and ArticleSlot reach the first selector and the first
        // slot, so Cafe is chosen.
        game.Run("click ManagementManager.OnStopManagingBuildingClicked", "click Building#5.OnShopButtonClicked", "click ArticleSelector.OnPlusButtonClicked");
        // Cafe starts at a $2 profit, so seventeen rises reach the same $19 maximum.
        for (int i = 0; i < 17; i++) game.Run("click ArticleSlot.OnPlusButtonClicked");
        Assert.Equal(19, selection.GetArticleProfit(EArticleName.Cafe));
        Assert.StartsWith("refused", game.Run("click ArticleSlot.OnPlusButtonClicked"));
        for (int i = 0; i < 19; i++) game.Run("click ArticleSlot.OnMinusButtonClicked");
        Assert.Equal(0, selection.GetArticleProfit(EArticleName.Cafe));
        Assert.StartsWith("refused", game.Run("click ArticleSlot.OnMinusButtonClicked"));
    }

    /// <summary>
    /// With seed 5, one boba has the young's perfect recipe, a second boba has every ingredient at
    /// zero, and a konbini has two of the young's liked articles and one other. Grades are checked
    /// once the day starts: the perfect boba scores 10 for the young and gets their clients. The
    /// empty boba scores 0 for the young and 10 for the yokai.
    /// </summary>
    [Fact]
    public void ShopGradesFollowTheRecipeAndTheBestShopGetsTheClients()
    {
        TestGame game = Builder(seed: 5);
        ShopRecipe best = (ShopRecipe)Place(game, EBuildingType.ShopBoba).Shop;
        SetRecipe(game, best, ShopsManager.GetPerfectRecipe(EBuildingType.ShopBoba, EClientType.Young));
        ShopRecipe empty = (ShopRecipe)Place(game, EBuildingType.ShopBoba).Shop;
        // Opens the second boba's window (Building#5), so SetRecipe's selector clicks reach that
        // shop.
        game.Run("click Building#5.OnShopButtonClicked");
        // Every ingredient quantity is set to zero.
        SetRecipe(game, empty, empty.IngredientsQuantity.ToDictionary(p => p.Key, p => 0));
        ShopSelection konbini = (ShopSelection)Place(game, EBuildingType.ShopKonbini).Shop;
        game.Run("click Building#6.OnShopButtonClicked");
        // Two articles the young like and one they don't: 10 x 2/3 rounds to 7.
        var liked = ShopsManager.GetPerfectSelection(EBuildingType.ShopKonbini, EClientType.Young);
        // The konbini's first article that the young don't like.
        EArticleName other = konbini.Data.Articles.Select(a => a.Name).First(a => !liked.Contains(a));
        foreach (EArticleName article in new[] { liked[0], liked[1], other })
            game.Run($"click ArticleSelector#{konbini.Data.Articles.ToList().FindIndex(a => a.Name == article)}.OnPlusButtonClicked");
        // The grades and client counts below are read after the day starts; the day isn't played
        // to its end.
        game.Run("click ManagementManager.OnStopManagingBuildingClicked", "click ManagementManager.OnStartDayButtonClicked", "wait 1");

        Assert.Equal(10, best.GetGrade(EClientType.Young));
        // One point off for each unit away from the elderly's own recipe.
        var young = ShopsManager.GetPerfectRecipe(EBuildingType.ShopBoba, EClientType.Young);
        var old = ShopsManager.GetPerfectRecipe(EBuildingType.ShopBoba, EClientType.Old);
        // For example, if the young's and elderly's recipes differ by one unit in two ingredients,
        // the elderly's grade is 10 - 2 = 8.
        Assert.Equal(10 - young.Sum(p => System.Math.Abs(p.Value - old[p.Key])), best.GetGrade(EClientType.Old));
        Assert.Equal(0, empty.GetGrade(EClientType.Young));
        Assert.Equal(10, empty.GetGrade(EClientType.Yokai));
        Assert.Equal(7, konbini.GetGrade(EClientType.Young));
        Assert.True(best.IsBestInCategory(EClientType.Young));
        Assert.False(empty.IsBestInCategory(EClientType.Young));
        // More than one young client, not just a single token visit.
        Assert.True(best.CurrentDailyClients[EClientType.Young] > 1);
        // The empty shop is best for nobody but the yokai (a tie), so it gets no token client.
        Assert.Equal(0, empty.CurrentDailyClients[EClientType.Young]);
        // Because of the tie, the perfect boba gets none of the yokai.
        Assert.Equal(0, best.CurrentDailyClients[EClientType.Yokai]);
    }

    /// <summary>
    /// With seed 4, an upgrade sale takes 25% off upgrades. The boba's $40 kitchen costs $30. It
    /// raises efficiency, not beauty, and leaves $940 after the $30 boba. A park offers one
    /// repeatable upgrade at $8 that can be bought twice. It stays the only upgrade offered and is
    /// refused when only $7 is left.
    /// </summary>
    [Fact]
    public void UpgradeRulesForShopLevelRepeatsAndDiscount()
    {
        // Seed 4 draws the upgrade sale (-25%) on day one.
        TestGame game = Builder(seed: 4);
        Assert.Equal(EDailyEventType.UpgradesPriceBonusPercentage, DailyEventsManager.CurrentEvent.Type);
        Building boba = Place(game, EBuildingType.ShopBoba);
        game.Run("click ManagementManager.OnStopManagingBuildingClicked", "click Building#4.OnUpgradeButtonClicked");
        string screen = game.Show();
        Assert.Contains("upgrade1TextPrice: $30", screen);
        Assert.Contains("upgrade1DiscountText: -25%", screen);
        game.Run("click UpgradeWindow.OnButton1Clicked");
        // Efficiency starts at level 1, so one kitchen upgrade gives level 2.
        Assert.Equal(2, boba.Shop.EfficiencyLevel);
        Assert.Equal(5, StreetManager.Beauty);
        Assert.Equal(940, MoneyManager.Money);

        // A park's one repeatable upgrade ($10 -> $8) stays offered, alone.
        Building park = Place(game, EBuildingType.Park);
        game.Run("click Building#5.OnUpgradeButtonClicked");
        Assert.DoesNotContain("upgrade2", game.Show());
        game.Run("click UpgradeWindow.OnButton1Clicked", "click UpgradeWindow.OnButton1Clicked");
        Assert.Contains("upgrade1TextPrice: $8", game.Show());
        Assert.Equal(15, StreetManager.Beauty);
        // Each purchase of the park's repeatable upgrade moves the saved upgrade index on by one.
        // After two purchases it is 2.
        Assert.Equal(2, park.UpgradableBuilding.PrepareSaveData().SelectedUpgradeIndex);

        // Not enough money: refused.
        MoneyManager.ChangeMoney(7 - MoneyManager.Money);
        game.Run("click ManagementManager.OnStopManagingBuildingClicked", "click Building#5.OnUpgradeButtonClicked");
        Assert.StartsWith("refused", game.Run("click UpgradeWindow.OnButton1Clicked"));
    }

    /// <summary>
    /// With seed 13, a builders' sale takes 20% off, so the $20 house costs $16 and leaves $984.
    /// Each building is placed one slot width of its predecessor along the street's diagonal.
    /// Demolishing a house removes its 4 people and 1 beauty. In Mission 1 a second building on the
    /// same day is refused.
    /// </summary>
    [Fact]
    public void StreetPlacementFollowsTheDiagonalAndLimitsPlacements()
    {
        // Seed 13 draws the builders' sale (-20%) on day one.
        TestGame game = Builder(seed: 13);
        game.Run("click ManagementManager.OnNewBuildingButtonClicked", "wait 1");
        string screen = game.Show();
        Assert.Contains("costText: $16", screen);
        Assert.Contains("discountText: -20%", screen);
        // Builds the first card, the discounted house, without the Place helper, so the sale price
        // shown is the one paid.
        game.Run("click BuildingSelectionManager.OnChooseCardClicked", "wait 1", "click BuildingCustomizationManager.OnEndButtonClicked", "wait 1");
        Assert.Equal(984, MoneyManager.Money);
        Place(game, EBuildingType.ShopBoba);
        Place(game, EBuildingType.Park);
        // Each building stands its predecessor's slot width further down the diagonal (-1, -1/√3).
        for (int i = 1; i < StreetManager.Buildings.Count; i++)
        {
            Vector3 step = StreetManager.Buildings[i].transform.position - StreetManager.Buildings[i - 1].transform.position;
            float width = StreetManager.Buildings[i - 1].Data.SlotWidth;
            // Checked to three decimal places, since positions are floats.
            Assert.Equal(-width, step.x, 3);
            Assert.Equal(-width * 0.57735026f, step.y, 3);
        }

        // Demolishing a house takes its people and beauty away.
        Hire(game, EServiceName.Recycling);
        int people = StreetManager.TotalPeople, beauty = StreetManager.Beauty;
        // Building#4 is the $16 house placed first in this test.
        game.Run("click Building#4.OnDemolishButtonClicked", "click DemolitionWindow.OnConfirmDemolition", "wait 1");
        Assert.Equal(people - 4, StreetManager.TotalPeople);
        Assert.Equal(beauty - 1, StreetManager.Beauty);

        // Outside the builder, one building a day.
        game = new TestGame().StartMission1();
        Place(game, EBuildingType.HouseYoung);
        Assert.StartsWith("refused", game.Run("click ManagementManager.OnNewBuildingButtonClicked"));
    }
}
