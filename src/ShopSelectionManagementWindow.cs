/*
 * Management window for a selection shop: a selector for every article the shop offers, a fixed
 * row of slots for the selected articles, a satisfaction report and the hint/thoughts pager.
 * Selectors change the selection and call Refresh, which updates every selector and refills the
 * slots in SelectedArticles order.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopSelectionManagementWindow : MonoBehaviour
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

    [Header("Articles")]
    [SerializeField]
    private ArticleSelector[] _articleSelectors;
    [SerializeField]
    private ArticleSlot[] _articleSlots;

    private ShopSelection _shop;

    public void Initialize(ShopSelection shop)
    {
        _shop = shop;

        _shopNameDisplay.Initialize(shop);

        _levelImage.sprite = UIParameters.GetShopLevelSprite(shop.EfficiencyLevel);

        _shopImage.sprite = shop.Data.ShopSprite;

        // The loop runs over the shop's articles, so _articleSelectors needs at least that many
        // entries.
        for (int i = 0; i < shop.Data.Articles.Length; i++)
        {
            _articleSelectors[i].Initialize(shop.Data.Articles[i], shop, this);
        }

        _satisfactionReport.Initialize(shop);

        // The hint page is included only with the Recipe service active and the day's hint aimed
        // at this building type.
        bool emphaseHint = ServicesManager.IsServiceActive(EServiceName.Recipe) && DailyStatsManager.CompletedStats.Shops.ShopHint.ShopType == shop.Data.BuildingType;
        _hintAndThoughtDisplay.Initialize(DailyStatsManager.CompletedStats.GetSavedThoughts(_shop.UniqueId), DailyStatsManager.CompletedStats.Shops.ShopHint, emphaseHint);

        Refresh();
    }

    public void Refresh()
    {
        foreach(ArticleSelector selector in _articleSelectors)
        {
            selector.Refresh();
        }

        // Example: 3 slots and 2 selected articles fill slots 0 and 1 and empty slot 2. Selected
        // articles beyond the slot count get no slot.
        for(int i = 0; i < _articleSlots.Length; i++)
        {
            if(i < _shop.SelectedArticles.Count)
            {
                _articleSlots[i].Initialize(_shop.Data.GetArticleData(_shop.SelectedArticles[i]), _shop);
            }
            else
            {
                _articleSlots[i].Initialize();
            }
        }
    }
}
