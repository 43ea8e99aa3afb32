/*
 * Serializable ingredient-and-quantity pair, reused by the perfect-recipe and shop-recipe save
 * structures.
 */
using System;

[Serializable]
public struct IngredientQuantitySaveData
{
    public EIngredientName IngredientName;
    public int Quantity;
}
