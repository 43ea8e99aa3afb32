/*
 * Shows an activity count and its total as two texts; for example, 3 and 5 become "3" and "/5".
 */
using TMPro;
using UnityEngine;

public class DaytimeActivityDisplay : MonoBehaviour {
    [SerializeField]
    private TMP_Text _valueText;
    [SerializeField]
    private TMP_Text _totalText;

    public void Refresh(int value, int total) {
        _valueText.text = $"{value}";
        _totalText.text = $"/{total}";
    }
}
