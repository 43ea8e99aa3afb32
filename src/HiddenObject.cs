using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The day's hidden tanuki: finding it pays, counts, and gives the day's shop hint.
/// </summary>
public class HiddenObject : MonoBehaviour, IPointerDownHandler
{
    [Header("Inner References")]
    [SerializeField] private SpriteRenderer _spriteRenderer;

    private bool _isFound;

    public void Initialize(Vector3 position, int spriteOrder)
    {
        transform.position = position;
        _spriteRenderer.sortingOrder = spriteOrder;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (_isFound)
        {
            return;
        }
        _isFound = true;

        SoundsManager.PlaySound(ESoundName.HiddenObject);

        // Paid like cleaned trash, as a daily activity.
        MoneyManager.ChangeMoney(GameParameters.MoneyPerTanuki, false, true);
        FXManager.SpawnMoneyFX((Vector2)transform.position + Vector2.up * 0.3f);
        SoundsManager.PlaySound(ESoundName.Money);

        DailyStatsManager.RegisterHiddenObject();
        AchievementsManager.UnlockTanuki();

        GiveShopHint();

        // Leaves the holder at once, so the end of the day does not count it as missed.
        Destroy(gameObject);
    }

    /// <summary>
    /// Picks a random shop and a random client type other than Yokai, whose tastes never matter,
    /// and tells one of that client type's tastes there: for a selection shop, an article it likes.
    /// </summary>
    private void GiveShopHint()
    {
        EClientType[] clientTypes = GameData.ExistingClientTypes.Where(x => x != EClientType.Yokai).ToArray();
        if (ShopsManager.Shops.Count == 0 || clientTypes.Length == 0)
        {
            return;
        }

        Shop shop = ShopsManager.Shops[Random.Range(0, ShopsManager.Shops.Count)];
        ShopHintData hint = new ShopHintData
        {
            ShopType = shop.Data.BuildingType,
            ClientType = clientTypes[Random.Range(0, clientTypes.Length)]
        };

        if (shop is ShopRecipe recipeShop)
        {
            EIngredientName ingredient = recipeShop.Data.Ingredients[Random.Range(0, recipeShop.Data.Ingredients.Length)].Name;
            hint.IsRecipe = true;
            hint.IngredientDisplayName = GameData.GetIngredientDisplayName(ingredient);
            hint.PerfectQuantity = recipeShop.GetRecipeIngredientCorrectAmount(hint.ClientType, ingredient);
        }
        else if (shop is ShopSelection selectionShop)
        {
            List<EArticleName> likedArticles = ShopsManager.GetPerfectSelection(selectionShop.Data.BuildingType, hint.ClientType);
            hint.ArticleDisplayName = GameData.GetArticleDisplayName(likedArticles[Random.Range(0, likedArticles.Count)]);
            hint.IsArticleLiked = true;
        }

        DailyStatsManager.RegisterShopHint(hint);
        PopupManager.QueueShopHintPopup(hint);
    }
}
