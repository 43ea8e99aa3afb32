/*
 * Management window for a recipe shop, with the shop header, ingredient selectors, product price
 * controls, a satisfaction report and the hint/thoughts pager. Initialize wires each part to one
 * ShopRecipe. Refresh derives cost from the ingredients, then price and profit, and redraws the
 * recipe visual. Each ingredient selector calls Refresh after a quantity change, so these values
 * stay current.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopRecipeManagementWindow : MonoBehaviour
{
    [SerializeField]
    private ShopNameDisplay _shopNameDisplay;
    [SerializeField]
    private Image _levelImage;
    [SerializeField]
    private Image _shopImage;
    [SerializeField]
    private ShopManagementSatisfactionReport _satisfactionReport;
    [SerializeField]
    private HintAndThoughtsDisplay _hintAndThoughtDisplay;

    [Header("Recipe")]
    [SerializeField]
    private TMP_Text _productNameText;
    [SerializeField]
    private Transform _recipeVisualHolder;
    [SerializeField]
    private IngredientSelector[] _ingredientSelectors;

    [Header("Cost and Price")]
    [SerializeField]
    private TMP_Text _costText;
    [SerializeField]
    private TMP_Text _priceText;
    [SerializeField]
    private TMP_Text _profitText;
    [SerializeField]
    private Button _minusButton;
    [SerializeField]
    private Button _plusButton;

    private ShopRecipe _shop;
    private RecipeVisual _recipeVisual;

    public void Initialize(ShopRecipe shop)
    {
        _shop = shop;

        _shopNameDisplay.Initialize(shop);

        _levelImage.sprite = UIParameters.GetShopLevelSprite(shop.EfficiencyLevel);

        _shopImage.sprite = shop.Data.ShopSprite;

        _productNameText.text = "Customize your " + shop.Data.ProductName;
        // The previous recipe visual is replaced with this shop's prefab. This has to happen
        // before the selectors are initialized, because each selector calls Refresh, which uses
        // _recipeVisual.
        foreach(Transform child in _recipeVisualHolder)
        {
            Destroy(child.gameObject);
        }
        _recipeVisual = Instantiate(shop.Data.RecipeVisual, _recipeVisualHolder);

        // The loop runs over the shop's ingredients, so _ingredientSelectors needs at least that
        // many entries. Any extra selectors are left untouched.
        for (int i = 0; i < shop.Data.Ingredients.Length; i++)
        {
            _ingredientSelectors[i].Initialize(shop.Data.Ingredients[i], shop, this);
        }

        _plusButton.onClick.RemoveAllListeners();
        _minusButton.onClick.RemoveAllListeners();
        _plusButton.onClick.AddListener(OnPlusButtonClicked);
        _minusButton.onClick.AddListener(OnMinusButtonClicked);

        _satisfactionReport.Initialize(shop);

        // The hint page is included only when the Recipe service is active and the day's hint
        // targets this shop's building type. Otherwise the pager starts on thoughts.
        bool emphaseHint = ServicesManager.IsServiceActive(EServiceName.Recipe) && DailyStatsManager.CompletedStats.Shops.ShopHint.ShopType == shop.Data.BuildingType;
        _hintAndThoughtDisplay.Initialize(DailyStatsManager.CompletedStats.GetSavedThoughts(_shop.UniqueId), DailyStatsManager.CompletedStats.Shops.ShopHint, emphaseHint);

        Refresh();
    }

    public void Refresh()
    {
        int cost = _shop.GetProductCost();
        int price = _shop.ProductPrice;

        _costText.text = string.Format("${0}", cost);
        _priceText.text = string.Format("${0}", price);
        _profitText.text = string.Format("${0}", price - cost);
        _profitText.color = (price - cost) > 0 ? UIParameters.ColorPositive : UIParameters.ColorNegative;

        // Example: cost 4 and price 6 give a profit of 2, so both buttons are enabled while 2 is
        // below MaxShopProfitPerSale.
        _minusButton.interactable = (price - cost) > 0;
        _plusButton.interactable = (price - cost) < GameParameters.MaxShopProfitPerSale;

        _recipeVisual.Refresh(_shop.IngredientsQuantity);
    }

    public void OnPlusButtonClicked()
    {
        _shop.ChangeProductPrice(1);
        Refresh();
    }
    public void OnMinusButtonClicked()
    {
        // The handler checks the price itself, so the product price never drops below zero.
        if (_shop.ProductPrice > 0)
        {
            _shop.ChangeProductPrice(-1);
            Refresh();
        }
    }
}
