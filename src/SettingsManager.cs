/// <summary>
/// Holds four player preferences as static flags: three for how a click on a villager behaves and
/// one for the cursor size. They are set either by SetDefaultValues or by LoadSave from the global
/// save, and PrepareSaveData copies them into a new record.
/// </summary>
public static class SettingsManager
{
    /// <summary>
    /// Until SetDefaultValues or LoadSave runs, every flag reads as the C# default of false.
    /// </summary>
    private static bool _isVillagerClickZoom;

    private static bool _isVillagerClickPause;

    private static bool _isVillagerClickFollow;

    private static bool _isBigCursor;

    public static bool IsVillagerClickZoom => _isVillagerClickZoom;

    public static bool IsVillagerClickPause => _isVillagerClickPause;

    public static bool IsVillagerClickFollow => _isVillagerClickFollow;

    public static bool IsBigCursor => _isBigCursor;

    public static void SetDefaultValues()
    {
        _isVillagerClickZoom = false;
        _isVillagerClickPause = false;
        // Following a clicked villager is the only option that SetDefaultValues turns on.
        _isVillagerClickFollow = true;
        _isBigCursor = false;
    }

    public static void SetIsVillagerClickZoom(bool status)
    {
        _isVillagerClickZoom = status;
    }

    public static void SetIsVillagerClickPause(bool status)
    {
        _isVillagerClickPause = status;
    }

    public static void SetIsVillagerClickFollow(bool status)
    {
        _isVillagerClickFollow = status;
    }

    public static void SetIsBigCursor(bool status)
    {
        _isBigCursor = status;
    }

    public static void LoadSave()
    {
        SettingsSaveData settingsSaveData = SaveManager.GlobalSaveData.SettingsSaveData;

        // Each flag is replaced from the save; none keeps its earlier value.
        _isVillagerClickZoom = settingsSaveData.IsVillagerClickZoom;
        _isVillagerClickPause = settingsSaveData.IsVillagerClickPause;
        _isVillagerClickFollow = settingsSaveData.IsVillagerClickFollow;
        _isBigCursor = settingsSaveData.IsBigCursor;
    }

    public static SettingsSaveData PrepareSaveData()
    {
        return new SettingsSaveData
        {
            IsVillagerClickZoom = _isVillagerClickZoom,
            IsVillagerClickPause = _isVillagerClickPause,
            IsVillagerClickFollow = _isVillagerClickFollow,
            IsBigCursor = _isBigCursor
        };
    }
}
