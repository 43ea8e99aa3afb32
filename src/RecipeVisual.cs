using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents the visual of a shop recipe.
/// </summary>
public class RecipeVisual : MonoBehaviour
{
    /// <summary>
    /// All ingredients that can be placed in this recipe.
    /// </summary>
    [SerializeField]
    private RecipeIngredientVisual[] _ingredientVisuals;

    /// <summary>
    /// Refreshes the recipe, activating ingredients that form the recipe.
    /// </summary>
    /// <param name="ingredientsQuantity"> The quantities of each ingredient in the recipe. </param>
    public void Refresh(Dictionary<EIngredientName, int> ingredientsQuantity)
    {
        // Each visual is the Index-th piece of its ingredient. It shows when that ingredient's
        // quantity is at least Index.
        foreach(RecipeIngredientVisual ingredient in _ingredientVisuals)
        {
            // Ingredients missing from the dictionary hide all their visuals.
            ingredient.gameObject.SetActive(ingredientsQuantity.ContainsKey(ingredient.Ingredient) && ingredientsQuantity[ingredient.Ingredient] >= ingredient.Index);
        }
    }
}
