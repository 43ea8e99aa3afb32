/*
 * Serializable upgrade entry with its sprite, price, details, effects and repeat flag. TruePrice
 * adds the daily-event price change to the base Price.
 */
using System;
using UnityEngine;

[Serializable]
public struct UpgradeData
{
    public Sprite UISprite;
    public int Price;
    public int TruePrice => Price + DailyEventsManager.GetUpgradesPriceChange(Price);

    [TextArea(1, 2)] public string Details;

    public int Beauty;
    public int People;
    public int NewShopLevel;
    public bool IsMultipliedByBuildingCount;
    public bool IsRepeatable;
}
