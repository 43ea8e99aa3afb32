/*
 * Shows one ingredient row in the recipe window: its name, unit cost, the quantity in the shop's
 * recipe, and plus/minus buttons that change the quantity by one. After every change the row
 * refreshes its quantity and its perfect markers, then refreshes the whole window, so product
 * cost, profit and the recipe visual follow the new quantity.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class IngredientSelector : MonoBehaviour
{
    [SerializeField]
    private TMP_Text _nameText;
    [SerializeField]
    private TMP_Text _valueText;
    [SerializeField]
    private TMP_Text _costText;
    [SerializeField]
    private Button _minusButton;
    [SerializeField]
    private Button _plusButton;

    [Header("Perfect Indicators")]
    [SerializeField]
    private Transform _perfectIndicatorsHolder;
    [SerializeField]
    private PerfectIndicator _perfectIndicatorPrefab;

    private IngredientData _data;
    private ShopRecipe _shop;
    private ShopRecipeManagementWindow _window;

    public void Initialize(IngredientData data, ShopRecipe shop, ShopRecipeManagementWindow window)
    {
        _data = data;
        _shop = shop;
        _window = window;

        _plusButton.onClick.RemoveAllListeners();
        _plusButton.onClick.AddListener(OnPlusButtonClicked);
        _minusButton.onClick.RemoveAllListeners();
        _minusButton.onClick.AddListener(OnMinusButtonClicked);

        _nameText.text = GameData.GetIngredientDisplayName(data.Name);
        // Cost is written only here; later refreshes update only the quantity.
        _costText.text = string.Format("${0}", data.Cost);

        Refresh();
    }

    private void Refresh()
    {
        // IngredientsQuantity must contain an entry for this ingredient, or the indexer throws.
        _valueText.text = _shop.IngredientsQuantity[_data.Name].ToString();

        // Minus is disabled at zero. Nothing in this row limits plus.
        _minusButton.interactable = _shop.IngredientsQuantity[_data.Name] > 0;

        RefreshPerfectIndicators();

        // This call runs during Initialize as well, so the window must already have created its
        // recipe visual before it initializes its selectors.
        _window.Refresh();
    }

    private void RefreshPerfectIndicators()
    {
        // Existing indicators are cleared first so that each refresh rebuilds the list from the
        // current stats.
        foreach (Transform child in _perfectIndicatorsHolder)
        {
            Destroy(child.gameObject);
        }

        if (ServicesManager.IsServiceActive(EServiceName.Recipe))
        {
            foreach (EClientType clientType in GameData.ExistingClientTypes)
            {
                ClientTypeShopStats stats = DailyStatsManager.CompletedStats.Shops.GetShopStats(_shop.UniqueId).GetClientTypeStats(clientType);
                if (stats.IsIngredientMarkedPerfect(_data.Name))
                {
                    Instantiate(_perfectIndicatorPrefab, _perfectIndicatorsHolder).Initialize(GameData.GetClientTypeData(clientType));
                }
            }
        }
    }

    public void OnPlusButtonClicked()
    {
        _shop.ChangeIngredientQuantity(_data.Name, 1, true);
        Refresh();
    }

    public void OnMinusButtonClicked()
    {
        _shop.ChangeIngredientQuantity(_data.Name, -1, true);
        Refresh();
    }
}
