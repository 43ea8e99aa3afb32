/*
 * Runs the customization screen for one building. StartBuildingCustomization picks the building,
 * rebuilds one selector per customization part under the holder and shows the screen. The end
 * button hides the screen and returns the game to the Management state. The chosen building is
 * kept in a field, so the selectors refer to the building picked by the latest start.
 */
using UnityEngine;

public class BuildingCustomizationManager : Singleton<BuildingCustomizationManager>
{
    [Header("UI")]
    [SerializeField] GameObject _UIScreen = null;
    [SerializeField] Transform _selectorsHolder = null;

    [Header("Prefabs")]
    [SerializeField] CustomizationOptionsSelector _selectorPrefab = null;

    CustomizableBuilding _building = null;

    protected override void Awake()
    {
        base.Awake();
        _UIScreen.SetActive(false);
    }

    public static void StartBuildingCustomization(Building building = null)
    {
        // With no argument, the building most recently placed on the street is customized.
        _instance._building = building == null ? StreetManager.LastPlacedBuilding.CustomizableBuilding : building.CustomizableBuilding;
        _instance.RefreshCustomizationOptions();
        _instance._UIScreen.SetActive(true);
        CameraMover.Unlock();
    }

    void EndBuildingCustomization()
    {
        _instance._UIScreen.SetActive(false);
        GameManager.ChangeState(EGameState.Management);
    }

    void RefreshCustomizationOptions()
    {
        // Only children carrying a selector are destroyed, so other objects under the holder
        // survive the rebuild.
        foreach (Transform child in _selectorsHolder)
        {
            if (child.GetComponent<CustomizationOptionsSelector>() != null)
            {
                Destroy(child.gameObject);
            }
        }
        
        foreach (CustomizationPart customizationPart in _building.CustomizationParts)
        {
            CustomizationOptionsSelector buildingPartSelector = Instantiate(_selectorPrefab, _selectorsHolder);
            buildingPartSelector.Initialize(_building, customizationPart);
        }
    }

    public void OnEndButtonClicked()
    {
        EndBuildingCustomization();
    }
}
