/// <summary>
/// Street tree color choices, with LightGreen as the default value 0.
/// </summary>
public enum EStreetTreeColor
{
    LightGreen,
    DarkGreen,
    Yellow,
    Pink
}
