/*
 * Lists the mission's objectives, with mandatory and optional ones in separate holders, and opens
 * or closes through animator triggers. Initialize rebuilds one ObjectiveDisplay per objective and
 * must run before Refresh, which updates each display and rebuilds the layout. Open refreshes
 * before setting the open trigger, and _isOpened keeps repeated Open or Close calls from setting
 * triggers again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjectivesPanel : MonoBehaviour {
    private const string ANIMATOR_TRIGGER_OPEN = "Open";
    private const string ANIMATOR_TRIGGER_CLOSE = "Close";

    [SerializeField]
    private Transform _missionHolder;
    [SerializeField]
    private Transform _optionalHolder;

    [Header("Prefabs"), SerializeField]
    private ObjectiveDisplay _objectiveDisplayPrefab;

    [Header("Inner References")]
    [SerializeField]
    private Animator _animator;

    private readonly List<ObjectiveDisplay> _objectiveDisplays = new();
    private bool _isOpened = false;

    public bool IsOpened => _isOpened;

    public void Initialize() {
        // The object is activated only here; Open and Close set animator triggers and do not
        // toggle it.
        gameObject.SetActive(true);

        // Destroy completes at the end of the frame, so old children still sit in the holders
        // during this call. Clearing and refilling _objectiveDisplays ensures only the new
        // displays get refreshed.
        foreach (Transform child in _missionHolder) {
            Destroy(child.gameObject);
        }
        foreach (Transform child in _optionalHolder) {
            Destroy(child.gameObject);
        }

        _objectiveDisplays.Clear();
        foreach (ObjectiveData data in MissionParameters.Objectives) {
            Transform holder = data.IsOptional ? _optionalHolder : _missionHolder;

            ObjectiveDisplay display = Instantiate(_objectiveDisplayPrefab, holder);
            display.Initialize(data);
            _objectiveDisplays.Add(display);
        }
    }

    public void Refresh() {
        foreach (ObjectiveDisplay display in _objectiveDisplays) {
            display.Refresh();
        }

        // Displays change their own heights during Refresh, so the layout is rebuilt immediately
        // to place the rows correctly in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(transform as RectTransform);
    }

    public void Open() {
        if (!_isOpened) {
            Refresh();
            if (_animator != null) {
                _animator.ResetTrigger(ANIMATOR_TRIGGER_CLOSE);
                _animator.SetTrigger(ANIMATOR_TRIGGER_OPEN);
            }

            _isOpened = true;
        }
    }
    public void Close() {
        if (_isOpened) {

            if (_animator != null) {
                _animator.SetTrigger(ANIMATOR_TRIGGER_CLOSE);
            }

            _isOpened = false;
        }
    }
}
