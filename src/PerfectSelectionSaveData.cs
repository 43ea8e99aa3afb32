/*
 * Serializable perfect article selection for one building type and client type.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct PerfectSelectionSaveData
{
    public EBuildingType BuildingType;
    public EClientType ClientType;
    public List<EArticleName> Articles;
}
