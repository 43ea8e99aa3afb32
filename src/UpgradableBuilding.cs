/*
 * Tracks which upgrade a building has taken and applies it, keeping the building's customization
 * flag in step for previews and the final look. _selectedUpgradeIndex is 0 for none. For one-off
 * upgrades it is the 1-based index of the chosen upgrade; for a repeatable first upgrade it counts
 * how many times it was bought. ExecuteUpgrade charges the money and applies either a new shop
 * level or beauty and people. It then updates the flag and closes building management unless the
 * upgrade can be bought again.
 */
using UnityEngine;

public class UpgradableBuilding : MonoBehaviour
{
    public Building Building => _building;
    public bool CanOpenUpgradePanel => !IsUpgraded && _building.Data.Upgrades.Length > 0;
    /// <summary>
    /// A repeatable upgrade never marks the building as upgraded, so the panel stays available for
    /// further purchases.
    /// </summary>
    public bool IsUpgraded => _selectedUpgradeIndex != 0 && !HasRepeatableUpgrade;
    public bool IsUpgradedAtLeastOnce => _selectedUpgradeIndex != 0;
    /// <summary>
    /// Only the first upgrade's IsRepeatable flag decides whether the whole building is treated as
    /// repeatable.
    /// </summary>
    public bool HasRepeatableUpgrade => _building.Data.Upgrades[0].IsRepeatable;

    public UpgradeData[] Upgrades => _building.Data.Upgrades;
    public ECustomizationFlag Flag => _flag;

    [SerializeField] private Building _building;
    [SerializeField] private ECustomizationFlag _flag = ECustomizationFlag.Upgrade;

    private int _selectedUpgradeIndex;

    public void Initialize()
    {
        _selectedUpgradeIndex = 0;
    }

    public void LoadSave(UpgradableBuildingSaveData data)
    {
        _selectedUpgradeIndex = data.SelectedUpgradeIndex;
        // The flag is set straight from the saved index, so the loaded building shows its upgrade
        // at once.
        _building.CustomizableBuilding.SetFlag(_flag, _selectedUpgradeIndex);
    }

    public UpgradableBuildingSaveData PrepareSaveData()
    {
        return new UpgradableBuildingSaveData
        {
            SelectedUpgradeIndex = _selectedUpgradeIndex
        };
    }

    public void PreviewUpgrade(int index)
    {
        if (!IsUpgraded)
        {
            // Repeatable upgrades preview the next level (current count + 1); one-off upgrades
            // preview the hovered index.
            _building.CustomizableBuilding.SetFlag(_flag, HasRepeatableUpgrade ? _selectedUpgradeIndex + 1 : index);
        }
    }

    public void StopPreviewUpgrades()
    {
        if (!IsUpgraded)
        {
            // Restores the shown look: the current count for repeatable upgrades, otherwise the
            // un-upgraded state 0.
            _building.CustomizableBuilding.SetFlag(_flag, HasRepeatableUpgrade ? _selectedUpgradeIndex : 0);
        }
    }

    public void ExecuteUpgrade(int index)
    {
        // index is 1-based, matching the flag values, hence the - 1 into the array.
        UpgradeData upgrade = Upgrades[index - 1];
        // Charges TruePrice, which includes any daily-event price change.
        MoneyManager.ChangeMoney(-upgrade.TruePrice, false, false);
        SoundsManager.PlaySound(ESoundName.Upgrade);
        ApplyUpgradeEffects(upgrade);

        if (upgrade.IsRepeatable)
        {
            // Repeatable purchases advance the counter: bought three times, the index is 3.
            _selectedUpgradeIndex++;
        }
        else
        {
            _selectedUpgradeIndex = index;
        }

        _building.CustomizableBuilding.SetFlag(_flag, _selectedUpgradeIndex);

        // After a one-off upgrade management is closed. With a repeatable upgrade the player can
        // keep buying.
        if (!HasRepeatableUpgrade)
        {
            ManagementManager.StopManagingBuilding();
        }
    }

    private void ApplyUpgradeEffects(UpgradeData upgrade)
    {
        // A shop-level upgrade only changes efficiency and returns, so its beauty and people
        // values are not applied.
        if (upgrade.NewShopLevel != 0)
        {
            _building.Shop.SetEfficiencyLevel(upgrade.NewShopLevel);
            return;
        }

        // With IsMultipliedByBuildingCount, the amount scales with the buildings on the street:
        // beauty 2 with 4 buildings adds 8.
        StreetManager.AddBeauty(upgrade.Beauty * (upgrade.IsMultipliedByBuildingCount ? StreetManager.Buildings.Count : 1), _building);
        StreetManager.AddPeople(upgrade.People * (upgrade.IsMultipliedByBuildingCount ? StreetManager.Buildings.Count : 1), _building.Data.PreferredClientType, _building);
    }

    public string GetUpgradeDescription(UpgradeData upgrade)
    {
        if (upgrade.People > 0)
        {
            // People take priority, so an upgrade giving both people and beauty describes only the
            // villagers.
            return $"+{upgrade.People * (upgrade.IsMultipliedByBuildingCount ? StreetManager.Buildings.Count : 1)} villagers";
        }

        if (upgrade.Beauty > 0)
        {
            return $"+{upgrade.Beauty * (upgrade.IsMultipliedByBuildingCount ? StreetManager.Buildings.Count : 1)} beauty";
        }

        // Returns an empty string when neither people nor beauty is positive, as with shop-level
        // upgrades.
        return "";
    }
}
