/*
 * Shows the current daily event's day, title and description in a panel. Open and Close toggle the
 * panel, and _isOpened stops repeated calls from toggling it twice.
 */
using TMPro;
using UnityEngine;

public class DailyNewsPanel : MonoBehaviour {
    [SerializeField]
    private TMP_Text _dayText;
    [SerializeField]
    private TMP_Text _titleText;
    [SerializeField]
    private TMP_Text _descriptionText;

    private bool _isOpened = false;
    public bool IsOpened => _isOpened;

    public void Refresh() {
        DailyEventData data = DailyEventsManager.CurrentEvent;
        // With no current event, the texts keep whatever they showed before.
        if (data!=null) {
            _dayText.text = $"{GameManager.Day}";
            _titleText.text = data.Title;
            _descriptionText.text = data.Description;
        }

    }

    public void Open() {
        if (!_isOpened) {
            // The text is refreshed before the panel becomes active, so it appears already filled.
            Refresh();
            gameObject.SetActive(true);
            _isOpened = true;
        }
    }

    public void Close() {
        if (_isOpened) {
            gameObject.SetActive(false);
            _isOpened = false;
        }
    }

    public void OnDailyNewsConfirmButtonClicked() {
        Close();
    }
}
