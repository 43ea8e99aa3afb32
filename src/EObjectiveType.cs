/// <summary>
/// Objective kinds; most are thresholds named MoreThan or LessThan, while TotalMoney, FakeSandbox,
/// HasServiceRecipe and AllBuildings break that pattern. BikersClickedMoreThan, as 0, is the
/// default.
/// </summary>
public enum EObjectiveType
{
    BikersClickedMoreThan,
    CatsDailyMoreThan,
    CatsPetTotalMoreThan,
    ClientTypeMoreThan,
    DailyMoneyMoreThan,
    NoMissedTrashForDaysMoreThan,
    PeopleMoreThan,
    PercentYoungMoreThan,
    PerfectShopTypeRecipeMoreThan,
    RepaintMoreThan,
    SatisfactionMoreThan,
    ShopTypeCountMoreThan,
    TrashClickedMoreThan,
    BuildingsLessThan,
    DaysLessThan,
    PeopleLessThan,
    TotalMoney,
    FakeSandbox,
    HasServiceRecipe,
    AllBuildings
}
