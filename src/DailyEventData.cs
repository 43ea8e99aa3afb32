/*
 * Describes one daily event as an asset: an event type, an int, a building type and a client type
 * as parameters, and the title, description and button text shown for it. Which parameters carry
 * meaning depends on the event type.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Daily Event Data")]
public class DailyEventData : ScriptableObject
{
    public EDailyEventType Type => _type;
    public int IntParameter => _intParameter;
    public EBuildingType BuildingTypeParameter => _buildingTypeParameter;
    public EClientType ClientTypeParameter => _clientTypeParameter;

    public string Title => _title;
    public string Description => _description;
    public string ButtonText => _buttonText;

    [SerializeField] private EDailyEventType _type;
    [SerializeField] private int _intParameter;
    [SerializeField] private EBuildingType _buildingTypeParameter;
    [SerializeField] private EClientType _clientTypeParameter;


    [SerializeField] private string _title;
    [TextArea (1, 3)][SerializeField] private string _description;
    [SerializeField] private string _buttonText;
}
