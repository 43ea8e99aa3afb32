/*
 * Serializable pair mapping an ingredient enum value to its display string.
 */
using System;

[Serializable]
public struct IngredientDisplayName
{
    public EIngredientName Ingredient;
    public string DisplayName;
}
