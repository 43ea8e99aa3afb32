/*
 * Removes a villager who reaches this point by deactivating it.
 */
using UnityEngine;

public class ExitPoint : InteractionPoint
{
    public override void StartInteraction(Villager villager)
    {
        VillagersManager.DeactivateVillager(villager);
    }
}
