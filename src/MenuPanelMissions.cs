/*
 * Missions panel that refreshes every mission launch window each time it opens. Each of its five
 * handlers starts one fixed mission: it sets the mission, loads a default save, then loads the
 * game scene.
 */
using UnityEngine;

public class MenuPanelMissions : MenuPanel
{
    [Header("Missions")]
    [SerializeField] private MissionLaunchWindow[] _missionLaunchWindows;

    public override void Open()
    {
        base.Open();
        // Refresh runs after base.Open, so the windows are updated each time the panel is shown,
        // not only once.
        Refresh();
    }

    private void Refresh()
    {
        foreach (MissionLaunchWindow missionLaunchWindow in _missionLaunchWindows)
            missionLaunchWindow.Refresh();
    }

    public void OnMission1ButtonClicked()
    {
        // Every handler uses the same order: choose the mission, reset to a default save, then
        // change scene, so the game scene starts fresh rather than from the player's own save.
        MissionParameters.SetMission(EMissionName.Mission1);
        SaveManager.LoadDefaultMissionSave();
        SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_GAME);
    }

    public void OnMission2ButtonClicked()
    {
        MissionParameters.SetMission(EMissionName.Mission2);
        SaveManager.LoadDefaultMissionSave();
        SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_GAME);
    }

    public void OnMission3ButtonClicked()
    {
        MissionParameters.SetMission(EMissionName.Mission3);
        SaveManager.LoadDefaultMissionSave();
        SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_GAME);
    }

    public void OnMission4ButtonClicked()
    {
        MissionParameters.SetMission(EMissionName.Mission4);
        SaveManager.LoadDefaultMissionSave();
        SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_GAME);
    }

    public void OnMission5ButtonClicked()
    {
        MissionParameters.SetMission(EMissionName.Mission5);
        SaveManager.LoadDefaultMissionSave();
        SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_GAME);
    }
}
