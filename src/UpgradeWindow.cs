/*
 * Shows a building's one or two upgrade options with icon, price, the day's price-change badge,
 * details and effects, and hides itself once the building is upgraded. Initialize stores the
 * building and runs Refresh. Clicking an option executes it, redraws the window and previews it
 * again. Hovering an option previews it, and leaving stops the preview. Whether the player has
 * enough money decides both the price colour and whether the button can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UpgradeWindow : MonoBehaviour
{
    #region Serialized Fields
    [SerializeField] GameObject _twoOptionsIntro, _oneOptionIntro;
    [SerializeField, Header("Button 1")] Button _button1;
    [SerializeField] Image _upgrade1Icon;
    [SerializeField] TMP_Text _upgrade1TextPrice;
    [SerializeField] GameObject _upgrade1DiscountObject;
    [SerializeField] Image _upgrade1DiscountBackground;
    [SerializeField] TMP_Text _upgrade1DiscountText;
    [SerializeField] TMP_Text _upgrade1TextDetails;
    [SerializeField] TMP_Text _upgrade1TextEffects;
    [SerializeField] GameObject _upgrade1ShopLevelStars;
    /// <summary>
    /// Shown only when the building offers a second upgrade.
    /// </summary>
    [SerializeField, Header("Button 2")] GameObject[] _button2GameObjects;
    [SerializeField] Button _button2;
    [SerializeField] Image _upgrade2Icon;
    [SerializeField] TMP_Text _upgrade2TextPrice;
    [SerializeField] GameObject _upgrade2DiscountObject;
    [SerializeField] Image _upgrade2DiscountBackground;
    [SerializeField] TMP_Text _upgrade2DiscountText;
    [SerializeField] TMP_Text _upgrade2TextDetails;
    [SerializeField] TMP_Text _upgrade2TextEffects;
    [SerializeField] GameObject _upgrade2ShopLevelStars;
    #endregion

    private UpgradableBuilding _building;

    public void Initialize(UpgradableBuilding building)
    {
        _building = building;
        Refresh();
    }

    private void Refresh()
    {
        // Once the building is upgraded the window deactivates and nothing below runs.
        gameObject.SetActive(!_building.IsUpgraded);
        if (!_building.IsUpgraded)
        {
            #region Refresh Window
            // The day's percentage price change only drives the badge; the shown price comes from
            // TruePrice.
            int priceChangePercentage = DailyEventsManager.GetUpgradesPriceChangePercentage();
            #region Refresh Button1
            // Read without a length check, so the building must offer at least one upgrade.
            UpgradeData upgradeData1 = _building.Upgrades[0];

            _upgrade1Icon.sprite = upgradeData1.UISprite;
            _upgrade1TextPrice.text = $"${upgradeData1.TruePrice}";
            // Example: with Money 500 and TruePrice 600 the price shows in the negative colour and
            // the button below is disabled.
            _upgrade1TextPrice.color = MoneyManager.Money >= upgradeData1.TruePrice ? UIParameters.ColorPositive : UIParameters.ColorNegative;
            // The badge is hidden when the change is 0. For +15 it reads "+15%" on the negative
            // colour; for -10 the minus comes from the number itself, giving "-10%" on the
            // positive colour.
            _upgrade1DiscountObject.SetActive(priceChangePercentage != 0);
            string upgrade1Prefix = priceChangePercentage > 0 ? "+" : "";
            _upgrade1DiscountText.text = $"{upgrade1Prefix}{priceChangePercentage}%";
            _upgrade1DiscountBackground.color = priceChangePercentage > 0 ? UIParameters.ColorNegative : UIParameters.ColorPositive;
            // A null Details shows as empty text.
            _upgrade1TextDetails.text = upgradeData1.Details ?? "";
            _upgrade1TextEffects.text = _building.GetUpgradeDescription(upgradeData1);
            _upgrade1ShopLevelStars.SetActive(upgradeData1.NewShopLevel > 0);

            _button1.interactable = MoneyManager.Money >= upgradeData1.TruePrice;
            #endregion
            #region Refresh Button 2
            // Only the first two upgrades are ever shown.
            bool hasTwoAvailableOptions = _building.Upgrades.Length > 1;

            _twoOptionsIntro.SetActive(hasTwoAvailableOptions);
            _oneOptionIntro.SetActive(!hasTwoAvailableOptions);
            foreach (GameObject go in _button2GameObjects) go.SetActive(hasTwoAvailableOptions);
            if (hasTwoAvailableOptions)
            {
                UpgradeData upgradeData2 = _building.Upgrades[1];

                _upgrade2Icon.sprite = upgradeData2.UISprite;
                _upgrade2TextPrice.text = $"${upgradeData2.TruePrice}";
                _upgrade2TextPrice.color = MoneyManager.Money >= upgradeData2.TruePrice ? UIParameters.ColorPositive : UIParameters.ColorNegative;
                _upgrade2DiscountObject.SetActive(priceChangePercentage != 0);
                // The prefix computed for button 1 is reused, since both options share the same
                // percentage.
                _upgrade2DiscountText.text = $"{upgrade1Prefix}{priceChangePercentage}%";
                _upgrade2DiscountBackground.color = priceChangePercentage > 0 ? UIParameters.ColorNegative : UIParameters.ColorPositive;
                _upgrade2TextDetails.text = upgradeData2.Details ?? "";
                _upgrade2TextEffects.text = _building.GetUpgradeDescription(upgradeData2);
                _upgrade2ShopLevelStars.SetActive(upgradeData2.NewShopLevel > 0);

                _button2.interactable = MoneyManager.Money >= upgradeData2.TruePrice;
            }
            #endregion
            // Forces the layout to rebuild now, so the changed texts and toggled objects are sized
            // at once instead of on a later layout pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform as RectTransform);
            #endregion
        }
    }

    public void OnButton1Clicked()
    {
        // Passes 1 for the option shown from Upgrades[0].
        _building.ExecuteUpgrade(1);
        Refresh();
        // The pointer is still over the button, so it previews again, but only if the refreshed
        // button is still interactable.
        OnButton1PointerEnter();
    }
    public void OnButton1PointerEnter()
    {
        // Upgrades the player cannot afford are not previewed.
        if (_button1.interactable)
        {
            _building.PreviewUpgrade(1);
        }
    }
    public void OnButton2Clicked()
    {
        // Passes 2 for the option shown from Upgrades[1].
        _building.ExecuteUpgrade(2);
        Refresh();
        OnButton2PointerEnter();
    }
    public void OnButton2PointerEnter()
    {
        if (_button2.interactable)
        {
            _building.PreviewUpgrade(2);
        }
    }
    /// <summary>
    /// Shared by both buttons; it stops any preview at all.
    /// </summary>
    public void OnButtonPointerExit()
    {
        _building.StopPreviewUpgrades();
    }
}
