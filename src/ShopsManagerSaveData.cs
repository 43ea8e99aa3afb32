/*
 * Serializable save of perfect recipes and perfect selections; each list is null in a default
 * instance.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct ShopsManagerSaveData
{
    public List<PerfectRecipeSaveData> PerfectRecipes;
    public List<PerfectSelectionSaveData> PerfectSelections;
}
