/*
 * Reads and writes JSON save files under Unity's persistent data path: one global file for
 * settings and progress, one mission file and one file for each of the two sandbox modes. State
 * lives in static fields, so it stays reachable across scenes without an instance reference.
 * Saving rebuilds the whole data object from each manager's PrepareSaveData before serializing.
 * Loading mission data only assigns the static field and sets HasLoadedMissionSave; nothing here
 * passes the data on to the managers.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Asset type, created from the asset menu, that holds a preset MissionSaveData exposed through the
/// read-only SaveData property.
/// </summary>
[CreateAssetMenu(menuName = "Mission/Mission Default Save Data")]
public class MissionDefaultSave : ScriptableObject
{
    [SerializeField]
    private MissionSaveData _saveData;

    public MissionSaveData SaveData => _saveData;
}

public class SaveManager : SingletonMultiScene<SaveManager>
{
    private static GlobalSaveData _globalSaveData;

    private static MissionSaveData _missionSaveData;
    /// <summary>
    /// Set only once mission data has actually been assigned; a missing file clears it and leaves
    /// the old data unchanged.
    /// </summary>
    private static bool _hasLoadedMissionSave;

    /// <summary>
    /// The paths are rebuilt on every access, and all four files sit side by side in the same
    /// folder.
    /// </summary>
    private static string GlobalSavePath => Application.persistentDataPath + "/RELEASEglobalsavedata.json";
    private static string MissionSavePath => Application.persistentDataPath + "/RELEASEmissionsavedata.json";
    private static string SandboxBuilderSavePath => Application.persistentDataPath + "/RELEASEsandboxbuildersavedata.json";
    private static string SandboxPlannerSavePath => Application.persistentDataPath + "/RELEASEsandboxplannersavedata.json";

    public static GlobalSaveData GlobalSaveData => _globalSaveData;
    public static MissionSaveData MissionSaveData => _missionSaveData;
    public static bool HasLoadedMissionSave => _hasLoadedMissionSave;

    protected override void Awake()
    {
        // The base Awake runs first, then the global file is read, so settings and progress are
        // loaded as soon as this object wakes.
        base.Awake();

        LoadGlobalSave();
    }

    private void LoadGlobalSave()
    {
        if (File.Exists(GlobalSavePath))
        {
            string saveData = File.ReadAllText(GlobalSavePath);
            _globalSaveData = JsonUtility.FromJson<GlobalSaveData>(saveData);

            // These LoadSave calls come after the assignment, so GlobalSaveData already holds the
            // file's contents when they run.
            SettingsManager.LoadSave();
            ProgressManager.LoadSave();
        }
        else
        {
            // With no file, defaults are built (villager click-follow on, default settings,
            // cleared player prefs), but nothing is written; the file first appears on SaveGlobal
            // or ResetGlobalSave.
            _globalSaveData = new GlobalSaveData();
            _globalSaveData.SettingsSaveData.IsVillagerClickFollow = true;
            SettingsManager.SetDefaultValues();
            PlayerPrefsController.ResetAllPlayerPrefs();
        }
    }

    public static void SaveGlobal()
    {
        // The stored object is replaced wholesale with the managers' current data, so nothing from
        // the previous object carries over.
        BuildGlobalSaveFile();

        string payload = JsonUtility.ToJson(_globalSaveData);

        File.WriteAllText(GlobalSavePath, payload);
    }

    private static void BuildGlobalSaveFile()
    {
        _globalSaveData = new GlobalSaveData
        {
            SettingsSaveData = SettingsManager.PrepareSaveData(),
            ProgressManagerSaveData = ProgressManager.PrepareSaveData()
        };
    }

    /// <summary>
    /// Same defaults as the missing-file branch of LoadGlobalSave, but this also writes them to
    /// disk at once, overwriting any existing file.
    /// </summary>
    public static void ResetGlobalSave()
    {
        _globalSaveData = new GlobalSaveData();
        _globalSaveData.SettingsSaveData.IsVillagerClickFollow = true;
        var payload = JsonUtility.ToJson(_globalSaveData);
        File.WriteAllText(GlobalSavePath, payload);

        SettingsManager.SetDefaultValues();
        PlayerPrefsController.ResetAllPlayerPrefs();
    }

    public static void LoadPlayerMissionSave()
    {
        LoadPlayerSave(MissionSavePath);
    }

    /// <summary>
    /// Used by the mission loader and both sandbox loaders; errors while reading or parsing
    /// propagate out of here and leave the flag unchanged.
    /// </summary>
    private static void LoadPlayerSave(string savePath)
    {
        if (File.Exists(savePath))
        {
            _missionSaveData = JsonUtility.FromJson<MissionSaveData>(File.ReadAllText(savePath));

            _hasLoadedMissionSave = true;
        }
        else
        {
            _hasLoadedMissionSave = false;
            Debug.LogWarning("Player Save does not exist!");
        }
    }

    public static void LoadDefaultMissionSave()
    {
        // Uses the preset from the default asset in place of a file, and sets the flag just as a
        // successful file load does.
        _missionSaveData = MissionParameters.DefaultSaveData.SaveData;
        _hasLoadedMissionSave = true;
    }

    public static void SaveMission()
    {
        BuildMissionSaveFile();

        string payload = JsonUtility.ToJson(_missionSaveData);
        // The two sandbox modes each get their own file; every other mission name writes to the
        // one mission file, replacing what it held.
        string path = MissionParameters.CurrentMissionName switch
        {
            EMissionName.SandboxBuilder => SandboxBuilderSavePath,
            EMissionName.SandboxPlanner => SandboxPlannerSavePath,
            _ => MissionSavePath
        };

        File.WriteAllText(path, payload);
    }

    private static void BuildMissionSaveFile()
    {
        // Each manager contributes its own section, and MissionName records which mode produced
        // the snapshot.
        _missionSaveData = new MissionSaveData
        {
            MissionName = MissionParameters.CurrentMissionName,
            GameManagerSaveData = GameManager.PrepareSaveData(),
            MoneyManagerSaveData = MoneyManager.PrepareSaveData(),
            StreetManagerSaveData = StreetManager.PrepareSaveData(),
            ShopsManagerSaveData = ShopsManager.PrepareSaveData(),
            DailyStatsManagerSaveData = DailyStatsManager.PrepareSaveData(),
            ServicesManagerSaveData = ServicesManager.PrepareSaveData(),
            SatisfactionManagerSaveData = SatisfactionManager.PrepareSaveData(),
            ObjectivesManagerSaveData = ObjectivesManager.PrepareSaveData(),
            GameStatsManagerSaveData = GameStatsManager.PrepareSaveData()
        };
    }

    /// <summary>
    /// Deletes only the mission file; the two sandbox files are left in place.
    /// </summary>
    public static void DeleteMissionSave()
    {
        if (File.Exists(MissionSavePath))
            File.Delete(MissionSavePath);
    }

    /// <summary>
    /// These checks only test that the file exists; its contents are not read or validated.
    /// </summary>
    public static bool HasSandboxBuilderSaveData()
    {
        return File.Exists(SandboxBuilderSavePath);
    }

    public static bool HasSandboxPlannerSaveData()
    {
        return File.Exists(SandboxPlannerSavePath);
    }

    public static void LoadPlayerSandboxBuilderSave()
    {
        LoadPlayerSave(SandboxBuilderSavePath);
    }

    public static void LoadPlayerSandboxPlannerSave()
    {
        LoadPlayerSave(SandboxPlannerSavePath);
    }
}
