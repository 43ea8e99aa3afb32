using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Orders street objects (trash, tanuki workers) by height with the villagers' formula, so they
/// sort among the villagers.
/// </summary>
public class StreetStuffSpriteOrderer : MonoBehaviour
{
    private readonly Dictionary<SpriteRenderer, int> _spriteRendererDefaultOrders = new Dictionary<SpriteRenderer, int>();

    private void Awake()
    {
        foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>(true))
        {
            _spriteRendererDefaultOrders[spriteRenderer] = spriteRenderer.sortingOrder;
        }
    }

    public void RefreshOrder()
    {
        foreach (KeyValuePair<SpriteRenderer, int> pair in _spriteRendererDefaultOrders)
        {
            pair.Key.sortingOrder = pair.Value - VillagerSpritesOrderer.DELTA * Mathf.RoundToInt(transform.position.y * VillagerSpritesOrderer.SCALE);
        }
    }
}
