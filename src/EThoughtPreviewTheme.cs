/// <summary>
/// Thought preview themes: None, three mood levels, beauty, price and six shop themes.
/// </summary>
public enum EThoughtPreviewTheme
{
    None,
    Happy,
    Mid,
    Sad,
    Beauty,
    Price,
    Ramen,
    Boba,
    Florist,
    Konbini,
    Bookstore,
    Karaoke
}
