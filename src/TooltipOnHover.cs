/*
 * Shows the tooltip with this object's text while the pointer is over it, and hides it on pointer
 * exit or when the object is disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TooltipOnHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [TextArea]
    [SerializeField] private string _defaultText = "<MISSING TEXT>";
    private string _text;

    /// <summary>
    /// Only stores the text; a tooltip that is already showing keeps its old text until the pointer
    /// enters again.
    /// </summary>
    public void Refresh(string text)
    {
        _text = text;
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        // The default is stored into _text, so it stays until Refresh sets new text.
        if (string.IsNullOrEmpty(_text))
        {
            _text = _defaultText;
        }
        TooltipManager.ActivateTooltip(_text);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.DeactivateTooltip();
    }

    private void OnDisable()
    {
        TooltipManager.DeactivateTooltip();
    }
}
