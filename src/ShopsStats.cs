/*
 * Sales for all shops in a day, with a shop hint and per-shop stats looked up by id.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public struct ShopsStats
{
    public int TotalShopSales;
    public List<ShopStats> ShopStats;
    public ShopHintData ShopHint;

    public ShopStats GetShopStats(string shopId)
    {
        if (ShopStats != null)
        {
            foreach (var stat in ShopStats)
            {
                if (stat.ShopId == shopId)
                    return stat;
            }
        }

        // With no match, the returned default ShopStats has a null ShopId, not the requested id.
        return new ShopStats();
    }
}
