/*
 * Drives the report screen. Opening it shows the overall tab, refreshes all three report panels
 * and hides the management buttons, and closing it plays a sound and brings those buttons back.
 * The tabs switch by turning one panel on and the other two off while setting the matching toggle
 * silently. For the end-of-day flow, StartDailyReport opens the screen at normal speed, and
 * closing it while the game state is DailyReport starts the next day through GameManager.NewDay.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReportManager : Singleton<ReportManager>
{
    [SerializeField] private GameObject _UIScreen;
    [Header("Overall")] [SerializeField] private Toggle _toggleOverall;
    [SerializeField] private GameObject _panelOverall;
    [SerializeField] private OverallReportPanel _overallReportPanel;

    [Header("Shops")] [SerializeField] private Toggle _toggleShops;
    [SerializeField] private GameObject _panelShops;
    [SerializeField] private ShopsReportPanel _shopsReportPanel;

    [Header("Satisfaction")] [SerializeField]
    private Toggle _toggleSatisfaction;

    [SerializeField] private GameObject _panelSatisfaction;
    [SerializeField] private SatisfactionReportPanel _satisfactionReportPanel;

    protected override void Awake()
    {
        base.Awake();
        // Hidden at startup, so the first ToggleReport call opens the screen rather than closing
        // it.
        _UIScreen.SetActive(false);
    }

    public static void Initialize()
    {
        _instance._overallReportPanel.Initialize();
    }

    public static void StartDailyReport()
    {
        TimeManager.ChangeTimeSpeed(EdaytimeSpeedName.Normal);
        OpenReport();
    }

    private static void EndDailyReport()
    {
        GameManager.NewDay();
    }

    public static void ToggleReport()
    {
        if (_instance._UIScreen.activeInHierarchy)
        {
            CloseReport();
        }
        else
        {
            OpenReport();
        }
    }

    public static void OpenReport()
    {
        _instance._UIScreen.SetActive(true);
        _instance.ActivateOverallPanel();
        // All three panels are refreshed, including the two left hidden, so switching tabs
        // afterwards shows current data without another refresh.
        _instance.RefreshReport();
        ManagementManager.HideButtons();
    }

    public static void CloseReport()
    {
        // Closing a screen that is already hidden does nothing, so no close sound plays and
        // repeated calls cannot end the day twice.
        if (_instance._UIScreen.activeSelf)
        {
            _instance._UIScreen.SetActive(false);
            SoundsManager.PlaySound(ESoundName.MenuClose);
            ManagementManager.RefreshButtons();

            // Only in the DailyReport state does closing advance the day; a report opened through
            // ToggleReport at any other time just closes.
            if (GameManager.GameState == EGameState.DailyReport) EndDailyReport();
        }
    }

    private void RefreshReport()
    {
        _overallReportPanel.Refresh();
        _shopsReportPanel.Refresh();
        _satisfactionReportPanel.Refresh();
    }

    private void ActivateOverallPanel()
    {
        // SetIsOnWithoutNotify changes the toggle without invoking its handler, so opening the
        // report does not call OnOverallButtonClicked back and play the open sound a second time.
        _toggleOverall.SetIsOnWithoutNotify(true);
        _panelOverall.SetActive(true);
        _panelShops.SetActive(false);
        _panelSatisfaction.SetActive(false);
        SoundsManager.PlaySound(ESoundName.MenuOpen);
    }

    private void ActivateShopsPanel()
    {
        _toggleShops.SetIsOnWithoutNotify(true);
        _panelOverall.SetActive(false);
        _panelShops.SetActive(true);
        _panelSatisfaction.SetActive(false);
        SoundsManager.PlaySound(ESoundName.MenuOpen);
    }

    private void ActivateSatisfactionPanel()
    {
        _toggleSatisfaction.SetIsOnWithoutNotify(true);
        _panelOverall.SetActive(false);
        _panelShops.SetActive(false);
        _panelSatisfaction.SetActive(true);
        SoundsManager.PlaySound(ESoundName.MenuOpen);
    }

    public void OnEndButtonClicked()
    {
        CloseReport();
    }

    /// <summary>
    /// Unity's Toggle also invokes its handler with false when it is switched off; ignoring false
    /// means only the toggle being turned on switches panels.
    /// </summary>
    public void OnOverallButtonClicked(bool isClicked)
    {
        if (isClicked) ActivateOverallPanel();
    }

    public void OnShopsButtonClicked(bool isClicked)
    {
        if (isClicked) ActivateShopsPanel();
    }

    public void OnSatisfactionButtonClicked(bool isClicked)
    {
        if (isClicked) ActivateSatisfactionPanel();
    }
}
