/*
 * Fills a building card's UI from a BuildingData record and shows or hides each section to match
 * it. Initialize reads the record's values together with live game state (people on the street,
 * clamped satisfaction, money and daily price change) and colors each requirement and the cost as
 * met or unmet. Because of that, the colors are only accurate as of the Initialize call.
 * Initialize ends by clearing the selected state, so SetSelected(true) must come after it to
 * stick. The close button hands control back to BuildingSelectionManager.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BuildingCard : MonoBehaviour
{
    /// <summary>
    /// Name of the bool parameter on the card's Animator that drives the selected look.
    /// </summary>
    protected const string ANIMATOR_SELECTED = "Selected";
        
    [SerializeField] private Animator _animator;

    [Header("UI")]
    [SerializeField] private TMP_Text _nameText;
    [SerializeField] private TMP_Text _descriptionText;

    [Header("Stats")]
    [SerializeField] private GameObject _peopleObject;
    [SerializeField] private TMP_Text _peopleText;
    [SerializeField] private GameObject _clientTypeObject;
    [SerializeField] private TMP_Text _mostlyText;
    [SerializeField] private Image _clientTypeIcon;
    [SerializeField] private TooltipOnHover _clientTypeTooltip;
    [SerializeField] private GameObject _beautyObject;
    [SerializeField] private TMP_Text _beautyText;

    [Header("Shop")]
    [SerializeField] private GameObject _shopPart;
    [SerializeField] private Image _shopLevelIcon;

    [Header("Requirements")]
    [SerializeField] private GameObject _requirementsPart;
    [SerializeField] private GameObject _requirementPeoplePart;
    [SerializeField] private GameObject _requirementSatisfactionPart;
    [SerializeField] private GameObject _requirementBarPart;
    [SerializeField] private TMP_Text _requirementPeopleText;
    [SerializeField] private Image _requirementSatisfactionIcon;
    [SerializeField] private Image _requirementsatisfactionContourBackground;
    [SerializeField] private Image _requirementsatisfactionContourFiller;
    [SerializeField] private TMP_Text _requirementSatisfactionText;

    [Header("Cost")]
    [SerializeField] private TMP_Text _costText;
    [SerializeField] private GameObject _discountObject;
    [SerializeField] private Image _discountBackground;
    [SerializeField] private TMP_Text _discountText;

    public virtual void Initialize(BuildingData buildingData)
    {
        _nameText.text = buildingData.DefaultDisplayName;
        _descriptionText.text = buildingData.Description;

        _peopleObject.SetActive(buildingData.People > 0);
        // The text is written even when the count is zero; the line above simply hides it then.
        _peopleText.text = string.Format("+{0} people", buildingData.People);

        // The client-type row needs people to house, a preferred type set on the record, and a
        // mission that uses more than one client type.
        if (buildingData.People > 0 && buildingData.PreferredClientType != null && MissionParameters.IsMultipleClientTypes)
        {
            _clientTypeObject.SetActive(true);

            // Yokai buildings read "Only"; every other preferred type reads "Mostly".
            _mostlyText.text = buildingData.PreferredClientType == EClientType.Yokai ? "Only" : "Mostly";

            // The cast from the nullable value is reached only after the null check above.
            ClientTypeData clientTypeData = GameData.GetClientTypeData((EClientType)buildingData.PreferredClientType);
            _clientTypeIcon.sprite = clientTypeData.Icon;
            _clientTypeTooltip.Refresh(clientTypeData.IconTooltip);
        }
        else
        {
            _clientTypeObject.SetActive(false);
        }

        _beautyObject.SetActive(buildingData.Beauty > 0);
        _beautyText.text = string.Format("+{0} beauty", buildingData.Beauty);

        // Only ShopData records show the shop part, with an icon chosen by their efficiency level.
        if (buildingData is ShopData shop)
        {
            _shopPart.SetActive(true);
            _shopLevelIcon.sprite = UIParameters.GetShopLevelSprite(shop.EfficiencyLevel);
        }
        else
        {
            _shopPart.SetActive(false);
        }
        
        // The requirements block appears if either requirement is above zero, and each sub-part is
        // then shown only for its own non-zero requirement.
        if (buildingData.RequirementPeople > 0 || buildingData.RequirementSatisfaction > 0)
        {
            _requirementsPart.SetActive(true);

            _requirementPeopleText.text = string.Format("{0}", buildingData.RequirementPeople);
            // Green-or-red style coloring: the positive color when the street's current total
            // people already meets the requirement.
            _requirementPeopleText.color = StreetManager.TotalPeople >= buildingData.RequirementPeople ? UIParameters.ColorPositive : UIParameters.ColorNegative;

            _requirementSatisfactionIcon.sprite = SatisfactionManager.GetSatisfactionLevel(buildingData.RequirementSatisfaction).Icon;
            // The background contour fills 0.02 past the filler so it shows as a rim: a
            // requirement of 50 gives a filler of 0.5 and a background of 0.52.
            _requirementsatisfactionContourBackground.fillAmount = (float)buildingData.RequirementSatisfaction / 100 + 0.02f;
            _requirementsatisfactionContourFiller.fillAmount = (float)buildingData.RequirementSatisfaction / 100;
            _requirementSatisfactionText.text = string.Format("{0}%", buildingData.RequirementSatisfaction);
            _requirementSatisfactionText.color = SatisfactionManager.ClampedSatisfaction >= buildingData.RequirementSatisfaction ? UIParameters.ColorPositive : UIParameters.ColorNegative;

            _requirementPeoplePart.SetActive(buildingData.RequirementPeople > 0);
            _requirementSatisfactionPart.SetActive(buildingData.RequirementSatisfaction > 0);
            // The bar part appears only when both a people and a satisfaction requirement are
            // present.
            _requirementBarPart.SetActive(buildingData.RequirementPeople > 0 && buildingData.RequirementSatisfaction > 0);
        }
        else
        {
            _requirementsPart.SetActive(false);
        }

        // A cost of 0 reads "FREE"; the color compares current money with the record's Cost.
        _costText.text = buildingData.Cost == 0 ? "FREE" : string.Format("${0}", buildingData.Cost);
        _costText.color = MoneyManager.Money >= buildingData.Cost ? UIParameters.ColorPositive : UIParameters.ColorNegative;
        
        // A value of 0 means no price change today and hides the badge.
        int discount = DailyEventsManager.GetBuildingPriceChangePercentage(buildingData.BuildingType);
        _discountObject.SetActive(discount != 0);
        // Only positive values get a "+" added; negative ones already carry their minus sign, so
        // -20 reads "-20%".
        string signString = discount > 0 ? "+" : "";
        _discountText.text = string.Format("{0}{1}%", signString, discount);
        // A price rise is shown in the negative color and a discount in the positive one.
        _discountBackground.color = discount > 0 ? UIParameters.ColorNegative : UIParameters.ColorPositive;

        // Every freshly filled card starts unselected.
        SetSelected(false);
    }

    public void SetSelected(bool status)
    {
        _animator.SetBool(ANIMATOR_SELECTED, status);
    }

    public void OnCloseButtonClicked()
    {
        BuildingSelectionManager.OnBackButtonClicked();
    }
}
