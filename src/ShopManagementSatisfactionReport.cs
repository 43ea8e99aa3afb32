/*
 * Builds one report per client type for a shop, comparing the completed day's stats with the
 * previous day's. The panel hides itself when the shop had no clients, and shows a warning while a
 * taste-change event affects the shop.
 */
using UnityEngine;

public class ShopManagementSatisfactionReport : MonoBehaviour
{
    [SerializeField]
    private Transform _clientTypeReportsHolder;
    [SerializeField]
    private ClientTypeShopReport _clientTypeShopReportPrefab;
    [SerializeField]
    private GameObject _warningSign;

    public void Initialize(Shop shop)
    {
        ShopStats currentStats = DailyStatsManager.CompletedStats.Shops.GetShopStats(shop.UniqueId);
        ShopStats previousStats = DailyStatsManager.PreviousDayStats.Shops.GetShopStats(shop.UniqueId);

        // When there are no clients the panel is hidden, but the reports below are still rebuilt.
        gameObject.SetActive(currentStats.HasClients());

        // Old reports are destroyed before one report per existing client type is instantiated.
        foreach(Transform child in _clientTypeReportsHolder)
        {
            Destroy(child.gameObject);
        }

        foreach(EClientType clientType in GameData.ExistingClientTypes)
        {
            Instantiate(_clientTypeShopReportPrefab, _clientTypeReportsHolder).Refresh(currentStats.GetClientTypeStats(clientType), previousStats.GetClientTypeStats(clientType));
        }

        if(DailyEventsManager.CurrentEvent == null)
        {
            _warningSign.SetActive(false);
        }
        else
        {
            // An all-shops taste change flags every shop. The shop-type variant flags a shop only
            // when its building type matches the event's.
            _warningSign.SetActive(DailyEventsManager.CurrentEvent.Type == EDailyEventType.TasteChangeInAllShopsForClientType ||
                                        (DailyEventsManager.CurrentEvent.Type == EDailyEventType.TasteChangeInShopTypeForClientType
                                        && DailyEventsManager.CurrentEvent.BuildingTypeParameter == shop.Data.BuildingType));
        }
    }
}
