/*
 * Holds the list of mission data entries and the currently selected mission in static fields, and
 * exposes the selected mission's data through static read-only properties. SetMission must run
 * first: it stores the name and looks up the matching data. Every data property then reads that
 * data, so they fail while it is null. GetMissionData looks up any mission without changing the
 * selection.
 */
using UnityEngine;

public class MissionParameters : SingletonMultiScene<MissionParameters>
{
  [SerializeField] private NamedMissionData[] _missionsData;

  /// <summary>
  /// These fields are static, so the selection belongs to the type rather than to an instance and
  /// is shared by every reader.
  /// </summary>
  private static EMissionName _currentMissionName;
  private static MissionData _currentMissionData;

  public static EMissionName CurrentMissionName => _currentMissionName;
  public static bool IsSandbox => _currentMissionName == EMissionName.SandboxBuilder
    || _currentMissionName == EMissionName.SandboxPlanner;
  public static bool IsSandboxBuilder => _currentMissionName == EMissionName.SandboxBuilder;

  public static Sprite ImageStart => _currentMissionData.ImageStart;
  public static Sprite ImageEnd => _currentMissionData.ImageEnd;

  public static DialogueInfo[] IntroDialogue => _currentMissionData.IntroDialogue;
  public static DialogueInfo[] OutroDialogue => _currentMissionData.OutroDialogue;
  public static DialogueInfo[] TutoDialogue => _currentMissionData.TutoDialogue;

  public static string MenuDescription => _currentMissionData.MenuDescription;
  public static string IntroName => _currentMissionData.IntroName;
  public static string IntroMission => _currentMissionData.IntroMission;
  public static string IntroOptional => _currentMissionData.IntroOptional;
  public static float TrashPerVillager => _currentMissionData.TrashPerVillager;
  public static bool IsBikeActive => _currentMissionData.IsBikeActive;

  public static bool IsCatActive => _currentMissionData.IsCatActive;
  public static bool IsThoughtSaveActive => _currentMissionData.IsThoughtSaveActive;
  /// <summary>
  /// Derived flags: daily news is on when the mission has any daily event, and multiple client
  /// types means more than one entry.
  /// </summary>
  public static bool IsDailyNewsActive => _currentMissionData.DailyEvents.Length > 0;
  public static bool IsMultipleClientTypes => _currentMissionData.ClientTypesData.Length > 1;
  public static int MaxShopsForFullDiversitySatisfaction => _currentMissionData.MaxShopsForFullDiversitySatisfaction;
  public static ObjectiveData[] Objectives => _currentMissionData.Objectives;
  public static DailyEventData[] DailyEvents => _currentMissionData.DailyEvents;
  public static DailyEventsFixedDayData[] DailyEventsFixedDays => _currentMissionData.DailyEventsFixedDays;
  public static ClientTypeData[] ClientTypesData => _currentMissionData.ClientTypesData;
  public static BuildingData[] BuildingsData => _currentMissionData.BuildingsData;
  public static ServiceData[] ServicesData => _currentMissionData.ServicesData;
  public static string[] DailyHints => _currentMissionData.DailyHints;
  public static PopupUnlockData[] UnlockPopups => _currentMissionData.UnlockPopups;
  public static MusicTrack[] MusicTracks => _currentMissionData.MusicTracks;
  public static EStreetPavementColor PavementColor => _currentMissionData.PavementColor;
  public static EStreetTreeColor TreeColor => _currentMissionData.TreeColor;
  public static EStreeDecorationType DecorationType => _currentMissionData.DecorationType;
  public static MissionDefaultSave DefaultSaveData => _currentMissionData.DefaultSaveData;
  /// <summary>
  /// Maps Mission1 to Mission5 to their digits; sandbox and any other name give an empty string.
  /// </summary>
  public static string CurrentMissionNumber => CurrentMissionName switch
  {
    EMissionName.Mission1 => "1",
    EMissionName.Mission2 => "2",
    EMissionName.Mission3 => "3",
    EMissionName.Mission4 => "4",
    EMissionName.Mission5 => "5",
    _ => "",
  };

  public static void SetMission(EMissionName missionName)
  {
    _currentMissionName = missionName;
    // Cleared first, so a failed lookup leaves null rather than the previous mission's data.
    _currentMissionData = null;

    // The first entry with a matching name wins; later duplicates are never reached.
    foreach (NamedMissionData data in _instance._missionsData)
    {
      if (data.Name == missionName)
      {
        _currentMissionData = data.Data;
        break;
      }
    }

    // A missing entry is only logged; the name stays set while the data stays null.
    if (_currentMissionData == null)
    {
      Debug.LogError(string.Format(
        "No MissionData found for {0}",
        missionName));
    }
  }

  public static DailyEventData[] GetDailyEventFixedDay(int day)
  {
    // A null fixed-day list and a day with no entry both give null, so callers must check for
    // null.
    if (DailyEventsFixedDays != null)
    {
      foreach (DailyEventsFixedDayData data in DailyEventsFixedDays)
      {
        if (data.Day == day)
        {
          return data.DailyEvents;
        }
      }
    }

    return null;
  }

  public static MissionData GetMissionData(EMissionName missionName)
  {
    // Same first-match lookup as SetMission, but it returns null without logging when nothing
    // matches.
    foreach (NamedMissionData data in _instance._missionsData)
    {
      if (data.Name == missionName)
      {
        return data.Data;
      }
    }

    return null;
  }
}
