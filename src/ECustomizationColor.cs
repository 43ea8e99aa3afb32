/// <summary>
/// Customization colors; None comes first, so it is the default value of any unset field of this
/// type.
/// </summary>
public enum ECustomizationColor
{
    None,
    Beige,
    Blue,
    Brown,
    Green,
    Grey,
    Light,
    LightBlue,
    LightGreen,
    LightGrey,
    Pink,
    Red,
    Yellow
}
