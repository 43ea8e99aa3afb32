/*
 * Runs a shop that sells a chosen set of articles, each with its own price. The selection is
 * capped at GameParameters.MaxSelectedArticles. Initialize prices every article at cost plus the
 * starting profit and makes sure ShopsManager has perfect selections for the building type. For a
 * client type, articles count only when a selected article matches that type's perfect selection.
 * The matched count drives the grade. Matched profits drive the money earned, and their average,
 * shifted by daily events, feeds the client-type curves. Yokai clients are handled apart and
 * accept every selected article in grade, count, purchase and money.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopSelection : Shop
{
    public ShopSelectionData Data => _shopSelectionData;
    /// <summary>
    /// True while fewer articles are selected than the cap.
    /// </summary>
    public bool CanSelectMoreArticles => _selectedArticles.Count < GameParameters.MaxSelectedArticles;
    public List<EArticleName> SelectedArticles => _selectedArticles;
    public Dictionary<EArticleName, int> ArticlePrices => _articlePrices;

    private ShopSelectionData _shopSelectionData;
    private readonly List<EArticleName> _selectedArticles = new();
    private readonly Dictionary<EArticleName, int> _articlePrices = new();

    public override void Initialize(ShopData data)
    {
        if (data is ShopSelectionData castedData)
        {
            _shopSelectionData = castedData;
        }
        else
        {
            Debug.LogError(data.DefaultDisplayName + " initialized with wrong type of shop data");
        }

        base.Initialize(data);
        _selectedArticles.Clear();
        _articlePrices.Clear();
        foreach (ArticleData articleData in _shopSelectionData.Articles)
        {
            // Every article in the data gets a price, selected or not, so profit lookups for any
            // article succeed.
            _articlePrices[articleData.Name] = articleData.Cost + _shopSelectionData.StartingProfit;
        }

        if (!ShopsManager.HasPerfectSelections(data.BuildingType))
        {
            ShopsManager.RefreshSelections(data.BuildingType);
        }
    }

    public void LoadSave(ShopSelectionSaveData data)
    {
        _currentEfficiencyLevel = data.EfficiencyLevel;
        _displayName = data.DisplayName;
        _uniqueId = data.UniqueId;
        // Selection is restored through SelectArticle, so the cap still applies to saved entries.
        foreach (EArticleName name in data.SelectedArticles)
        {
            SelectArticle(name);
        }

        foreach (ArticlePriceSaveData priceSaveData in data.ArticlePrices)
        {
            // Saved prices overwrite the defaults set in Initialize, and articles missing from the
            // save keep their default prices.
            _articlePrices[priceSaveData.Article] = priceSaveData.Price;
        }
    }

    public ShopSelectionSaveData PrepareSaveData()
    {
        ShopSelectionSaveData res = new()
        {
            DisplayName = _displayName,
            EfficiencyLevel = _currentEfficiencyLevel,
            UniqueId = _uniqueId,
            SelectedArticles = _selectedArticles,
            ArticlePrices = new List<ArticlePriceSaveData>()
        };

        foreach (KeyValuePair<EArticleName, int> pair in _articlePrices)
        {
            ArticlePriceSaveData data = new()
            {
                Article = pair.Key,
                Price = pair.Value
            };
            res.ArticlePrices.Add(data);
        }

        return res;
    }

    public bool IsArticleSelected(EArticleName articleName)
    {
        return _selectedArticles.Contains(articleName);
    }

    public void SelectArticle(EArticleName articleName)
    {
        // When the selection is full the call does nothing, with no error.
        if (CanSelectMoreArticles)
        {
            _selectedArticles.Add(articleName);
        }
    }

    public void UnselectArticle(EArticleName articleName)
    {
        // Removes the first matching entry; an article that is not selected is left as is.
        _selectedArticles.Remove(articleName);
    }

    public void ChangeArticlePrice(EArticleName articleName, int delta)
    {
        // Prices are floored at 0, so a large negative delta sets the price to 0.
        _articlePrices[articleName] = Mathf.Max(0, _articlePrices[articleName] + delta);
    }

    protected override int ComputeGrade(EClientType clientType)
    {
        if (clientType == EClientType.Yokai)
        {
            return GameParameters.MaxShopGrade;
        }

        // Grade scales with matches out of 3. With a maximum grade of 5 and 2 matches, 5 × 2 / 3 =
        // 3.33 rounds to 3.
        return Mathf.RoundToInt(GameParameters.MaxShopGrade * ComputeLikedCount(clientType) / 3f);
    }

    public int ComputeLikedCount(EClientType clientType)
    {
        if (clientType == EClientType.Yokai)
        {
            return _selectedArticles.Count;
        }

        int res = 0;
        // Counts each pair of a perfect article and an equal selected entry, so the result is the
        // overlap between the two lists.
        foreach (EArticleName articleName in ShopsManager.GetPerfectSelection(Data.BuildingType, clientType))
        {
            foreach (EArticleName selectedItem in _selectedArticles)
            {
                if (articleName == selectedItem)
                {
                    res++;
                }
            }
        }

        return res;
    }

    public EArticleName GetRandomBoughtArticle(EClientType clientType)
    {
        // Builds the pool of articles this client would buy: every selected one for Yokai,
        // otherwise only those matching the perfect selection.
        List<EArticleName> boughtArticles = new();
        if (clientType == EClientType.Yokai)
        {
            foreach (EArticleName selectedItem in _selectedArticles)
            {
                boughtArticles.Add(selectedItem);
            }
        }
        else
        {
            foreach (EArticleName articleName in ShopsManager.GetPerfectSelection(Data.BuildingType, clientType))
            {
                foreach (EArticleName selectedItem in _selectedArticles)
                {
                    if (articleName == selectedItem)
                    {
                        boughtArticles.Add(articleName);
                    }
                }
            }
        }

        if (boughtArticles.Count == 0)
        {
            // No match means nothing is bought, signalled by EArticleName.None.
            return EArticleName.None;
        }

        // Each pool entry is equally likely; an article appearing twice in the pool is twice as
        // likely.
        return boughtArticles[Random.Range(0, boughtArticles.Count)];
    }

    public int GetArticleProfit(EArticleName articleName)
    {
        // Price minus the article's cost, negative when the price is below cost.
        return _articlePrices[articleName] - _shopSelectionData.GetArticleData(articleName).Cost;
    }

    protected override int ComputeMoney(EClientType clientType)
    {
        // Sums the profit of every article this client buys, using the same matching as
        // GetRandomBoughtArticle.
        int res = 0;
        if (clientType == EClientType.Yokai)
        {
            foreach (EArticleName selectedItem in _selectedArticles)
            {
                res += GetArticleProfit(selectedItem);
            }
        }
        else
        {
            foreach (EArticleName articleName in ShopsManager.GetPerfectSelection(Data.BuildingType, clientType))
            {
                foreach (EArticleName selectedItem in _selectedArticles)
                {
                    if (articleName == selectedItem)
                    {
                        res += GetArticleProfit(articleName);
                    }
                }
            }
        }

        return res;
    }

    protected override float GetProfitClientsMultiplier(EClientType clientType)
    {
        int count = 0;
        float totalProfit = 0;
        foreach (EArticleName articleName in ShopsManager.GetPerfectSelection(Data.BuildingType, clientType))
        {
            foreach (EArticleName selectedItem in _selectedArticles)
            {
                if (articleName == selectedItem)
                {
                    count++;
                    totalProfit += GetArticleProfit(articleName);
                }
            }
        }

        // With no matched articles the multiplier is 1, leaving client numbers unchanged by price.
        if (count == 0)
        {
            return 1;
        }

        // Uses the average matched profit plus the daily shift. Profits 3 and 5 average to 4, and
        // a shift of -1 makes the curve input 3.
        totalProfit /= count;
        totalProfit += DailyEventsManager.GetProfitShift(clientType);

        return GameData.GetClientTypeData(clientType).GetArticleProfitClientsMultiplier(totalProfit);
    }

    public override float GetPriceSatisfaction(EClientType clientType)
    {
        int count = 0;
        float totalProfit = 0;
        foreach (EArticleName articleName in ShopsManager.GetPerfectSelection(Data.BuildingType, clientType))
        {
            foreach (EArticleName selectedItem in _selectedArticles)
            {
                if (articleName == selectedItem)
                {
                    count++;
                    totalProfit += GetArticleProfit(articleName);
                }
            }
        }

        // Unlike the client multiplier, no matched articles gives a price satisfaction of 0 rather
        // than a neutral value.
        if (count == 0)
        {
            return 0;
        }

        totalProfit /= count;
        totalProfit += DailyEventsManager.GetProfitShift(clientType);
        // Scaled by the maximum price satisfaction and rounded, so the float result is always
        // whole.
        return Mathf.RoundToInt(GameParameters.MaxSatisfactionShopPrice * GameData.GetClientTypeData(clientType).GetArticleProfitSatisfaction(totalProfit));
    }

    public override List<EArticleName> GetPerfectArticles(EClientType clientType)
    {
        List<EArticleName> res = new();
        // For Yokai every article in the data is added first, before the matched selected ones
        // below.
        if (clientType == EClientType.Yokai)
        {
            foreach (ArticleData articleData in Data.Articles)
            {
                res.Add(articleData.Name);
            }
        }

        foreach (EArticleName articleName in ShopsManager.GetPerfectSelection(Data.BuildingType, clientType))
        {
            foreach (EArticleName selectedItem in _selectedArticles)
            {
                if (articleName == selectedItem)
                {
                    res.Add(articleName);
                }
            }
        }

        return res;
    }
}
