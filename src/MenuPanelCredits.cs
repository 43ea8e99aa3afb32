/*
 * Credits panel that adds a button handler opening a fixed external link.
 */
using UnityEngine;

public class MenuPanelCredits : MenuPanel
{
    private const string URL_DISCORD = "https://discord.gg/example";

    public void OnDiscordButtonClicked()
    {
        Application.OpenURL(URL_DISCORD);
    }
}
