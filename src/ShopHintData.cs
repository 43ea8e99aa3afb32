/*
 * Serializable hint for a shop type and client type, holding an ingredient name with its perfect
 * quantity and an article name with a liked flag, beside an IsRecipe flag.
 */
using System;

[Serializable]
public struct ShopHintData
{
    public EBuildingType ShopType;
    public EClientType ClientType;

    public bool IsRecipe;

    public string IngredientDisplayName;
    public int PerfectQuantity;

    public string ArticleDisplayName;
    public bool IsArticleLiked;
}
