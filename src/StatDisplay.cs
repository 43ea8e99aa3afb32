/*
 * Shows an integer stat with an optional percent or dollar sign, plus its change from the previous
 * value.
 */
using TMPro;
using UnityEngine;

public class StatDisplay : MonoBehaviour
{
    [SerializeField]
    private TMP_Text _valueText;
    [SerializeField]
    private TMP_Text _differenceText;

    public void Refresh(int currentValue, int previousValue, bool isMoney = false, bool isPercentage = false)
    {
        string text = string.Format("{0}", currentValue);
        if (isPercentage)
        {
            text += "%";
        }
        if (isMoney)
        {
            // The dollar sign is added after the percent sign, so with both flags set, 12 becomes
            // "$12%".
            text = "$" + text;
        }
        _valueText.text = text;

        // Only positive changes get an explicit "+"; negative ones carry their own minus sign. A
        // change of zero shows "0" in the positive color.
        _differenceText.text = ((currentValue - previousValue) > 0 ? "+" : "") + string.Format("{0}", (currentValue - previousValue));
        _differenceText.color = (currentValue - previousValue) >= 0 ? UIParameters.ColorPositive : UIParameters.ColorNegative;
    }
}
