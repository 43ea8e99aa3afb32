/*
 * Shows a shop hint by itself: the client type icon and tooltip, and text giving the perfect
 * quantity and ingredient for recipe hints or the article name otherwise.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopHintDisplay : MonoBehaviour
{
    [SerializeField]
    private Image _clientTypeIcon;
    [SerializeField]
    private TooltipOnHover _clientTypeTooltip;
    [SerializeField]
    private TMP_Text _ingredientText;

    public void Refresh(ShopHintData data)
    {
        ClientTypeData clientType = GameData.GetClientTypeData(data.ClientType);
        _clientTypeIcon.sprite = clientType.Icon;
        _clientTypeTooltip.Refresh(clientType.IconTooltip);
        // A null article name shows an empty string instead of null.
        _ingredientText.text = data.IsRecipe ? string.Format("{0} {1}", data.PerfectQuantity, data.IngredientDisplayName) : data.ArticleDisplayName ?? "";
    }
}
