/*
 * Menu card for the mission set in _mission, filled by Refresh from ProgressManager, that
 * mission's data in MissionParameters and the loaded mission save. It shows the locked or unlocked
 * view, the progress checkmarks, image, title, description and number. It also picks the button
 * set depending on whether the loaded save belongs to this mission.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MissionLaunchWindow : MonoBehaviour
{
  [SerializeField] private EMissionName _mission;

  [Header("Mission Info")]
  [SerializeField] private Image _imageUnlocked;
  [SerializeField] private Image _imageLocked;
  [SerializeField] private TMP_Text _textTitle;
  [SerializeField] private TMP_Text _textTitleLocked;
  [SerializeField] private TMP_Text _textDescription;
  [SerializeField] private TMP_Text _textDescriptionLocked;
  [SerializeField] private TMP_Text _textNumber;
  [SerializeField] private TMP_Text _textNumberLocked;

  [Header("State")]
  [SerializeField] private GameObject _unlocked;
  [SerializeField] private GameObject _locked;

  [Header("Progress")]
  [SerializeField] private Image _checkmarkMain;
  [SerializeField] private Image _checkmarkOptional;

  [Header("Buttons")]
  [SerializeField] private GameObject _noSaveButtons;
  [SerializeField] private GameObject _ongoingButtons;

  public void Refresh()
  {
    // Each mission from 2 to 5 depends on the one before it; Mission1 and any other name map to
    // None and are therefore always unlocked.
    EMissionName previousMission = _mission switch
    {
      EMissionName.Mission2 => EMissionName.Mission1,
      EMissionName.Mission3 => EMissionName.Mission2,
      EMissionName.Mission4 => EMissionName.Mission3,
      EMissionName.Mission5 => EMissionName.Mission4,
      _ => EMissionName.None,
    };
    // Unlocking needs only the previous mission's main objective, not its optional one.
    bool unlocked = previousMission == EMissionName.None
      || ProgressManager.GetMissionProgressMain(previousMission);
    _unlocked.SetActive(unlocked);
    _locked.SetActive(!unlocked);
    _checkmarkMain.sprite = ProgressManager.GetMissionProgressMain(_mission)
      ? UIParameters.CheckMissionYes
      : UIParameters.CheckMissionNo;
    _checkmarkOptional.sprite = ProgressManager.GetMissionProgressOptional(_mission)
      ? UIParameters.CheckMissionOptionalYes
      : UIParameters.CheckMissionOptionalNo;

    MissionData missionData = MissionParameters.GetMissionData(_mission);
    _imageLocked.sprite = missionData.ImageLocked;
    // A completed main objective swaps the start image for the end image.
    _imageUnlocked.sprite = ProgressManager.GetMissionProgressMain(_mission)
      ? missionData.ImageEnd
      : missionData.ImageStart;
    _textTitle.text = missionData.IntroName;
    _textTitleLocked.text = missionData.IntroName;
    _textDescription.text = missionData.MenuDescription;
    _textDescriptionLocked.text = missionData.MenuDescription;
    _textNumber.text = _mission switch
    {
      EMissionName.Mission1 => "1",
      EMissionName.Mission2 => "2",
      EMissionName.Mission3 => "3",
      EMissionName.Mission4 => "4",
      EMissionName.Mission5 => "5",
      _ => "",
    };
    _textNumberLocked.text = _textNumber.text;
    // Exactly one button group is active: the ongoing buttons when the loaded mission save is for
    // this mission, otherwise the no-save group.
    _noSaveButtons.SetActive(!SaveManager.HasLoadedMissionSave
      || SaveManager.MissionSaveData.MissionName != _mission);
    _ongoingButtons.SetActive(SaveManager.HasLoadedMissionSave
      && SaveManager.MissionSaveData.MissionName == _mission);
  }

  public void OnMissionContinueButtonClicked()
  {
    // The mission comes from the save, not from _mission, and is set before the scene load so
    // MissionParameters already holds it.
    MissionParameters.SetMission(SaveManager.MissionSaveData.MissionName);
    SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_GAME);
  }
}
