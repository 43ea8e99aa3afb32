/*
 * Sales figures for one shop, with per-client-type entries that are found by linear scan.
 */
using System.Collections.Generic;

[System.Serializable]
public struct ShopStats
{
    public string ShopId;
    public int TotalSales;
    public List<ClientTypeShopStats> ClientTypeStats;

    public ClientTypeShopStats GetClientTypeStats(EClientType clientType)
    {
        if (ClientTypeStats != null)
        {
            foreach (var stat in ClientTypeStats)
            {
                if (stat.ClientType == clientType)
                    return stat;
            }
        }

        // A missing type or a null list gives a new entry with only ClientType set, so the caller
        // still gets a value tagged with the type it asked for and every other field at its
        // default.
        return new ClientTypeShopStats { ClientType = clientType };
    }

    public bool HasClients()
    {
        if (ClientTypeStats != null)
        {
            foreach (var clientTypeStat in ClientTypeStats)
            {
                // True once any client type has a positive count; a null or empty list gives
                // false.
                if (clientTypeStat.ClientsCount > 0)
                    return true;
            }
        }

        return false;
    }
}
