/*
 * Builds and updates the HUD row of per-client-type resident counters. Initialize must run first:
 * when the mission has several client types, it shows the object and spawns one
 * ClientTypeInlineSmall per existing type; otherwise it hides itself and leaves the list empty.
 * Refresh then asks each spawned counter to update itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClientTypeDetailsHUDDisplay : MonoBehaviour {
    [SerializeField]
    private Transform _clientTypesHolder;
    [SerializeField]
    private ClientTypeInlineSmall _clientTypeDisplayPrefab;

    private readonly List<ClientTypeInlineSmall> _clientTypeDisplays = new();

    public void Initialize() {
        _clientTypeDisplays.Clear();

        if (MissionParameters.IsMultipleClientTypes) {
            gameObject.SetActive(true);

            foreach (EClientType clientType in GameData.ExistingClientTypes) {
                ClientTypeInlineSmall display = Instantiate(_clientTypeDisplayPrefab, _clientTypesHolder);
                display.Initialize(GameData.GetClientTypeData(clientType));
                _clientTypeDisplays.Add(display);
            }
        } else {
            gameObject.SetActive(false);
        }
    }
    public void Refresh() {
        foreach (ClientTypeInlineSmall display in _clientTypeDisplays) {
            display.Refresh();
        }
    }
}
