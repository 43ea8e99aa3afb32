/*
 * Shows a selected article's cost, sale price and profit, lets the player move the price by one
 * dollar, and lists the client types that marked the article perfect. The parameterless Initialize
 * only shows the empty state. The other overload fills the slot, builds the indicators and calls
 * Refresh, which reads the current price from the shop's ArticlePrices.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArticleSlot : MonoBehaviour
{
    [SerializeField]
    private GameObject _filled;
    [SerializeField]
    private GameObject _empty;

    [SerializeField]
    private Image _image;
    [SerializeField]
    private TMP_Text _nameText;
    [SerializeField]
    private TMP_Text _costText;
    [SerializeField]
    private TMP_Text _priceText;
    [SerializeField]
    private TMP_Text _profitText;

    [Header("Perfect Indicators")]
    [SerializeField]
    private Transform _perfectIndicatorsHolder;
    [SerializeField]
    private PerfectIndicator _perfectIndicatorPrefab;

    [Header("Buttons")]
    [SerializeField]
    private Button _minusButton;
    [SerializeField]
    private Button _plusButton;

    private ArticleData _data;
    private ShopSelection _shop;

    /// <summary>
    /// Empty state: only visibility is swapped, and _data and _shop keep whatever they held before.
    /// </summary>
    public void Initialize()
    {
        _filled.SetActive(false);
        _empty.SetActive(true);
    }
    public void Initialize(ArticleData data, ShopSelection shop)
    {
        _filled.SetActive(true);
        _empty.SetActive(false);

        _data = data;
        _shop = shop;

        _image.sprite = data.Sprite;
        _nameText.text = GameData.GetArticleDisplayName(data.Name);

        _plusButton.onClick.RemoveAllListeners();
        _plusButton.onClick.AddListener(OnPlusButtonClicked);
        _minusButton.onClick.RemoveAllListeners();
        _minusButton.onClick.AddListener(OnMinusButtonClicked);

        RefreshPerfectIndicators();
        Refresh();
    }

    private void Refresh()
    {
        int cost = _data.Cost;
        // The dictionary is indexed directly, so the shop must hold a price entry for every
        // article shown in a slot.
        int price = _shop.ArticlePrices[_data.Name];
        _costText.text = string.Format("${0}", cost);
        _priceText.text = string.Format("${0}", price);
        // Example: cost 3 and price 5 show "$2" in the positive color. A price of 3 shows "$0" in
        // the negative color, because zero is not counted as positive.
        _profitText.text = string.Format("${0}", price - cost);
        _profitText.color = (price - cost) > 0 ? UIParameters.ColorPositive : UIParameters.ColorNegative;

        // Starting from a profit between 0 and GameParameters.MaxShopProfitPerSale, the buttons
        // keep it in that range: minus stops at zero profit and plus stops at the maximum.
        _minusButton.interactable = (price - cost) > 0;
        _plusButton.interactable = (price - cost) < GameParameters.MaxShopProfitPerSale;
    }

    private void RefreshPerfectIndicators()
    {
        // Old indicators are destroyed before new ones are made, so repeated initialization does
        // not stack them.
        foreach (Transform child in _perfectIndicatorsHolder)
        {
            Destroy(child.gameObject);
        }

        // Indicators appear only while the Recipe service is active, one for each client type
        // whose completed-day stats for this shop mark the article perfect.
        if (ServicesManager.IsServiceActive(EServiceName.Recipe))
        {
            foreach (EClientType clientType in GameData.ExistingClientTypes)
            {
                ClientTypeShopStats stats = DailyStatsManager.CompletedStats.Shops.GetShopStats(_shop.UniqueId).GetClientTypeStats(clientType);
                if (stats.IsArticleMarkedPerfect(_data.Name))
                {
                    Instantiate(_perfectIndicatorPrefab, _perfectIndicatorsHolder).Initialize(GameData.GetClientTypeData(clientType));
                }
            }
        }
    }

    public void OnPlusButtonClicked()
    {
        _shop.ChangeArticlePrice(_data.Name, 1);
        Refresh();
    }
    public void OnMinusButtonClicked()
    {
        // The handler checks the price itself, so the price never drops below zero even if the
        // button is still interactable.
        if (_shop.ArticlePrices[_data.Name] > 0)
        {
            _shop.ChangeArticlePrice(_data.Name, -1);
            Refresh();
        }
    }
}
