/*
 * Main menu panel that reloads the player's mission save each time it opens and shows either a
 * play or a continue button, depending on whether a save loaded. Its handlers launch the game,
 * switch to another panel or quit.
 */
using UnityEngine;

public class MenuPanelMain : MenuPanel
{
    [SerializeField] private GameObject _playButton;
    [SerializeField] private GameObject _continueButton;

    public override void Open()
    {
        // Unlike the base Open, no animator trigger fires here, and Close below likewise only
        // disables the buttons.
        SetButtonsInteractable(true);

        SaveManager.LoadPlayerMissionSave();

        _playButton.SetActive(!SaveManager.HasLoadedMissionSave);
        _continueButton.SetActive(SaveManager.HasLoadedMissionSave);
    }

    public override void Close()
    {
        SetButtonsInteractable(false);
        
    }

    public void OnContinueButtonClicked()
    {
        // Resumes the saved mission if the last load found one; otherwise it starts Mission1 from
        // a default save.
        if (SaveManager.HasLoadedMissionSave)
        {
            MissionParameters.SetMission(SaveManager.MissionSaveData.MissionName);
            SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_GAME);
        }
        else
        {
            MissionParameters.SetMission(EMissionName.Mission1);
            SaveManager.LoadDefaultMissionSave();
            SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_GAME);
        }
    }

    public void OnMissionsPanelButtonClicked()
    {
        Close();
        MainMenuManager.OpenPanelMission();
    }

    public void OnSettingsPanelButtonClicked()
    {
        Close();
        MainMenuManager.OpenPanelSettings();
    }

    public void OnCreditsPanelButtonClicked()
    {
        Close();
        MainMenuManager.OpenPanelCredits();
    }

    public void OnSandboxPanelButtonClicked()
    {
        Close();
        MainMenuManager.OpenPanelSandbox();
    }

    public void OnQuitButtonClicked()
    {
        Application.Quit();
    }
}
