/*
 * Confirmation window for demolishing a building. Initialize stores the building and shows its
 * recycling gains. Both buttons clear the stored building and end building management, and confirm
 * first destroys the building through StreetManager.
 */
using TMPro;
using UnityEngine;

public class DemolitionWindow : MonoBehaviour {
    [SerializeField]
    private TMP_Text _earningsText;

    private Building _building;

    public void Initialize(Building building) {
        _building = building;
        _earningsText.text = $"${building.Data.RecyclingGains}";
    }

    public void OnConfirmDemolition() {
        StreetManager.DestroyBuilding(_building);
        _building = null;
        ManagementManager.StopManagingBuilding();
    }

    public void OnCancelDemolition() {
        _building = null;
        ManagementManager.StopManagingBuilding();
    }
}
