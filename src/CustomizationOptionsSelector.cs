/*
 * Builds a row of color buttons for one customization part of a building and writes the chosen
 * option back to that building. Initialize rebuilds the buttons, marks the one whose index equals
 * the building's current flag value, and resizes the panel. Each button holds this selector and
 * calls SelectOption with its own index.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CustomizationOptionsSelector : MonoBehaviour {
    [SerializeField]
    private RectTransform _rectTransform;
    [SerializeField]
    private TMP_Text _nameText;
    [SerializeField]
    private Transform _buttonsHolder;
    [SerializeField]
    private ToggleGroup _buttonsToggleGroup;
    [SerializeField]
    private CustomizationOptionButton _buttonPrefab;

    private CustomizableBuilding _building;
    private ECustomizationFlag _flag;
    private readonly List<CustomizationOptionButton> _buttons = new();

    public void Initialize(CustomizableBuilding building, CustomizationPart part) {
        _building = building;
        _flag = part.Flag;

        _nameText.text = part.Name;

        // Old buttons are destroyed so that repeated Initialize calls don't stack rows.
        foreach (Transform child in _buttonsHolder) {
            Destroy(child.gameObject);
        }

        int currentFlag = _building.GetFlag(_flag);
        _buttons.Clear();
        for (int i = 0; i < part.OptionColors.Count; i++) {
            CustomizationOptionButton button = Instantiate(_buttonPrefab, _buttonsHolder);
            button.Initialize(i, part.OptionColors[i], _buttonsToggleGroup, this,
                i==currentFlag);
            _buttons.Add(button);
        }

        Vector2 size = _rectTransform.sizeDelta;
        // The width grows with the option count: 4 options give 4 * 100 + 20 = 420.
        size.x = part.OptionColors.Count * 100 + 20;
        _rectTransform.sizeDelta = size;
    }

    public void SelectOption(int index) {
        _building.SetFlag(_flag, index);
    }
}
