/*
 * A pager that shows either the day's shop hint or one saved villager thought at a time, with left
 * and right arrows. _selectedIndex -1 is the hint page and 0 upward indexes _thoughts. The hint
 * page exists only when hasShopHint is true. Refresh fills whichever content matches the index and
 * shows each arrow only when there is a page in that direction.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HintAndThoughtsDisplay : MonoBehaviour
{
    [Header("Hint")]
    [SerializeField]
    private GameObject _hintContent;
    [SerializeField]
    private Image _hintClientTypeIcon;
    [SerializeField]
    private TooltipOnHover _hintClientTypeTooltip;
    [SerializeField]
    private TMP_Text _hintIngredientText;

    [Header("Thoughts")]
    [SerializeField]
    private GameObject _thoughtContent;
    [SerializeField]
    private Image _clientTypeIcon;
    [SerializeField]
    private TooltipOnHover _clientTypeTooltip;
    [SerializeField]
    private TMP_Text _nameText;
    [SerializeField]
    private TMP_Text _thoughtText;
    [SerializeField]
    private GameObject _warningSign;

    [Header("Buttons")]
    [SerializeField]
    private Button _buttonLeft;
    [SerializeField]
    private Button _buttonRight;

    private bool _hasShopHint;
    private ShopHintData _shopHintData;
    private List<Thought> _thoughts;

    private int _selectedIndex;

    public void Initialize(List<Thought> thoughts, ShopHintData shopHintData, bool hasShopHint)
    {
        // It hides the panel when there is nothing to show.
        if(!hasShopHint && (thoughts == null || thoughts.Count == 0))
        {
            gameObject.SetActive(false);
            return;
        }
        else
        {
            gameObject.SetActive(true);
        }

        // A null list becomes an empty one, so later Count reads work when only the hint is shown.
        _thoughts = thoughts == null ? new List<Thought>() : thoughts;
        _shopHintData = shopHintData;
        _hasShopHint = hasShopHint;

        // The pager opens on the hint when there is one, otherwise on the first thought.
        _selectedIndex = _hasShopHint ? -1 : 0;

        Refresh();
    }

    public void Refresh()
    {
        if(_selectedIndex == -1)
        {
            _hintContent.SetActive(true);
            _thoughtContent.SetActive(false);

            ClientTypeData clientType = GameData.GetClientTypeData(_shopHintData.ClientType);
            _hintClientTypeIcon.sprite = clientType.Icon;
            _hintClientTypeTooltip.Refresh(clientType.IconTooltip);
            // Example: a recipe hint with PerfectQuantity 3 shows "3" followed by the ingredient
            // name. Other hints show the article display name, or an empty string when that name
            // is null.
            _hintIngredientText.text = _shopHintData.IsRecipe ? string.Format("{0} {1}", _shopHintData.PerfectQuantity, _shopHintData.IngredientDisplayName) : _shopHintData.ArticleDisplayName ?? "";
        }
        else if(_selectedIndex < _thoughts.Count)
        {
            // With no hint and an empty list, Initialize has already hidden the panel, so an index
            // past the list leaves the content unchanged.
            _hintContent.SetActive(false);
            _thoughtContent.SetActive(true);
            Thought currentThought = _thoughts[_selectedIndex];
            ClientTypeData clientType = GameData.GetClientTypeData(currentThought.ClientType);
            _clientTypeIcon.sprite = clientType.Icon;
            _clientTypeTooltip.Refresh(clientType.IconTooltip);
            _nameText.text = currentThought.VillagerName;
            _thoughtText.text = currentThought.Text;
            // The warning shows when today's taste-change event targets this thought's client
            // type, either in all shops or only in shops whose building type matches the shop the
            // thought came from.
            _warningSign.SetActive(DailyEventsManager.CurrentEvent != null && 
                                    ((DailyEventsManager.CurrentEvent.Type == EDailyEventType.TasteChangeInAllShopsForClientType && DailyEventsManager.CurrentEvent.ClientTypeParameter == currentThought.ClientType) ||
                                    (DailyEventsManager.CurrentEvent.Type == EDailyEventType.TasteChangeInShopTypeForClientType && DailyEventsManager.CurrentEvent.ClientTypeParameter == currentThought.ClientType
                                    && DailyEventsManager.CurrentEvent.BuildingTypeParameter == ShopsManager.GetShopById(currentThought.ShopId).Data.BuildingType)));
        }

        // Example: with a hint and 2 thoughts, index -1 shows only the right arrow and index 1
        // shows only the left arrow.
        _buttonLeft.gameObject.SetActive(_selectedIndex > (_hasShopHint ? -1 : 0));
        _buttonRight.gameObject.SetActive(_selectedIndex < _thoughts.Count - 1);
    }

    public void OnButtonRightClicked()
    {
        // The clamp keeps the index in range. With a hint and no thoughts, Count - 1 is -1, so the
        // index stays on the hint page.
        _selectedIndex = Mathf.Min(_selectedIndex + 1, _thoughts.Count - 1);

        Refresh();
    }

    public void OnButtonLeftClicked()
    {
        // The lower bound is -1 only when a hint exists, so the hint page cannot be reached
        // without one.
        _selectedIndex = Mathf.Max(_selectedIndex - 1, _hasShopHint ? -1 : 0);

        Refresh();
    }
}
