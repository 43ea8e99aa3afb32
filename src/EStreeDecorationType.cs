/// <summary>
/// Street decoration mixes: bushes only, bushes with other items, or other items only.
/// </summary>
public enum EStreeDecorationType
{
    Bushes,
    BushesAndOther,
    OtherOnly
}
