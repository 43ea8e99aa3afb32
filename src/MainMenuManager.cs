/*
 * Holds the main menu's five panels and opens the main one at start, after initializing sounds and
 * refreshing the settings panel. Panel buttons call the static openers to switch screens through
 * the singleton instance.
 */
using UnityEngine;

public class MainMenuManager : Singleton<MainMenuManager>
{
    [SerializeField] private MenuPanel _panelMain;
    [SerializeField] private MenuPanel _panelMission;
    [SerializeField] private MenuPanel _panelSettings;
    [SerializeField] private MenuPanel _panelCredit;
    [SerializeField] private MenuPanel _panelSandbox;

    private void Start()
    {
        SoundsManager.Initialize();
        OpenPanelMain();
        (_panelSettings as MenuPanelSettings).RefreshSettings();
    }

    public static void OpenPanelMain()
    {
        _instance._panelMain.Open();
    }

    public static void OpenPanelMission()
    {
        _instance._panelMission.Open();
    }

    public static void OpenPanelSettings()
    {
        _instance._panelSettings.Open();
    }

    public static void OpenPanelCredits()
    {
        _instance._panelCredit.Open();
    }

    public static void OpenPanelSandbox()
    {
        _instance._panelSandbox.Open();
    }
}
