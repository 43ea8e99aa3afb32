/*
 * Serializable player settings: three villager-click behaviours and a big-cursor toggle.
 */
using System;

[Serializable]
public struct SettingsSaveData
{
    public bool IsVillagerClickZoom;
    public bool IsVillagerClickPause;
    public bool IsVillagerClickFollow;
    public bool IsBigCursor;
}
