/*
 * Fills one client type's row in a shop's daily report: the type's icon, its recipe and price
 * grades compared with the previous day, grade-tinted backgrounds and sales figures. The row hides
 * itself when the current day had no clients of this type, so callers can create one row per type.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClientTypeShopReport : MonoBehaviour {
    [SerializeField]
    private Image _clientTypeIcon;
    [SerializeField]
    private TooltipOnHover _clientTypeTooltip;

    [Header("Satisfaction")]
    [SerializeField]
    private StatDisplay _recipeGradeDisplay;
    [SerializeField]
    private StatDisplay _priceGradeDisplay;
    [SerializeField]
    private Image _recipeGradeBackground;
    [SerializeField]
    private Image _priceGradeBackground;

    [Header("Sales")]
    [SerializeField]
    private TMP_Text _textClients;
    [SerializeField]
    private TMP_Text _textMoneyPerClient;
    [SerializeField]
    private TMP_Text _textTotalMoney;

    public void Refresh(ClientTypeShopStats currentStats, ClientTypeShopStats previousStats) {
        // Deactivating the object does not stop this method, so a hidden row still has its fields
        // filled.
        gameObject.SetActive(currentStats.ClientsCount > 0);

        ClientTypeData data = GameData.GetClientTypeData(currentStats.ClientType);
        _clientTypeIcon.sprite = data.Icon;
        _clientTypeTooltip.Refresh(data.IconTooltip);

        _recipeGradeDisplay.Refresh(currentStats.RecipeGrade, previousStats.RecipeGrade, false, false);
        _priceGradeDisplay.Refresh(currentStats.PriceGrade, previousStats.PriceGrade, false, false);
        // Each grade is divided by 10 to get the fraction used for the color lookup, so a grade of
        // 7 is passed as 0.7.
        _recipeGradeBackground.color = UIParameters.GetBackgroundColor(currentStats.RecipeGrade / 10f);
        _priceGradeBackground.color = UIParameters.GetBackgroundColor(currentStats.PriceGrade / 10f);

        // Each sales text is optional: it is written only when assigned, so a row layout without
        // these fields still refreshes.
        if (_textClients != null) {
            _textClients.text = $"{currentStats.ClientsCount}";
        }

        if (_textMoneyPerClient != null) {
            _textMoneyPerClient.text = $"${currentStats.ProfitPerClient}";
        }
        if (_textTotalMoney != null) {
            _textTotalMoney.text = $"${currentStats.ProfitTotal}";
        }
    }
}
