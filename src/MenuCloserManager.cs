/*
 * Holds one closable panel at a time: registering a new one closes the previous one, and closing
 * forgets it and does nothing when none is registered.
 */
using UnityEngine;

public class MenuCloserManager : Singleton<MenuCloserManager>
{
    private static IClosablePanel _currentPanel;

    public static void RegisterPanel(IClosablePanel panel)
    {
        CloseCurrentPanel();

        _currentPanel = panel;
    }

    public static void CloseCurrentPanel()
    {
        if (_currentPanel != null)
        {
            _currentPanel.CloseClosablePanel();
            _currentPanel = null;
        }
    }
}
