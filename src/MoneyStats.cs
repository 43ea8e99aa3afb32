/// <summary>
/// Daily money split into shop and other income, with Total summing both.
/// </summary>
[System.Serializable]
public struct MoneyStats
{
    public int Shops;
    public int Other;
    public int Total => Shops + Other;
}
