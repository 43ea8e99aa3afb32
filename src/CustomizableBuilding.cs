/*
 * Tracks which index is selected for each customization flag and shows or hides child
 * BuildingParts to match. Initialize registers every flag used by its customization parts plus the
 * upgradable building's flag at index 0; SetFlag and LoadSave change entries, and each change
 * reruns RefreshVisuals.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomizableBuilding : MonoBehaviour
{
    [SerializeField] private Building _building;
    [SerializeField] private List<CustomizationPart> _customizationParts;
    [SerializeField] private List<BuildingPart> _buildingParts;

    private readonly Dictionary<ECustomizationFlag, int> _flags = new();

    public List<CustomizationPart> CustomizationParts => _customizationParts;
    
    public void Initialize()
    {
        _flags.Clear();
        foreach (CustomizationPart customizationPart in _customizationParts)
        {
            _flags[customizationPart.Flag] = 0;
        }
        // The upgradable building's flag is registered too, so parts can depend on it as well as
        // on customization choices.
        _flags[_building.UpgradableBuilding.Flag] = 0;

        RefreshVisuals();
    }
    
    public void LoadSave(CustomizableBuildingSaveData data)
    {
        // Each saved flag goes through SetFlag, refreshing visuals once per entry; flags absent
        // from the save keep their current index.
        foreach (CustomizationFlagSaveData flag in data.Flags)
        {
            SetFlag(flag.Flag, flag.Index);
        }
    }

    public CustomizableBuildingSaveData PrepareSaveData()
    {
        CustomizableBuildingSaveData data = new()
        {
            Flags = new List<CustomizationFlagSaveData>(),
        };

        foreach (KeyValuePair<ECustomizationFlag, int> flag in _flags)
        {
            CustomizationFlagSaveData customizationFlagData = new()
            {
                Flag = flag.Key,
                Index = flag.Value,
            };
            
            data.Flags.Add(customizationFlagData);
        }
        
        return data;
    }
    
    public void SetFlag(ECustomizationFlag flag, int index)
    {
        _flags[flag] = index;
        
        RefreshVisuals();
    }

    /// <summary>
    /// Unregistered flags read as 0, the same as a freshly initialized flag.
    /// </summary>
    public int GetFlag(ECustomizationFlag flag)
    {
        if (_flags.ContainsKey(flag))
        {
            return _flags[flag];
        }
        return 0;
    }
    
    public void RefreshVisuals()
    {
        // A part is shown only if every Flags entry matches the current index and no RejectedFlags
        // entry does. Example: Flags [(Roof, 1)] and RejectedFlags [(Wall, 0)] with Roof 1 and
        // Wall 0 passes the first loop but is hidden by the second. An unregistered flag only logs
        // an error and never hides the part.
        foreach (BuildingPart buildingPart in _buildingParts)
        {
            buildingPart.gameObject.SetActive(true);

            foreach (CustomizationFlagIndex flagIndex in buildingPart.Flags)
            {
                if (!_flags.ContainsKey(flagIndex.Flag))
                {
                    Debug.LogError($"Customization not setup correctly on {gameObject.name} for flag {flagIndex.Flag}");
                }
                else if(_flags[flagIndex.Flag] != flagIndex.Index)
                {
                    buildingPart.gameObject.SetActive(false);
                    break;
                }
            }
            
            foreach (CustomizationFlagIndex flagIndex in buildingPart.RejectedFlags)
            {
                if (!_flags.ContainsKey(flagIndex.Flag))
                {
                    Debug.LogError($"Customization not setup correctly on {gameObject.name} for flag {flagIndex.Flag}");
                }
                else if(_flags[flagIndex.Flag] == flagIndex.Index)
                {
                    buildingPart.gameObject.SetActive(false);
                    break;
                }
            }
        }
    }
}
