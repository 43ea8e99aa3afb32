/*
 * Defines one kind of street building as an editor-created asset, with its display text, prefab,
 * slot width, beauty, people, unlock requirements, price and upgrade list. Price and recycling
 * gains are computed from the stored base cost. Cost also takes in the current daily-event price
 * change. Whether the building can be bought is judged against live street, satisfaction and money
 * totals.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Buildings/Building Data")]
public class BuildingData : ScriptableObject
{
    public EBuildingType BuildingType => _buildingType;
    public string DefaultDisplayName => _defaultDisplayName;
    public string Description => _description;
    public int Beauty => _beauty;
    public int People => _people;
    public Building Prefab => _prefab;
    public float SlotWidth => _slotWidth;

    public int RequirementPeople => _requirementPeople;
    public int RequirementSatisfaction => _requirementSatisfaction;
    /// <summary>
    /// Half of the base cost, ignoring any daily price change, rounded with Mathf.RoundToInt
    /// (halves go to the even integer): a cost of 5 gives 2.5 → 2, and 7 gives 3.5 → 4.
    /// </summary>
    public int RecyclingGains => Mathf.RoundToInt(_cost / 2f);
    /// <summary>
    /// The daily-event change is added to the base cost and the result is floored at 0: a base of
    /// 10 with a change of -15 gives 0, not -5.
    /// </summary>
    public int Cost => Mathf.Max(0, _cost + DailyEventsManager.GetBuildingPriceChange(_buildingType, _cost));

    /// <summary>
    /// Reads Cost, not the base cost, so a daily price change can make a building affordable or
    /// unaffordable with the same money.
    /// </summary>
    public bool AreRequirementsMet => StreetManager.TotalPeople >= _requirementPeople && SatisfactionManager.ClampedSatisfaction >= _requirementSatisfaction && MoneyManager.Money >= Cost;

    public UpgradeData[] Upgrades => _upgrades;

    /// <summary>
    /// Null unless the preferred-client flag is ticked, so the stored enum value means nothing on
    /// its own.
    /// </summary>
    public EClientType? PreferredClientType
    {
        get
        {
            if (!_hasPreferredClientType)
            {
                return null;
            }
            return _preferredClientType;
        }
    }

    [SerializeField] private EBuildingType _buildingType;
    [SerializeField] private string _defaultDisplayName;
    [TextArea(2, 4)][SerializeField] private string _description;
    [SerializeField] private Building _prefab;
    [SerializeField] private float _slotWidth;

    [Header("Stats")]
    [SerializeField] private int _beauty;
    [SerializeField] private int _people;
    [SerializeField] private bool _hasPreferredClientType;
    [SerializeField] private EClientType _preferredClientType;

    [Header("Requirements")]
    [SerializeField] private int _requirementPeople;
    [SerializeField] private int _requirementSatisfaction;
    [SerializeField] private int _cost;

    [Header("Upgrades")]
    [SerializeField] private UpgradeData[] _upgrades;
}
