/*
 * An interaction point that can move the villager to a target spot for the activity and put it
 * back where it stood when the activity ends.
 */
using UnityEngine;

public class ExtraActivityPoint : InteractionPoint
{
    [SerializeField] bool _shouldTeleport = false;
    [SerializeField] Transform _teleportTarget = null;
    Vector3 _startPosition;

    public override void StartInteraction(Villager villager)
    {
        base.StartInteraction(villager);

        if (_shouldTeleport)
        {
            _startPosition = villager.transform.position;
            villager.transform.position = _teleportTarget.position;
        }
    }

    public override void EndInteraction()
    {
        if (_shouldTeleport)
        {
            _currentVillager.transform.position = _startPosition;
        }
        base.EndInteraction();
    }
}
