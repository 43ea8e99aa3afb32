/*
 * Serializable ingredient definition: name, cost, starting quantity and whether it is unlocked at
 * start.
 */
using System;

[Serializable]
public struct IngredientData
{
    public EIngredientName Name;
    public int Cost;
    public int StartingQuantity;
    public bool UnlockedAtStart;
}
