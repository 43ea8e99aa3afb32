/// <summary>
/// Twelve ingredient names; Noodle, as 0, is the default value of an unset field.
/// </summary>
public enum EIngredientName
{
    Noodle,
    Pork,
    Egg,
    Shrimp,
    Tea,
    Sugar,
    Tapioca,
    Cream,
    Rose,
    Acacia,
    Daisy,
    Tulip
}
