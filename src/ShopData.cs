/*
 * Adds shop settings to building data: a thought preview theme, a shop sprite and an efficiency
 * level defaulting to 1.
 */
using UnityEngine;

public class ShopData : BuildingData
{
    [Header("Shop")]
    [SerializeField] EThoughtPreviewTheme _thoughtRecipeTheme;
    [SerializeField] Sprite _shopSprite = null;
    [SerializeField] int _efficiencyLevel = 1;

    public EThoughtPreviewTheme ThoughtRecipeTheme => _thoughtRecipeTheme;
    public int EfficiencyLevel => _efficiencyLevel;
    public Sprite ShopSprite => _shopSprite;
}
