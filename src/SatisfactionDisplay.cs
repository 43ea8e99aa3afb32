/*
 * Shows a satisfaction percentage as an icon chosen by satisfaction level, an optional text label
 * and two radial fill contours.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SatisfactionDisplay : MonoBehaviour
{
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private TMP_Text _text;
    [SerializeField]
    private Image _contourBackground;
    [SerializeField]
    private Image _contourFiller;

    public void Refresh(int satisfaction, bool isBigIcon = false)
    {
        _icon.sprite = isBigIcon ? SatisfactionManager.GetSatisfactionLevel(satisfaction).BigIcon : SatisfactionManager.GetSatisfactionLevel(satisfaction).Icon;
        if(_text != null)
        {
            _text.text = string.Format("{0}%", satisfaction);
        }
        // The background runs slightly past the filler. For example, 50 gives a filler of 0.5 and
        // a background of 0.51 with the big icon, or 0.52 otherwise.
        _contourBackground.fillAmount = ((float)satisfaction) / 100 + (isBigIcon? 0.01f : 0.02f);
        _contourFiller.fillAmount = ((float)satisfaction) / 100;
    }
}
