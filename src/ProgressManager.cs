/*
 * Keeps, for each mission, whether its main and its optional objectives are complete, in two
 * static dictionaries loaded from and written back to the global save rather than a single
 * mission's save. LoadSave fills them from SaveManager.GlobalSaveData, SetMissionProgress updates
 * them as missions end, and PrepareSaveData turns them back into one record per mission. Both
 * getters answer false for a mission that has never been recorded.
 */
using System.Collections.Generic;

public class ProgressManager : SingletonMultiScene<ProgressManager>
{
    /// <summary>
    /// Every writer in this class sets a key in both dictionaries together, which is what lets
    /// PrepareSaveData index the optional dictionary with the main dictionary's keys.
    /// </summary>
    private static readonly Dictionary<EMissionName, bool> _missionsProgressMain = new Dictionary<EMissionName, bool>();
    private static readonly Dictionary<EMissionName, bool> _missionsProgressOptional = new Dictionary<EMissionName, bool>();

    public static void LoadSave()
    {
        ProgressManagerSaveData progressManagerSaveData = SaveManager.GlobalSaveData.ProgressManagerSaveData;

        // Saved missions overwrite their entries without clearing first, so a mission absent from
        // the save keeps whatever is already in memory, and a save with no list changes nothing.
        if (progressManagerSaveData.MissionsProgress != null)
            foreach (MissionProgressSaveData missionProgressSaveData in progressManagerSaveData.MissionsProgress)
            {
                _missionsProgressMain[missionProgressSaveData.MissionName] = missionProgressSaveData.CompletedMain;
                _missionsProgressOptional[missionProgressSaveData.MissionName] = missionProgressSaveData.CompletedOptional;
            }
    }

    public static ProgressManagerSaveData PrepareSaveData()
    {
        ProgressManagerSaveData progressManagerSaveData = new ProgressManagerSaveData
        {
            MissionsProgress = new List<MissionProgressSaveData>()
        };

        foreach (EMissionName missionName in _missionsProgressMain.Keys)
        {
            MissionProgressSaveData missionProgressSaveData = new MissionProgressSaveData
            {
                MissionName = missionName,
                CompletedMain = _missionsProgressMain[missionName],
                CompletedOptional = _missionsProgressOptional[missionName]
            };
            progressManagerSaveData.MissionsProgress.Add(missionProgressSaveData);
        }

        return progressManagerSaveData;
    }

    public static bool GetMissionProgressMain(EMissionName missionName)
    {
        return _missionsProgressMain.ContainsKey(missionName) && _missionsProgressMain[missionName];
    }

    public static bool GetMissionProgressOptional(EMissionName missionName)
    {
        return _missionsProgressOptional.ContainsKey(missionName) && _missionsProgressOptional[missionName];
    }

    public static void SetMissionProgress(EMissionName missionName, bool isMainCompleted, bool isOptionalCompleted)
    {
        _missionsProgressMain[missionName] = isMainCompleted;
        // Optional completion only moves upward: if it was true before, a later call passing false
        // leaves it true, while the main flag simply takes the new value each time, even going
        // from true back to false.
        _missionsProgressOptional[missionName] = isOptionalCompleted ||
                                                 (_missionsProgressOptional.ContainsKey(missionName) &&
                                                  _missionsProgressOptional[missionName]);
    }
}
