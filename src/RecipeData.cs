/*
 * A client type's recipe as a list of ingredients; asking for an ingredient that is not listed
 * returns a new value instead of throwing.
 */
using UnityEngine;

[System.Serializable]
public struct RecipeData
{
    public EClientType ClientType;
    public RecipeIngredientData[] RecipeIngredients;

    public RecipeIngredientData GetRecipeIngredientData(EIngredientName ingredientName)
    {
        foreach (RecipeIngredientData recipeIngredient in RecipeIngredients)
        {
            if (recipeIngredient.Name == ingredientName)
            {
                return recipeIngredient;
            }
        }
        return new RecipeIngredientData();
    }
}
