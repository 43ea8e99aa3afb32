/// <summary>
/// Building kinds: three house types, a park, an onsen, six shop types and a service building.
/// </summary>
public enum EBuildingType
{
    HouseYoung,
    HouseOld,
    HouseYokai,
    Park,
    Onsen,
    ShopBoba,
    ShopRamen,
    ShopFlowers,
    ShopKonbini,
    ShopBookstore,
    ShopMusic,
    ServiceBuilding
}
