/*
 * One option button in a customization selector. Initialize sets its look, its starting state and
 * its ToggleGroup, and then any later change of the toggle reports this button's index to the
 * selector.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CustomizationOptionButton : MonoBehaviour
{
    [SerializeField] private Toggle _toggle;
    [SerializeField] private TMP_Text _textIndex;
    [SerializeField] private Image _imageMain;
    [SerializeField] private Image _imageClicked;

    private CustomizationOptionsSelector _selector;
    private int _index;

    public void Initialize(int index, ECustomizationColor color, ToggleGroup toggleGroup, CustomizationOptionsSelector selector, bool isOn)
    {
        _selector = selector;
        _index = index;

        // With a color, the button shows that color's sprites and no number; with None it keeps
        // its sprites and shows a number.
        if (color != ECustomizationColor.None)
        {
            CustomizationButtonColor customizationButtonColor = UIParameters.GetCustomizationButtonColor(color);
            _imageMain.sprite = customizationButtonColor.SpriteMain;
            _imageClicked.sprite = customizationButtonColor.SpriteClicked;
            _textIndex.text = "";
        }
        else
        {
            // Numbers are shown starting at one, so index 0 reads "1".
            _textIndex.text = string.Format("{0}", index + 1);
        }

        // The state is set before the listener is added, so setting it here does not call the
        // selector.
        _toggle.isOn = isOn;

        _toggle.group = toggleGroup;
        _toggle.onValueChanged.AddListener(OnToggleClicked);
    }

    public void OnToggleClicked(bool isOn)
    {
        // isOn is ignored, so a toggle switched off by its group also reports its own index.
        _selector.SelectOption(_index);
    }
}
