/*
 * Depth-sorts a villager's sprites by height. Each registered renderer keeps its original order,
 * which RefreshOrder offsets by the object's y position after a noticeable move.
 */
using System.Collections.Generic;
using UnityEngine;

public class VillagerSpritesOrderer : MonoBehaviour
{
    public const float SCALE = 20;
    public const int DELTA = 3;

    private readonly Dictionary<SpriteRenderer, int> _spriteRendererDefaultOrders = new Dictionary<SpriteRenderer, int>();
    private float _currentYPosition = 0;

    public void AddSpriteRenderer(SpriteRenderer renderer)
    {
        _spriteRendererDefaultOrders[renderer] = renderer.sortingOrder;
    }

    public void RefreshOrder()
    {
        // The stored y starts at 0, so a villager near y 0 keeps its default orders until it
        // moves.
        if (Mathf.Abs(transform.position.y - _currentYPosition) > .05f)
        {
            foreach (KeyValuePair<SpriteRenderer, int> pair in _spriteRendererDefaultOrders)
            {
                // With a default of 5 at y 1.0: 5 - 3*20 = -55, so higher villagers draw behind
                // lower ones.
                pair.Key.sortingOrder = pair.Value - DELTA * Mathf.RoundToInt(transform.position.y * SCALE);
            }
            _currentYPosition = transform.position.y;
        }
    }
}
