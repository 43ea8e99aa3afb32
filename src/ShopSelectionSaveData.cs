/*
 * Serializable selection-side shop save: efficiency level, display name, unique id, selected
 * articles and a price for each saved article.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct ShopSelectionSaveData
{
    public int EfficiencyLevel;

    public string DisplayName;
    public string UniqueId;    
    public List<EArticleName> SelectedArticles;
    public List<ArticlePriceSaveData> ArticlePrices;
}
