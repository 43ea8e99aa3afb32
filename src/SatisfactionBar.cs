/*
 * Draws one satisfaction percentage as a filled bar, a stat with its change from the previous
 * value, and a color-tinted background. Refresh expects values on a 0 to 100 scale, so 40 fills
 * 40% of the background width and passes 0.4 to the color lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SatisfactionBar : MonoBehaviour {
    [SerializeField]
    private RectTransform _barBackgroundTransform;
    [SerializeField]
    private RectTransform _barFillerTransform;
    [SerializeField]
    private StatDisplay _statDisplay;
    [SerializeField]
    private Image _percentageBackground;

    public void Refresh(int currentValue, int previousValue) {
        Vector2 barSize = _barBackgroundTransform.sizeDelta;
        barSize.x *= currentValue / 100f;
        _barFillerTransform.sizeDelta = barSize;

        _statDisplay.Refresh(currentValue, previousValue, false, true);
        _percentageBackground.color = UIParameters.GetBackgroundColor(currentValue / 100f);
    }
}
