/*
 * Shows one mission objective with its description, a check mark and, when the objective reports
 * progress, a progress bar with a "value / total" label. Initialize stores the objective and
 * refreshes it. Each Refresh asks ObjectivesManager for the objective's status and progress,
 * resizes the row to fit with or without the bar, and colors the bar.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveDisplay : MonoBehaviour {
    [SerializeField]
    private TMP_Text _textDescription;
    [SerializeField]
    private Image _checkImage;

    [Header("Progress")]
    [SerializeField]
    private RectTransform _rectTransform;
    [SerializeField]
    private int _sizeWithoutBar = 50;
    [SerializeField]
    private int _sizeWithBar = 85;
    [SerializeField]
    private GameObject _progressBar;
    [SerializeField]
    private RectTransform _barBackgroundTransform;
    [SerializeField]
    private RectTransform _barFillerTransform;
    [SerializeField]
    private Image _barFillerImage;
    [SerializeField]
    private TMP_Text _textProgression;

    private ObjectiveData _data;

    public void Initialize(ObjectiveData data) {
        _data = data;
        _textDescription.text = data.Description;
        Refresh();
    }

    public void Refresh() {
        // Check
        _checkImage.sprite = ObjectivesManager.ObjectivesStatus[_data] || MissionParameters.IsSandbox ? UIParameters.CheckYes : UIParameters.CheckNo;

        // Progress
        ObjectiveProgression progression = ObjectivesManager.GetObjectiveProgression(_data);
        _progressBar.SetActive(progression.HasProgression);

        Vector2 containerSize = _rectTransform.sizeDelta;
        // The row height switches between the two serialized sizes, which default to 85 with the
        // bar and 50 without.
        containerSize.y = progression.HasProgression ? _sizeWithBar : _sizeWithoutBar;
        _rectTransform.sizeDelta = containerSize;

        if (progression.HasProgression) {
            _textProgression.text = $"{progression.ValueText} / {progression.TotalText}";

            Vector2 barSize = _barBackgroundTransform.sizeDelta;
            // The filler is the background width scaled by progression, so a 200-wide background
            // at 0.25 gives a 50-wide filler. The filler's height is copied from the background.
            barSize.x *= progression.Progression;
            _barFillerTransform.sizeDelta = barSize;

            // For less-than objectives, a full bar is shown negative only when the two texts
            // differ. With ValueText "5" and TotalText "5", a full bar stays positive, and any
            // progression below 1 is positive too.
            if (progression.IsLessThan) {
                _barFillerImage.color = (progression.Progression >= 1 && progression.ValueText!=progression.TotalText) ? UIParameters.ColorObjectiveNegative : UIParameters.ColorObjectivePositive;
            } else {
                // Other objectives stay neutral until progression reaches 1, then turn positive.
                _barFillerImage.color = (progression.Progression >= 1) ? UIParameters.ColorObjectivePositive : UIParameters.ColorObjectiveNeutral;
            }
        }
    }
}
