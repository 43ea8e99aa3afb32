/// <summary>
/// Daily satisfaction scores; Street is derived from its three parts, e.g. grades 2, prices 3 and
/// diversity 1 give 6.
/// </summary>
[System.Serializable]
public struct SatisfactionStats
{
    public int Total;
    public int Beauty;
    public int StreetShopGrades;
    public int StreetShopPrices;
    public int StreetShopDiversity;
    public int BonusCats;
    public int Street => StreetShopGrades + StreetShopPrices + StreetShopDiversity;
}
