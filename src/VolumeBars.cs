/*
 * Shows a volume level by swapping an image to the sprite at that index.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeBars : MonoBehaviour
{
  [SerializeField] private Image _barsImage;
  [SerializeField] private Sprite[] _barsSprites;
  
  public void SetBars(int count)
  {
    // Out-of-range counts are logged and leave the current sprite unchanged.
    if (count >= _barsSprites.Length)
    {
      Debug.LogError("No bar sprite for such volume");
      return;
    }

    _barsImage.sprite = _barsSprites[count];
  }
}
