/*
 * Serializable save record for one building: type, beauty, people per client type, and nested
 * customization, upgrade and shop save data.
 */
using System.Collections.Generic;

[System.Serializable]
public struct BuildingSaveData
{
  public EBuildingType BuildingType;
  public int Beauty;
  public List<PeopleSaveData> People;
  public CustomizableBuildingSaveData CustomizableBuildingSaveData;
  public UpgradableBuildingSaveData UpgradableBuildingSaveData;
  public ShopRecipeSaveData ShopRecipeSaveData;
  public ShopSelectionSaveData ShopSelectionSaveData;

  /// <summary>
  /// Linear scan: the first entry matching the type wins, later duplicates are ignored, and no
  /// match gives 0.
  /// </summary>
  public int GetPeopleCount(EClientType clientTypeName)
  {
    foreach (PeopleSaveData clientData in People)
    {
      if (clientTypeName == clientData.ClientType)
      {
        return clientData.People;
      }
    }

    return 0;
  }
}
