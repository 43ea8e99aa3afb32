/*
 * Gives a villager a random look. For each of the body, clothes and hair slots, it hides the first
 * skin's objects, then activates one random skin. It registers that skin's sprite renderers with
 * the sprites orderer for depth sorting.
 */
using UnityEngine;

public class VillagerSkinner : MonoBehaviour
{
    [SerializeField]
    private SkinReference[] _bodySkins;
    [SerializeField]
    private SkinReference[] _clothesSkins;
    [SerializeField]
    private SkinReference[] _hairSkins;
    [SerializeField]
    private VillagerSpritesOrderer _spritesOrderer;

    public void RandomizeSkin()
    {
        DeactivateDefault(_bodySkins);
        DeactivateDefault(_clothesSkins);
        DeactivateDefault(_hairSkins);

        PickRandom(_bodySkins);
        PickRandom(_clothesSkins);
        PickRandom(_hairSkins);
    }

    /// <summary>
    /// Element zero is the default skin visible before randomizing; an empty array is skipped.
    /// </summary>
    private void DeactivateDefault(SkinReference[] skins)
    {
        if (skins.Length == 0)
        {
            return;
        }

        foreach (GameObject obj in skins[0].SkinObjects)
        {
            obj.SetActive(false);
        }
    }

    private void PickRandom(SkinReference[] skins)
    {
        if (skins.Length == 0)
        {
            return;
        }

        // The integer overload excludes the max, so the index lies in 0..Length-1; picking 0
        // simply reactivates the default skin.
        int index = Random.Range(0, skins.Length);
        foreach (GameObject obj in skins[index].SkinObjects)
        {
            obj.SetActive(true);

            SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                _spritesOrderer.AddSpriteRenderer(spriteRenderer);
            }
            // Only the first child's renderer is registered; further children and deeper
            // descendants are ignored.
            if (obj.transform.childCount > 0)
            {
                spriteRenderer = obj.transform.GetChild(0).GetComponent<SpriteRenderer>();
                if (spriteRenderer != null)
                {
                    _spritesOrderer.AddSpriteRenderer(spriteRenderer);
                }
            }
        }
    }
}
