/*
 * Drives the in-game HUD through static methods that reach the scene instance's serialized UI
 * references via _instance. The refresh methods pull current values from other managers (street,
 * money, satisfaction, game state, daytime) and write them into text fields without caching
 * anything, so they can be called at any time. Daytime mode is an animator bool that slides the
 * top-right menus away and closes every open panel. The panel buttons share one pattern: a click
 * on an open panel closes it, and a click on a closed one closes all the others, stops building
 * management and then opens it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HUDManager : Singleton<HUDManager>
{
    /// <summary>
    /// These strings must match the parameter names in the HUD animator controller, or SetBool and
    /// SetTrigger have nothing to act on.
    /// </summary>
    private const string ANIMATOR_BOOL_DAYTIME_MODE = "HideTopRightBottomLeft";
    private const string ANIMATOR_TRIGGER_MONEYGAIN = "MoneyChange";

    [SerializeField] private GameObject _canvas;

    [Header("Stats")]
    [SerializeField] private TMP_Text _moneyText;
    [SerializeField] private SatisfactionDisplay _satisfactionDisplay;
    [SerializeField] private TMP_Text _peopleText;
    [SerializeField] private TMP_Text _beautyText;

    [Header("ClientTypeDetails")]
    [SerializeField] private ClientTypeDetailsHUDDisplay _clientTypeDetailsHUDDisplay;

    [Header("GameStates")]
    [SerializeField] private TMP_Text _gameStateText;
    [SerializeField] private GameStateDescription[] _gameStateDescriptions;
    [Header("Time")]
    [SerializeField] private TMP_Text _timeText;
    [SerializeField] private TMP_Text _dayText;

    [Header("Speed")]
    [SerializeField] private GameObject _speedButtons;
    [SerializeField] private GameObject _speedElement;
    [SerializeField] private TMP_Text _speedText;

    [SerializeField] private Toggle _toggleSpeedPaused;
    [SerializeField] private Toggle _toggleSpeedNormal;
    [SerializeField] private Toggle _toggleSpeedFast;
    [SerializeField] private Toggle _toggleSpeedVeryFast;

    [Header("Top Right Panels")]
    [SerializeField] private GameObject _reportButton;
    [SerializeField] private GameObject _objectivesButton;
    [SerializeField] private ObjectivesPanel _objectivesPanel;
    [SerializeField] private GameObject _dailyNewsButton;
    [SerializeField] private DailyNewsPanel _dailyNewsPanel;
    [SerializeField] private MiniMenuPanel _miniMenuPanel;

    [Header("Animator")]
    [SerializeField] private Animator _animator;

    public static bool HasBigPanelOpened => _instance._miniMenuPanel.HasBigPanelOpened;

    /// <summary>
    /// Starts outside daytime mode, with speed buttons hidden and top-right menus shown, before the
    /// child displays set themselves up.
    /// </summary>
    public static void Initialize()
    {
        SetDaytimeMode(false);

        _instance._objectivesPanel.Initialize();
        _instance._clientTypeDetailsHUDDisplay.Initialize();
    }

    /// <summary>
    /// Speed is not part of this refresh; RefreshSpeed is called on its own.
    /// </summary>
    public static void Refresh()
    {
        RefreshStats();
        RefreshMoney();
        RefreshSatisfaction();
        RefreshGameState();
        RefreshDay();
        RefreshTime();
        RefreshTopRightButtons();
    }

    public static void RefreshStats()
    {
        _instance._peopleText.text = $"{StreetManager.TotalPeople}";
        _instance._beautyText.text = $"{StreetManager.Beauty}";

        _instance._clientTypeDetailsHUDDisplay.Refresh();
    }

    public static void RefreshMoney()
    {
        _instance._moneyText.text = $"${MoneyManager.Money}";
    }

    public static void RefreshSatisfaction()
    {
        _instance._satisfactionDisplay.Refresh(SatisfactionManager.ClampedSatisfaction);
    }

    /// <summary>
    /// If several descriptions match the state, the last one wins, and if none matches, the text
    /// keeps its previous value. Management on Mission1 then replaces it with a fixed prompt.
    /// </summary>
    public static void RefreshGameState()
    {
        foreach (GameStateDescription gameStateDescription in _instance._gameStateDescriptions)
        {
            if (gameStateDescription.State == GameManager.GameState)
            {
                _instance._gameStateText.text = gameStateDescription.Description;
            }
        }

        if (GameManager.GameState == EGameState.Management && MissionParameters.CurrentMissionName == EMissionName.Mission1)
        {
            _instance._gameStateText.text = "Manage your shops!";
        }
    }

    private static void RefreshDay()
    {
        _instance._dayText.text = $"{GameManager.Day}";
    }

    public static void RefreshTime()
    {
        // During Daytime or DailyReport, DayProgress from 0 to 1 maps to 8:00 to 20:00 (Mathf.Lerp
        // clamps it); any other state shows a fixed 6:00 am. Example: progress 0.6 gives 15.2
        // hours.
        float hoursTotal = GameManager.GameState == EGameState.Daytime || GameManager.GameState == EGameState.DailyReport ? Mathf.Lerp(8f, 20f, DaytimeManager.DayProgress) : 6;
        // 15.2 % 12 gives 3.2, floored to hour 3. Noon gives 0, which the next line shows as 12.
        int hourRounded = Mathf.FloorToInt(hoursTotal % 12);
        hourRounded = hourRounded == 0 ? 12 : hourRounded;
        // Minutes are floored to 5-minute steps: 0.2 of an hour is 12 minutes, and 12 / 5 floored
        // is 2, times 5 gives 10, so 15.2 displays as "3:10 pm".
        int minuteRounded = Mathf.FloorToInt((hoursTotal % 1) * 60 / 5) * 5;
        string dayNight = hoursTotal >= 12 ? "pm" : "am";
        _instance._timeText.text = $"{hourRounded}:{minuteRounded:00} {dayNight}";
    }

    public static void RefreshSpeed()
    {
        _instance._speedText.text = $"x{Mathf.RoundToInt(TimeManager.TimeSpeed)}";

        EdaytimeSpeedName currentSpeed = TimeManager.GetCurrentSpeedName();
        // SetIsOnWithoutNotify updates the toggles without raising their change events.
        _instance._toggleSpeedPaused.SetIsOnWithoutNotify(currentSpeed == EdaytimeSpeedName.Paused);
        _instance._toggleSpeedNormal.SetIsOnWithoutNotify(currentSpeed == EdaytimeSpeedName.Normal);
        _instance._toggleSpeedFast.SetIsOnWithoutNotify(currentSpeed == EdaytimeSpeedName.Fast);
        _instance._toggleSpeedVeryFast.SetIsOnWithoutNotify(currentSpeed == EdaytimeSpeedName.VeryFast);

        // During the day, any running speed hides the top-right menus and closes the panels, while
        // pausing brings the menus back.
        if (GameManager.GameState == EGameState.Daytime)
        {
            HideTopRightMenus(currentSpeed != EdaytimeSpeedName.Paused);
        }
    }

    private static void RefreshTopRightButtons()
    {
        // The report needs a previous day, objectives do not exist in sandbox, and news appears
        // only when a daily event is active.
        _instance._reportButton.SetActive(GameManager.Day > 1);
        _instance._objectivesButton.SetActive(!MissionParameters.IsSandbox);
        _instance._dailyNewsButton.SetActive(DailyEventsManager.CurrentEvent != null);
    }

    public static void SetDaytimeMode(bool status)
    {
        ShowSpeedButtons(status);
        HideTopRightMenus(status);
    }

    public static void ShowSpeedButtons(bool status)
    {
        _instance._speedButtons.SetActive(status);
        _instance._speedElement.SetActive(status);
    }

    /// <summary>
    /// True sets the animator bool and closes every panel. False only clears the bool and leaves
    /// the panels as they are.
    /// </summary>
    private static void HideTopRightMenus(bool status)
    {
        _instance._animator.SetBool(ANIMATOR_BOOL_DAYTIME_MODE, status);
        if (status)
        {
            _instance.CloseAllPanels();
        }
    }

    public static void TriggerMoneyGain()
    {
        _instance._animator.SetTrigger(ANIMATOR_TRIGGER_MONEYGAIN);
    }

    /// <summary>
    /// Static entry point so other managers can reach the private instance method.
    /// </summary>
    public static void CloseAllPanelsPlease()
    {
        _instance.CloseAllPanels();
    }

    private void CloseAllPanels()
    {
        _objectivesPanel.Close();
        _dailyNewsPanel.Close();
        _miniMenuPanel.Close();
        // The report is owned by ReportManager, so it is closed there rather than through a panel
        // reference.
        ReportManager.CloseReport();
    }

    public static void SwitchUIActive()
    {
        // The current state is read before the toggle, so the cursor object ends in the canvas's
        // new state. Because activeInHierarchy is used, a canvas under an inactive parent counts
        // as hidden and gets switched on.
        CursorManager.SetCursorObjectActive(!_instance._canvas.activeInHierarchy);
        _instance._canvas.SetActive(!_instance._canvas.activeInHierarchy);
    }

    public static void SetUIActive()
    {
        CursorManager.SetCursorObjectActive(true);
        _instance._canvas.SetActive(true);
    }

    public void OnSpeedButtonPauseClicked()
    {
        TimeManager.ChangeTimeSpeed(EdaytimeSpeedName.Paused);
    }

    public void OnSpeedButtonNormalClicked()
    {
        TimeManager.ChangeTimeSpeed(EdaytimeSpeedName.Normal);
    }

    public void OnSpeedButtonFastClicked()
    {
        TimeManager.ChangeTimeSpeed(EdaytimeSpeedName.Fast);
    }

    public void OnSpeedButtonVeryFastClicked()
    {
        TimeManager.ChangeTimeSpeed(EdaytimeSpeedName.VeryFast);
    }

    /// <summary>
    /// Only the three panels are closed here, not CloseAllPanels, because that would also close the
    /// report and ToggleReport would then always reopen it instead of closing an open report.
    /// </summary>
    public void OnReportButtonClicked()
    {
        ManagementManager.StopManagingBuilding();

        _objectivesPanel.Close();
        _dailyNewsPanel.Close();
        _miniMenuPanel.Close();

        ReportManager.ToggleReport();
    }

    public void OnMissionButtonClicked()
    {        
        if (_objectivesPanel.IsOpened)
        {
            _objectivesPanel.Close();
            return;
        }

        // Closing the others first means only one top-right panel is open at a time.
        CloseAllPanels();

        // Leaving building management also hides its windows and unlocks the camera before the
        // panel opens.
        ManagementManager.StopManagingBuilding();

        _objectivesPanel.Open();
    }

    public void OnDailyNewsButtonClicked()
    {        
        if (_dailyNewsPanel.IsOpened)
        {
            _dailyNewsPanel.Close();
            return;
        }

        CloseAllPanels();

        ManagementManager.StopManagingBuilding();

        _dailyNewsPanel.Open();
    }

    public void OnSettingsButtonClicked()
    {        
        if (_miniMenuPanel.IsOpened)
        {
            _miniMenuPanel.Close();
            return;
        }

        CloseAllPanels();

        ManagementManager.StopManagingBuilding();

        _miniMenuPanel.Open();

    }
}
