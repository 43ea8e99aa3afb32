/*
 * Runs a shop that sells one product built from ingredient quantities. Initialize seeds quantities
 * and price from the shop's data. LoadSave and PrepareSaveData restore and store quantities and
 * profit. The grade for a client type is the maximum minus how far each quantity is from that
 * type's perfect recipe, with the perfect recipes kept by ShopsManager per building type. Price is
 * stored, and profit is derived as price minus ingredient cost. Changing an ingredient moves the
 * price by the same cost so profit stays fixed unless told otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopRecipe : Shop
{
    public ShopRecipeData Data => _shopRecipeData;
    public int ProductPrice => _productPrice;
    /// <summary>
    /// Profit is always derived: price minus the current cost of the ingredients.
    /// </summary>
    public int ProductProfit => _productPrice - GetProductCost();
    public Dictionary<EIngredientName, int> IngredientsQuantity => _ingredientsQuantity;

    private ShopRecipeData _shopRecipeData;
    private int _productPrice;
    private readonly Dictionary<EIngredientName, int> _ingredientsQuantity = new();

    public override void Initialize(ShopData data)
    {
        if (data is ShopRecipeData castedData)
        {
            _shopRecipeData = castedData;
        }
        else
        {
            Debug.LogError(data.DefaultDisplayName + " initialized with wrong type of shop data");
        }

        // base.Initialize runs before the quantities are set, and the quantities must be filled
        // before GetProductCost reads them below.
        base.Initialize(data);
        _ingredientsQuantity.Clear();
        foreach (IngredientData ingredientData in _shopRecipeData.Ingredients)
        {
            _ingredientsQuantity[ingredientData.Name] = ingredientData.StartingQuantity;
        }

        // Price is set so that the starting ProductProfit equals the data's StartingProfit.
        _productPrice = _shopRecipeData.StartingProfit + GetProductCost();

        // Perfect recipes are generated once per building type, so a second shop of the same type
        // reuses them.
        if (!ShopsManager.HasPerfectRecipes(data.BuildingType))
        {
            ShopsManager.RefreshRecipes(data.BuildingType);
        }
    }

    public void LoadSave(ShopRecipeSaveData data)
    {
        _currentEfficiencyLevel = data.EfficiencyLevel;
        _displayName = data.DisplayName;
        _uniqueId = data.UniqueId;
        foreach (IngredientQuantitySaveData ingredient in data.IngredientsQuantity)
        {
            _ingredientsQuantity[ingredient.IngredientName] = ingredient.Quantity;
        }

        // The save stores profit, not price, so the price is rebuilt from the restored quantities.
        // This keeps the saved profit exact.
        _productPrice = data.ProductProfit + GetProductCost();
    }

    public ShopRecipeSaveData PrepareSaveData()
    {
        ShopRecipeSaveData res = new()
        {
            DisplayName = _displayName,
            EfficiencyLevel = _currentEfficiencyLevel,
            UniqueId = _uniqueId,
            ProductProfit = ProductProfit,
            IngredientsQuantity = new List<IngredientQuantitySaveData>()
        };
        foreach (KeyValuePair<EIngredientName, int> pair in _ingredientsQuantity)
        {
            IngredientQuantitySaveData data = new()
            {
                IngredientName = pair.Key,
                Quantity = pair.Value
            };
            res.IngredientsQuantity.Add(data);
        }

        return res;
    }

    protected override int ComputeGrade(EClientType clientType)
    {
        // Yokai clients always give the top grade, whatever the recipe.
        if (clientType == EClientType.Yokai)
        {
            return GameParameters.MaxShopGrade;
        }

        // Starts from the maximum and subtracts each ingredient's distance from the perfect
        // amount. With a maximum of 5, quantities {2, 1} against a perfect {1, 1} give 5 − 1 − 0 =
        // 4.
        int res = GameParameters.MaxShopGrade;
        // This stays true only when every quantity is 0, and an empty recipe then forces the
        // grade to 0.
        bool allQuantitiesZero = true;

        foreach (KeyValuePair<EIngredientName, int> recipeItem in _ingredientsQuantity)
        {
            int quantity = recipeItem.Value;
            int perfectQuantity = ShopsManager.GetPerfectRecipe(Data.BuildingType, clientType)[recipeItem.Key];
            res -= Mathf.Abs(quantity - perfectQuantity);

            if (quantity > 0)
            {
                allQuantitiesZero = false;
            }
        }

        if (allQuantitiesZero)
        {
            res = 0;
        }

        // Large deviations can push the sum below zero, so the grade is floored at 0.
        res = Mathf.Max(0, res);
        return res;
    }

    public int GetRecipeIngredientCorrectAmount(EClientType clientType, EIngredientName ingredient)
    {
        return ShopsManager.GetPerfectRecipe(Data.BuildingType, clientType)[ingredient];
    }

    public int GetProductCost()
    {
        int res = 0;
        foreach (IngredientData ingredientData in _shopRecipeData.Ingredients)
        {
            // Iterates the data's ingredient list and looks each one up by name, so every listed
            // ingredient must have a dictionary entry.
            res += IngredientsQuantity[ingredientData.Name] * ingredientData.Cost;
        }

        return res;
    }

    public void ChangeProductPrice(int delta)
    {
        _productPrice = Mathf.Max(0, _productPrice + delta);
    }

    protected override int ComputeMoney(EClientType clientType)
    {
        // Money earned per client is the profit, the same for every client type.
        return ProductProfit;
    }

    private int GetPerceivedProfit(EClientType clientType)
    {
        // The daily-event shift changes how profitable the product seems to a client type, not the
        // money actually earned.
        return ProductProfit + DailyEventsManager.GetProfitShift(clientType);
    }
    protected override float GetProfitClientsMultiplier(EClientType clientType)
    {
        return GameData.GetClientTypeData(clientType).GetRecipeProfitClientsMultiplier(GetPerceivedProfit(clientType));
    }

    public override float GetPriceSatisfaction(EClientType clientType)
    {
        // The curve value is scaled by the maximum price satisfaction and rounded, so the float
        // result is always a whole number.
        return Mathf.RoundToInt(GameParameters.MaxSatisfactionShopPrice * GameData.GetClientTypeData(clientType).GetRecipeProfitSatisfaction(GetPerceivedProfit(clientType)));
    }

    public void ChangeIngredientQuantity(EIngredientName ingredient, int delta, bool shouldAdjustPrice = true)
    {
        // Clamps the change so a quantity never goes below 0: quantity 2 with delta -5 gives
        // realDelta -2, leaving 0.
        int realDelta = Mathf.Max(-_ingredientsQuantity[ingredient], delta);
        _ingredientsQuantity[ingredient] += realDelta;

        if (shouldAdjustPrice)
        {
            // The price moves by the cost of the ingredients actually added or removed. Adding 2
            // of a cost-3 ingredient raises the price by 6 and leaves ProductProfit unchanged.
            ChangeProductPrice(realDelta * Data.GetIngredientData(ingredient).Cost);
        }
    }

    public override List<EIngredientName> GetPerfectIngredients(EClientType clientType)
    {
        List<EIngredientName> res = new();
        foreach (KeyValuePair<EIngredientName, int> pair in _ingredientsQuantity)
        {
            // An ingredient counts only when its quantity equals the perfect amount exactly.
            if (pair.Value == ShopsManager.GetPerfectRecipe(Data.BuildingType, clientType)[pair.Key])
            {
                res.Add(pair.Key);
            }
        }

        return res;
    }
}
