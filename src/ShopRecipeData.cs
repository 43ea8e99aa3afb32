/*
 * A shop asset for recipe-based shops, holding the ingredients, one recipe per client type, a
 * recipe visual, the product name and a starting profit.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Buildings/Shop Recipe Data")]
public class ShopRecipeData : ShopData
{
    [Header("Recipes")]
    [SerializeField] IngredientData[] _ingredients = null;
    [SerializeField] RecipeData[] _recipes = null;
    [SerializeField] RecipeVisual _recipeVisual = null;

    [Header("Product Infos")]
    [SerializeField] string _productName = "PRODUCT_NAME";
    [SerializeField] int _startingProfit = 0;

    public IngredientData[] Ingredients => _ingredients;
    public int StartingProfit => _startingProfit;
    public RecipeVisual RecipeVisual => _recipeVisual;
    public string ProductName => _productName;

    public IngredientData GetIngredientData(EIngredientName ingredientName)
    {
        foreach (IngredientData ingredient in _ingredients)
        {
            if (ingredient.Name == ingredientName)
            {
                return ingredient;
            }
        }
        // A name that is not found yields a newly made IngredientData rather than null.
        return new IngredientData();
    }

    public RecipeData GetRecipeData(EClientType clientType)
    {
        foreach (RecipeData recipe in _recipes)
        {
            if (recipe.ClientType == clientType)
            {
                return recipe;
            }
        }
        // When several recipes share a client type, only the first counts; with none, the result
        // is an empty RecipeData whose ingredient array is null.
        return new RecipeData();
    }
}
