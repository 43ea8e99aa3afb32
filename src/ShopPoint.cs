/*
 * An interaction point tied to a shop. Initialize must set the shop before a villager arrives, and
 * each arrival triggers a transaction and an animation.
 */
using UnityEngine;

public class ShopPoint : InteractionPoint
{
    Shop _shop;
    public Shop Shop => _shop;

    public void Initialize(Shop shop)
    {
        _shop = shop;
    }

    public override void StartInteraction(Villager villager)
    {
        base.StartInteraction(villager);

        _shop.MakeTransaction(this, villager);
        _shop.LaunchInteractionAnimation();
    }
}
