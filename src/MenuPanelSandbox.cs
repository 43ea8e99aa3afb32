/*
 * Sandbox panel with two modes, builder and planner. When it opens, it shows either the unplayed
 * or the played widgets for each mode, depending on whether save data exists. Its handlers start a
 * mode fresh from a default save or continue it from the player's save.
 */
using UnityEngine;

public class MenuPanelSandbox : MenuPanel
{
    [Header("Sandbox Panel")]
    [SerializeField] private GameObject _builderUnplayed;
    [SerializeField] private GameObject _builderPlayed;
    [SerializeField] private GameObject _plannerUnplayed;
    [SerializeField] private GameObject _plannerPlayed;

    public override void Open()
    {
        base.Open();
        // Each check is called twice, so the two objects of a pair always end up in opposite
        // states.
        _builderUnplayed.SetActive(!SaveManager.HasSandboxBuilderSaveData());
        _builderPlayed.SetActive(SaveManager.HasSandboxBuilderSaveData());
        _plannerUnplayed.SetActive(!SaveManager.HasSandboxPlannerSaveData());
        _plannerPlayed.SetActive(SaveManager.HasSandboxPlannerSaveData());
    }

    public void OnSandboxBuilderStartButtonClicked()
    {
        MissionParameters.SetMission(EMissionName.SandboxBuilder);
        SaveManager.LoadDefaultMissionSave();
        SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_GAME);
    }

    public void OnSandboxPlannerStartButtonClicked()
    {
        MissionParameters.SetMission(EMissionName.SandboxPlanner);
        SaveManager.LoadDefaultMissionSave();
        SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_GAME);
    }

    public void OnSandboxBuilderContinueButtonClicked()
    {
        // Continue loads the mode's save first, then takes the mission name from that loaded data,
        // so the mission set matches the one that was saved.
        SaveManager.LoadPlayerSandboxBuilderSave();
        MissionParameters.SetMission(SaveManager.MissionSaveData.MissionName);
        SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_GAME);
    }

    public void OnSandboxPlannerContinueButtonClicked()
    {
        SaveManager.LoadPlayerSandboxPlannerSave();
        MissionParameters.SetMission(SaveManager.MissionSaveData.MissionName);
        SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_GAME);
    }
}
