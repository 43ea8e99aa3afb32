/*
 * Shows a shop's display name in a text field that stays locked until the edit button unlocks and
 * focuses it. Finishing the edit writes the new name back to the shop and locks the field again at
 * the end of the frame. When Steam is initialized, the edit button also opens Steam's floating
 * gamepad keyboard over the field.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopNameDisplay : MonoBehaviour
{
    #region Serialized Fields
    [SerializeField] private TMP_InputField _inputField;
    #endregion
    #region Methods
    private Shop _shop;

    /// <summary>
    /// Must be called before the other methods, since they all use _shop.
    /// </summary>
    public void Initialize(Shop shop)
    {
        _shop = shop;
        _inputField.text = _shop.DisplayName;
        _inputField.interactable = false;
    }

    public void OnEndEdit(string newName)
    {
        _shop.SetDisplayName(newName);
        StartCoroutine(WaitAndSetNotInteractible());
    }
    private IEnumerator WaitAndSetNotInteractible()
    {
        yield return new WaitForEndOfFrame();
        _inputField.interactable = false;
    }

    public void OnEditButtonClicked()
    {
        _inputField.interactable = true;
        _inputField.Select();
        // Without Steam, the field is just unlocked and focused for normal keyboard input.
        if (!SteamManager.Initialized)
        {
            return;
        }
        RectTransform rectTransform = _inputField.gameObject.GetComponent<RectTransform>();
        // Each early return below still leaves the field editable, only without the gamepad
        // keyboard.
        if (rectTransform == null)
        {
            return;
        }
        Canvas canvas = rectTransform.GetComponentInParent<Canvas>();
        if (canvas == null)
        {
            return;
        }
        var fieldRect = RectTransformUtility.PixelAdjustRect(rectTransform, canvas);
        Steamworks.SteamUtils.ShowFloatingGamepadTextInput(Steamworks.EFloatingGamepadTextInputMode.k_EFloatingGamepadTextInputModeModeSingleLine, (int)fieldRect.x, (int)fieldRect.y, (int)fieldRect.size.x, (int)fieldRect.size.y);
    }
    #endregion
}
