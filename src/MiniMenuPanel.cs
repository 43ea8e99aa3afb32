/*
 * Drives the small in-game menu. It opens and closes through animator triggers and handles its
 * buttons for settings, keyboard shortcuts, returning to the menu scene, moving to the next
 * mission and quitting. Opening the settings or shortcuts sub-panel hides the management buttons,
 * and closing it refreshes them. HasBigPanelOpened lets other code check whether either sub-panel
 * is showing.
 */
using UnityEngine;

public class MiniMenuPanel : MonoBehaviour {
    private const string ANIMATOR_TRIGGER_OPEN = "Open";
    private const string ANIMATOR_TRIGGER_CLOSE = "Close";

    [SerializeField]
    private MenuPanelSettings _gameSettingsPanel;
    [SerializeField]
    private GameObject _keyboardShortcutsPanel;
    [SerializeField]
    private GameObject _nextMissionButton;
    [Header("Inner References")]
    [SerializeField]
    private Animator _animator;

    private bool _isOpened = false;

    public bool IsOpened => _isOpened;
    /// <summary>
    /// activeInHierarchy is false whenever a parent is inactive, so a sub-panel counts only when it
    /// and all its parents are active.
    /// </summary>
    public bool HasBigPanelOpened => _gameSettingsPanel.gameObject.activeInHierarchy || _keyboardShortcutsPanel.activeInHierarchy;

    public void Open() {
        if (!_isOpened) {
            gameObject.SetActive(true);

            if (_animator != null) {
                // Clearing any pending Close trigger keeps a quick close-then-open from playing
                // the close animation after the open.
                _animator.ResetTrigger(ANIMATOR_TRIGGER_CLOSE);
                _animator.SetTrigger(ANIMATOR_TRIGGER_OPEN);
            }

            // The next-mission button shows only when IsMissionDone is true and the current
            // mission is not Mission5.
            _nextMissionButton.SetActive(
                ObjectivesManager.IsMissionDone &&
                MissionParameters.CurrentMissionName != EMissionName.Mission5);

            _isOpened = true;
        }
    }
    public void Close() {
        if (_isOpened) {

            if (_animator != null) {
                _animator.SetTrigger(ANIMATOR_TRIGGER_CLOSE);
            }

            // Only the settings sub-panel is hidden here; the menu object itself stays active, and
            // only the close trigger is set.
            _gameSettingsPanel.gameObject.SetActive(false);
            _isOpened = false;
        }
    }

    public void OnGameSettingsButtonClicked() {
        SoundsManager.PlaySound(ESoundName.MenuOpen);
        _gameSettingsPanel.gameObject.SetActive(true);
        _gameSettingsPanel.RefreshSettings();
        ManagementManager.HideButtons();
    }
    public void OnKeyboardShortcutsButtonClicked() {
        SoundsManager.PlaySound(ESoundName.MenuOpen);
        _keyboardShortcutsPanel.SetActive(true);
        ManagementManager.HideButtons();
    }
    public void OnBackToMenuClicked() {
        SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_MENU);
    }

    public void OnNextMissionClicked() {
        // Missions advance one step, so Mission3 leads to Mission4. Mission5, and any value not
        // listed, falls back to Mission1.
        EMissionName nextMissionName = MissionParameters.CurrentMissionName switch {
            EMissionName.Mission1 => EMissionName.Mission2,
            EMissionName.Mission2 => EMissionName.Mission3,
            EMissionName.Mission3 => EMissionName.Mission4,
            EMissionName.Mission4 => EMissionName.Mission5,
            _ => EMissionName.Mission1,
        };

        MissionParameters.SetMission(nextMissionName);
        SaveManager.LoadDefaultMissionSave();
        SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_GAME);
    }

    public void OnQuitGameClicked() {
        Application.Quit();
    }

    public void OnGameSettingsCloseClicked() {
        SoundsManager.PlaySound(ESoundName.MenuClose);
        _gameSettingsPanel.gameObject.SetActive(false);
        // Closing the settings also writes the global save, so changes made in the panel are
        // stored as soon as it closes.
        SaveManager.SaveGlobal();
        ManagementManager.RefreshButtons();
    }
    public void OnKeyboardShortcutsCloseClicked() {
        SoundsManager.PlaySound(ESoundName.MenuClose);
        _keyboardShortcutsPanel.SetActive(false);
        ManagementManager.RefreshButtons();
    }
}
