/*
 * Daily people counts: a total plus a list of entries, one per client type.
 */
using System.Collections.Generic;

[System.Serializable]
public struct PeopleStats
{
    public int TotalPeople;
    public List<ClientTypeStats> ClientTypes;

    public int GetPeopleCount(EClientType clientTypeName)
    {
        if (ClientTypes != null)
        {
            foreach (var clientType in ClientTypes)
            {
                if (clientTypeName == clientType.ClientType)
                    return clientType.Value;
            }
        }

        // Reached when the list is null or has no entry for the type; only the first match is
        // returned.
        return 0;
    }
}
