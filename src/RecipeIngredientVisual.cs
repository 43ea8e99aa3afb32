using UnityEngine;

/// <summary>
/// Represents the visual showing an ingredient used in the shop's recipe.
/// </summary>
public class RecipeIngredientVisual : MonoBehaviour
{
    /// <summary>
    /// The name of the recipe's ingredient.
    /// </summary>
    public EIngredientName Ingredient;

    /// <summary>
    /// The index of the ingredient in the recipe.
    /// </summary>
    public int Index;
}
