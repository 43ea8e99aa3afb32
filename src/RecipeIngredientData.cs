/*
 * Serializable recipe ingredient entry with an integer perfect range bounded by PerfectMin and
 * PerfectMax.
 */
using System;

[Serializable]
public struct RecipeIngredientData
{
    public EIngredientName Name;
    public int PerfectMin;
    public int PerfectMax;
}
