/// <summary>
/// Customization aspects a flag can name; Roof, as 0, is the default of an unset field.
/// </summary>
public enum ECustomizationFlag
{
    Roof,
    ColorBase,
    ColorRoof,
    ColorTrees,
    Trees,
    Upgrade
}
