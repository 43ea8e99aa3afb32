/// <summary>
/// Game states; None is 0, so an unset state field reads None, and Intro is declared last.
/// </summary>
public enum EGameState
{
    None,
    BuildingSelection,
    BuildingCustomization,
    Management,
    Daytime,
    DailyReport,
    Intro
}
