/// <summary>
/// Sound effect names; None is 0 and the default, and the rest cover clicks, menus, building
/// actions, villager greetings, animals and mission wins.
/// </summary>
public enum ESoundName
{
    None,
    ClicLow,
    ClicHigh,
    ClicMid,
    MenuOpen,
    MenuClose,
    Building,
    Upgrade,
    Trash,
    HiddenObject,
    ShopBooster,
    VillagerHello,
    BikeDring,
    Rooster,
    Money,
    CatMeow,
    CatPurr,
    Recycle,
    Unlock,
    ServiceHire,
    VillagerHelloOld,
    VillagerHelloYokai,
    WinMission,
    Dialogue
}
