/*
 * Shows one client type's icon and current resident count in a HUD row, and plays a gain animation
 * when that count changes. Initialize only stores the type's data. Each Refresh reads the count
 * from StreetManager.People by the type's name, compares it with the value seen last time and, on
 * a change, shows the signed difference.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClientTypeInlineSmall : MonoBehaviour {
    private const string ANIMATOR_TRIGGER_SHOWGAIN = "ShowGain";

    [SerializeField]
    private Image _icon;
    [SerializeField]
    private TooltipOnHover _tooltip;
    [SerializeField]
    private TMP_Text _valueText;
    [SerializeField]
    private TMP_Text _gainText;
    [SerializeField]
    private Animator _animator;

    private ClientTypeData _data;
    /// <summary>
    /// Count seen on the previous Refresh. It starts at 0, so the first refresh that finds a count
    /// of, say, 12 shows "+12".
    /// </summary>
    private int _lastValue;

    public void Initialize(ClientTypeData data) {
        _data = data;

    }
    public void Refresh() {
        _icon.sprite = _data.Icon;
        _tooltip.Refresh(_data.IconTooltip);
        // A type with no entry in People yet keeps its old text and stored value, but still gets
        // its icon and tooltip.
        if (!StreetManager.People.ContainsKey(_data.Name)) {
            return;
        }
        _valueText.text = $"{StreetManager.People[_data.Name]}";
        if (_lastValue != StreetManager.People[_data.Name]) {
            ShowGain(StreetManager.People[_data.Name]-_lastValue);
            _lastValue = StreetManager.People[_data.Name];
        }
    }

    public void ShowGain(int gain) {
        string signString = gain > 0 ? "+" : "";
        _gainText.text = $"{signString}{gain}";
        _animator.SetTrigger(ANIMATOR_TRIGGER_SHOWGAIN);
    }
}
