/*
 * Keeps the street's shops, both as one list and grouped by building type, and numbers each shop
 * as it is added. It also holds the "perfect" targets for each pair of building type and client
 * type: a random quantity for each recipe ingredient and a random set of liked articles. The
 * Refresh methods roll these targets, LoadSave and PrepareSaveData persist them, and the Get
 * methods read them back, expecting the entry to exist. RefreshShopsDailyValues runs each shop's
 * daily update and recomputes, for every client type and building type, the best grade among that
 * type's shops.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShopsManager : Singleton<ShopsManager>
{
    private static readonly Dictionary<EBuildingType, List<Shop>> _shopsByType = new Dictionary<EBuildingType, List<Shop>>();
    /// <summary>
    /// Counts the shops added for a type since its list was created; removing a shop does not lower
    /// it, so numbers are never reused.
    /// </summary>
    private static readonly Dictionary<EBuildingType, int> _shopsBuiltCountByType = new Dictionary<EBuildingType, int>();
    private static readonly List<Shop> _shops = new List<Shop>();

    /// <summary>
    /// The outer key is the client type and the inner key the building type, the reverse of the two
    /// dictionaries below.
    /// </summary>
    private static readonly Dictionary<EClientType, Dictionary<EBuildingType, int>> _bestShopsGrades =
        new Dictionary<EClientType, Dictionary<EBuildingType, int>>();

    private static readonly
            Dictionary<EBuildingType, Dictionary<EClientType, Dictionary<EIngredientName, int>>> _perfectRecipes =
        new Dictionary<EBuildingType, Dictionary<EClientType, Dictionary<EIngredientName, int>>>();

    private static readonly
            Dictionary<EBuildingType, Dictionary<EClientType, List<EArticleName>>> _perfectSelections =
        new Dictionary<EBuildingType, Dictionary<EClientType, List<EArticleName>>>();

    public static List<Shop> Shops => _shops;

    public static void Initialize()
    {
        // _shopsBuiltCountByType is not cleared here, but AddShop resets a type's count to 0
        // whenever it re-creates that type's list, and after this clear that happens for the first
        // shop of each type.
        _shops.Clear();
        _shopsByType.Clear();

        _perfectRecipes.Clear();
        _perfectSelections.Clear();

        _bestShopsGrades.Clear();

        foreach (EClientType clientType in GameData.ExistingClientTypes)
            _bestShopsGrades[clientType] = new Dictionary<EBuildingType, int>();
    }

    /// <summary>
    /// Writes into inner dictionaries through the indexer; a building type without a shop on the
    /// street (its last one demolished) gets its outer entry here.
    /// </summary>
    public static void LoadSave()
    {
        ShopsManagerSaveData shopsManagerSaveData = SaveManager.MissionSaveData.ShopsManagerSaveData;

        // Both save lists are enumerated without a null check, so the save data has to carry them,
        // even when they are empty. Each record replaces any entry for the same building and
        // client type already in memory.
        foreach (PerfectRecipeSaveData perfectRecipeSaveData in shopsManagerSaveData.PerfectRecipes)
        {
            Dictionary<EIngredientName, int> ingredientsQuantity = new Dictionary<EIngredientName, int>();
            foreach (IngredientQuantitySaveData ingredientQuantity in perfectRecipeSaveData.IngredientsQuantity)
                ingredientsQuantity[ingredientQuantity.IngredientName] = ingredientQuantity.Quantity;

            if (!_perfectRecipes.ContainsKey(perfectRecipeSaveData.BuildingType)) _perfectRecipes[perfectRecipeSaveData.BuildingType] = new Dictionary<EClientType, Dictionary<EIngredientName, int>>();
            _perfectRecipes[perfectRecipeSaveData.BuildingType]
                    [perfectRecipeSaveData.ClientType] =
                ingredientsQuantity;
        }

        foreach (PerfectSelectionSaveData perfectSelectionSaveData in shopsManagerSaveData.PerfectSelections)
        {
            List<EArticleName> articles = new List<EArticleName>();
            foreach (EArticleName article in perfectSelectionSaveData.Articles) articles.Add(article);

            if (!_perfectSelections.ContainsKey(perfectSelectionSaveData.BuildingType)) _perfectSelections[perfectSelectionSaveData.BuildingType] = new Dictionary<EClientType, List<EArticleName>>();
            _perfectSelections[perfectSelectionSaveData.BuildingType][
                        perfectSelectionSaveData.ClientType] =
                    articles;
        }
    }

    public static ShopsManagerSaveData PrepareSaveData()
    {
        ShopsManagerSaveData shopsManagerSaveData = new ShopsManagerSaveData
        {
            PerfectRecipes = new List<PerfectRecipeSaveData>(),
            PerfectSelections = new List<PerfectSelectionSaveData>()
        };

        foreach (KeyValuePair<EBuildingType, Dictionary<EClientType, Dictionary<EIngredientName, int>>>
                     buildingTypeIngredientsQuantityPair in _perfectRecipes)
            foreach (KeyValuePair<EClientType, Dictionary<EIngredientName, int>> clientTypeIngredientsQuantityPair in
                     buildingTypeIngredientsQuantityPair.Value)
            {
                PerfectRecipeSaveData perfectRecipeSaveData = new PerfectRecipeSaveData
                {
                    BuildingType = buildingTypeIngredientsQuantityPair.Key,
                    ClientType = clientTypeIngredientsQuantityPair.Key,
                    IngredientsQuantity = new List<IngredientQuantitySaveData>()
                };

                foreach (KeyValuePair<EIngredientName, int> ingredientQuantity in clientTypeIngredientsQuantityPair
                             .Value)
                {
                    IngredientQuantitySaveData ingredientQuantitySaveData = new IngredientQuantitySaveData
                    {
                        IngredientName = ingredientQuantity.Key,
                        Quantity = ingredientQuantity.Value
                    };
                    perfectRecipeSaveData.IngredientsQuantity.Add(ingredientQuantitySaveData);
                }

                shopsManagerSaveData.PerfectRecipes.Add(perfectRecipeSaveData);
            }

        foreach (KeyValuePair<EBuildingType, Dictionary<EClientType, List<EArticleName>>> buildingTypeArticlesPair in
                 _perfectSelections)
        foreach (KeyValuePair<EClientType, List<EArticleName>> clientTypeArticlesPair in buildingTypeArticlesPair
                     .Value)
        {
            // Articles receives the same list instance that the dictionary holds, not a copy.
            PerfectSelectionSaveData perfectSelectionSaveData = new PerfectSelectionSaveData
            {
                BuildingType = buildingTypeArticlesPair.Key,
                ClientType = clientTypeArticlesPair.Key,
                Articles = clientTypeArticlesPair.Value
            };
            shopsManagerSaveData.PerfectSelections.Add(perfectSelectionSaveData);
        }

        return shopsManagerSaveData;
    }

    public static void AddShop(Shop shop)
    {
        _shops.Add(shop);

        // A type's list and its counter are created together with its first shop and are kept
        // afterwards, even when RemoveShop empties the list.
        if (!_shopsByType.ContainsKey(shop.Data.BuildingType))
        {
            _shopsByType[shop.Data.BuildingType] = new List<Shop>();
            _shopsBuiltCountByType[shop.Data.BuildingType] = 0;
        }

        _shopsByType[shop.Data.BuildingType].Add(shop);
        _shopsBuiltCountByType[shop.Data.BuildingType]++;

        // After two shops of one type are added, one is removed and another is added, the count is
        // 3, so the new shop is named with " 3" and gets the id "<type>_3", which cannot clash
        // with the remaining shop numbered 2.
        shop.SetDisplayName($"{shop.Data.DefaultDisplayName} {_shopsBuiltCountByType[shop.Data.BuildingType]}");
        shop.SetUniqueId($"{shop.Data.BuildingType}_{_shopsBuiltCountByType[shop.Data.BuildingType]}");
    }

    public static void RemoveShop(Shop shop)
    {
        _shops.Remove(shop);
        // Expects the shop's type to have been added earlier; an emptied list stays in
        // _shopsByType, so that type still receives a best grade of 0.
        _shopsByType[shop.Data.BuildingType].Remove(shop);
    }

    public static bool HasPerfectSelections(EBuildingType buildingType)
    {
        return _perfectSelections.ContainsKey(buildingType);
    }

    public static void RefreshSelections(EBuildingType buildingType)
    {
        foreach (EClientType clientType in GameData.ExistingClientTypes) RefreshSelection(buildingType, clientType);
    }

    public static void RefreshSelections(EClientType clientType)
    {
        // Only building types that already have selections are rolled again; types never rolled
        // are skipped. The recipe overload below works the same way.
        foreach (EBuildingType buildingType in _perfectSelections.Keys) RefreshSelection(buildingType, clientType);
    }

    public static void RefreshSelection(EBuildingType buildingType, EClientType clientType)
    {
        if (!_perfectSelections.ContainsKey(buildingType))
            _perfectSelections[buildingType] = new Dictionary<EClientType, List<EArticleName>>();

        ArticleData[] articlesData = (GameData.GetBuildingData(buildingType) as ShopSelectionData).Articles;
        // Ordering by a fresh Random.value for each element shuffles the articles, and Take keeps
        // the first ArticlesLikedCount of them, or all of them if there are fewer.
        _perfectSelections[buildingType][clientType] = articlesData.Select(x => x.Name).OrderBy(x => Random.value)
                                                                   .Take(GameParameters.ArticlesLikedCount)
                                                                   .ToList();

        // When the other of Old and Young already has a selection that holds every pick, the first
        // pick is swapped for the first article that the other type does not like, so the two sets
        // are not the same and no article is picked twice. If the other type likes every article,
        // FirstOrDefault returns null and reading .Name throws.
        if (clientType == EClientType.Old && _perfectSelections[buildingType].ContainsKey(EClientType.Young)
            && _perfectSelections[buildingType][clientType].All(_perfectSelections[buildingType][EClientType.Young].Contains))
        {
            _perfectSelections[buildingType][clientType].RemoveAt(0);
            _perfectSelections[buildingType][clientType].Add(articlesData.Where(p =>
                    !_perfectSelections[buildingType][EClientType.Young].Any(p2 => p2 == p.Name))
                .FirstOrDefault()
                .Name);
        }

        if (clientType == EClientType.Young && _perfectSelections[buildingType].ContainsKey(EClientType.Old)
            && _perfectSelections[buildingType][clientType].All(_perfectSelections[buildingType][EClientType.Old].Contains))
        {
            _perfectSelections[buildingType][clientType].RemoveAt(0);
            _perfectSelections[buildingType][clientType].Add(articlesData.Where(p =>
                    !_perfectSelections[buildingType][EClientType.Old].Any(p2 => p2 == p.Name))
                .FirstOrDefault()
                .Name);
        }
    }


    public static List<EArticleName> GetPerfectSelection(EBuildingType buildingType, EClientType clientType)
    {
        // Throws KeyNotFoundException unless RefreshSelection or LoadSave has stored this pair;
        // HasPerfectSelections checks only the building type.
        return _perfectSelections[buildingType][clientType];
    }

    public static bool HasPerfectRecipes(EBuildingType buildingType)
    {
        return _perfectRecipes.ContainsKey(buildingType);
    }

    public static void RefreshRecipes(EBuildingType buildingType)
    {
        foreach (EClientType clientType in GameData.ExistingClientTypes) RefreshRecipe(buildingType, clientType);
    }

    public static void RefreshRecipes(EClientType clientType)
    {
        foreach (EBuildingType buildingType in _perfectRecipes.Keys) RefreshRecipe(buildingType, clientType);
    }

    public static void RefreshRecipe(EBuildingType buildingType, EClientType clientType)
    {
        if (!_perfectRecipes.ContainsKey(buildingType))
            _perfectRecipes[buildingType] = new Dictionary<EClientType, Dictionary<EIngredientName, int>>();

        // A new dictionary replaces the old recipe, so ingredients no longer in the recipe data
        // drop out instead of keeping their old quantities.
        _perfectRecipes[buildingType][clientType] = new Dictionary<EIngredientName, int>();
        // Integer Random.Range excludes its upper bound, hence the + 1: PerfectMin 2 and
        // PerfectMax 4 yield 2, 3 or 4.
        foreach (RecipeIngredientData recipeIngredientData in (GameData.GetBuildingData(buildingType) as
                     ShopRecipeData).GetRecipeData(clientType).RecipeIngredients)
            _perfectRecipes[buildingType][clientType][recipeIngredientData.Name] =
                    Random.Range(recipeIngredientData.PerfectMin, recipeIngredientData.PerfectMax + 1);
    }

    public static Dictionary<EIngredientName, int> GetPerfectRecipe(EBuildingType buildingType, EClientType clientType)
    {
        return _perfectRecipes[buildingType][clientType];
    }


    public static void RefreshShopsDailyValues()
    {
        // The order matters: daily grades are refreshed first, best grades are then rebuilt from
        // them, so they already reflect this day's grades when each shop's RefreshDailyValues
        // runs.
        foreach (Shop shop in _shops) shop.RefreshDailyGrades();

        RefreshBestGrades();

        foreach (Shop shop in _shops) shop.RefreshDailyValues();
    }

    private static void RefreshBestGrades()
    {
        foreach (EClientType clientType in GameData.ExistingClientTypes)
        foreach (EBuildingType shopType in _shopsByType.Keys)
        {
            // Starting from 0 means an empty list, or a list with only negative grades, gives a
            // best grade of 0.
            _bestShopsGrades[clientType][shopType] = 0;

            foreach (Shop shop in _shopsByType[shopType])
            {
                int grade = shop.GetGrade(clientType);
                if (grade > _bestShopsGrades[clientType][shopType]) _bestShopsGrades[clientType][shopType] = grade;
            }
        }
    }

    public static int GetBestGrade(EBuildingType shopType, EClientType clientType)
    {
        // Any missing entry triggers a full recompute; a building type that has never had a shop
        // added is still missing afterwards, and the lookup below throws.
        if (!_bestShopsGrades.ContainsKey(clientType) || !_bestShopsGrades[clientType].ContainsKey(shopType)) RefreshBestGrades();

        return _bestShopsGrades[clientType][shopType];
    }

    public static List<Shop> GetShopsByType(EBuildingType shopType)
    {
        if (_shopsByType.ContainsKey(shopType)) return _shopsByType[shopType];

        // For an unknown type the empty list is new and not stored, so adding to it registers
        // nothing; for a known type the live list itself is returned.
        return new List<Shop>();
    }

    public static Shop GetShopById(string shopId)
    {
        // Linear search over all shops; null when no id matches.
        foreach (Shop shop in _shops)
            if (shop.UniqueId == shopId)
                return shop;

        return null;
    }
}
