/*
 * Shows a badge for one client type, using the type's icon and a tooltip of "Perfect for" followed
 * by the type's tooltip text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PerfectIndicator : MonoBehaviour
{
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private TooltipOnHover _tooltip;

    public void Initialize(ClientTypeData data)
    {
        _icon.sprite = data.Icon;
        _tooltip.Refresh("Perfect for " + data.IconTooltip);
    }
}
