/*
 * Saved street state: a beauty value, per-client-type people counts and buildings.
 */
using System.Collections.Generic;

[System.Serializable]
public struct StreetManagerSaveData
{
    public int Beauty;
    public List<PeopleSaveData> People;
    public List<BuildingSaveData> Buildings;

    public int GetPeopleCount(EClientType clientTypeName)
    {
        // Unlike PeopleStats.GetPeopleCount, People is not null-checked here, so a null list
        // throws.
        foreach (var clientTypePeopleCount in People)
        {
            if (clientTypeName == clientTypePeopleCount.ClientType)
                return clientTypePeopleCount.People;
        }

        return 0;
    }
}
