/*
 * Lists shop reports two per page, with up and down buttons and a page counter. Refresh updates
 * the total sales, shows the no-shops notice when the list is empty and returns to the first page.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopsReportPanel : MonoBehaviour
{
    [SerializeField]
    private TMP_Text _totalSalesText;
    [SerializeField]
    private GameObject _noShops;

    [SerializeField]
    private ShopReport _shopReport1;
    [SerializeField]
    private ShopReport _shopReport2;

    [SerializeField]
    private Button _buttonUp;
    [SerializeField]
    private Button _buttonDown;

    [SerializeField]
    private TMP_Text _pageCountText;

    private int _currentPage;

    public void Refresh()
    {
        _totalSalesText.text = string.Format("${0}", DailyStatsManager.CompletedStats.Shops.TotalShopSales);

        _noShops.SetActive(ShopsManager.Shops.Count == 0);

        _currentPage = 0;

        RefreshPage();
    }

    private void RefreshPage()
    {
        // Page p shows shops 2p and 2p+1. With 5 shops, page 2 shows only shop 4 and hides the
        // second report.
        bool hasShop0 = _currentPage * 2 < ShopsManager.Shops.Count;
        bool hasShop1 = _currentPage * 2 + 1 < ShopsManager.Shops.Count;

        _shopReport1.gameObject.SetActive(hasShop0);
        _shopReport2.gameObject.SetActive(hasShop1);

        if (hasShop0)
        {
            _shopReport1.Refresh(ShopsManager.Shops[_currentPage * 2]);
        }
        if (hasShop1)
        {
            _shopReport2.Refresh(ShopsManager.Shops[_currentPage * 2 + 1]);
        }

        _buttonUp.interactable = _currentPage > 0;
        // The last page index is (Count - 1) / 2. For 5 shops that is 2, and the counter reads
        // "3/3". With 0 shops, integer division truncates -1/2 to 0, giving "1/1" with both
        // reports hidden.
        _buttonDown.interactable = _currentPage < (ShopsManager.Shops.Count - 1) / 2;

        _pageCountText.text = string.Format("{0}/{1}", (_currentPage + 1), ((ShopsManager.Shops.Count - 1) / 2 + 1));
    }

    public void OnUpButtonClicked()
    {
        _currentPage = Mathf.Max(0, _currentPage - 1);
        RefreshPage();
    }

    public void OnDownButtonClicked()
    {
        // The extra Max(0, ...) keeps the page at zero when the last-page formula would be
        // negative.
        _currentPage = Mathf.Min(_currentPage + 1, Mathf.Max(0, (ShopsManager.Shops.Count - 1) / 2));
        RefreshPage();
    }
}
