/*
 * Serializable perfect recipe for one building type and client type, stored as ingredient
 * quantities.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct PerfectRecipeSaveData
{
    public EBuildingType BuildingType;
    public EClientType ClientType;
    public List<IngredientQuantitySaveData> IngredientsQuantity;
}
