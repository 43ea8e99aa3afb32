/// <summary>
/// Pavement color choices, with Grey as the default value 0.
/// </summary>
public enum EStreetPavementColor
{
    Grey,
    Brown,
    Light,
    Rose
}
