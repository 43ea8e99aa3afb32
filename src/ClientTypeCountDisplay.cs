/*
 * Shows one client type's resident count in the daily report, with its icon, its name and the
 * signed change from the previous day.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClientTypeCountDisplay : MonoBehaviour {
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private TooltipOnHover _tooltip;
    [SerializeField]
    private TMP_Text _nameText;
    [SerializeField]
    private TMP_Text _valueText;
    [SerializeField]
    private TMP_Text _differenceText;

    public void Refresh(int currentValue, int previousValue, ClientTypeData data) {
        _icon.sprite = data.Icon;
        _tooltip.Refresh(data.IconTooltip);

        _nameText.text = data.IconTooltip;
        _valueText.text = $"{currentValue}";

        // Only a positive difference gets an explicit "+", because a negative number already
        // prints its own "-". For example, current 5 and previous 8 give "-3" in the negative
        // color, while a difference of 0 prints "0" in the positive color.
        _differenceText.text = (currentValue - previousValue > 0 ? "+" : "") + $"{currentValue - previousValue}";
        _differenceText.color = (currentValue - previousValue >= 0) ? UIParameters.ColorPositive : UIParameters.ColorNegative;
    }
}
