using UnityEngine;

/// <summary>
/// Shifts a building's sprites so buildings further along the street draw in front of earlier ones.
/// </summary>
public class SpritesOrderer : MonoBehaviour
{
    private int _delta;

    /// <summary>
    /// Total shift from the prefab's orders; hidden-object spots add it to their own order.
    /// </summary>
    public int Delta => _delta;

    /// <summary>
    /// The delta is the building's whole shift from the prefab, so a new call replaces the previous
    /// one. Inactive parts are shifted too, so they are in place once shown.
    /// </summary>
    public void ChangeSpritesOrder(int delta)
    {
        foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>(true))
        {
            spriteRenderer.sortingOrder += delta - _delta;
        }

        _delta = delta;
    }
}
