/// <summary>
/// Ten villager interaction animation trigger names; Extra, as 0, is the default value.
/// </summary>
public enum EVillagerInteractionAnimTrigger
{
    Extra,
    Ramen,
    Boba,
    BookStore,
    Konbini,
    Florist,
    Karaoke,
    Sit,
    Onsen,
    SitBook
}
