/*
 * Serializable recipe-side shop save: efficiency level, display name, unique id, ingredient
 * quantities and product profit.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct ShopRecipeSaveData
{
    public int EfficiencyLevel;

    public string DisplayName;
    public string UniqueId;
    public List<IngredientQuantitySaveData> IngredientsQuantity;
    public int ProductProfit;
}
