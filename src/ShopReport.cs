/*
 * Fills a single shop's daily report: its name, sprites, building type, total sales compared with
 * the previous day, and one client-type row per existing type. Stats for the current and previous
 * day are looked up by the shop's unique id, and each ClientTypeShopReport hides itself when its
 * type had no clients.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopReport : MonoBehaviour {
    [Header("Main")]
    [SerializeField]
    private ShopNameDisplay _shopNameDisplay;
    [SerializeField]
    private Image _shopImage;
    [SerializeField]
    private Image _levelImage;
    [SerializeField]
    private TMP_Text _buildingTypeName;

    [Header("Total Sales")]
    [SerializeField]
    private StatDisplay _totalSales;

    [Header("Client Types Details")]
    [SerializeField]
    private TMP_Text _recipeSelectionText;
    [SerializeField]
    private Transform _clientTypeReportsHolder;
    [SerializeField]
    private ClientTypeShopReport _clientTypeShopReportPrefab;

    public void Refresh(Shop shop) {
        _shopNameDisplay.Initialize(shop);

        _shopImage.sprite = shop.Data.ShopSprite;
        _levelImage.sprite = UIParameters.GetShopLevelSprite(shop.EfficiencyLevel);
        _buildingTypeName.text = shop.Data.DefaultDisplayName;

        ShopStats stats = DailyStatsManager.CompletedStats.Shops.GetShopStats(shop.UniqueId);
        ShopStats previousStats = DailyStatsManager.PreviousDayStats.Shops.GetShopStats(shop.UniqueId);

        _totalSales.Refresh(stats.TotalSales, previousStats.TotalSales, true, false);

        // Recipe shops label the column "Recipe"; every other shop gets "Selection".
        _recipeSelectionText.text = shop is ShopRecipe ? "Recipe" : "Selection";
        // Rows from the last refresh are destroyed so they don't pile up across calls. The
        // destruction completes at the end of the frame.
        foreach (Transform child in _clientTypeReportsHolder) {
            Destroy(child.gameObject);
        }
        foreach (EClientType clientType in GameData.ExistingClientTypes) {
            ClientTypeShopReport display = Instantiate(_clientTypeShopReportPrefab, _clientTypeReportsHolder);
            // A row is built for every type, even those without clients, because each row decides
            // its own visibility.
            display.Refresh(
                stats.GetClientTypeStats(clientType),
                previousStats.GetClientTypeStats(clientType));
        }

    }
}
