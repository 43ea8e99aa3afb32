/// <summary>
/// Daily event kinds; None is 0 and thus the default. Most other values name a taste change, a
/// money change, a profit shift, or a percentage bonus for clients, trash, cats, bikes or prices.
/// </summary>
public enum EDailyEventType
{
    None,
    TasteChangeInShopTypeForClientType,
    TasteChangeInAllShopsForClientType,
    MoneyChange,
    YoungBecomesOld,
    ProfitShiftForClientTypeValue,
    ClientsBonusPercentage,
    ClientsOfClientTypeBonusPercentage,
    ClientsInShopTypeBonusPercentage,
    TrashBonusPercentage,
    CatsBonusPercentage,
    BikesBonusPercentage,
    BuildingTypePriceBonusPercentage,
    BuildingsPriceBonusPercentage,
    UpgradesPriceBonusPercentage
}
