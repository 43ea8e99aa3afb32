/*
 * Serializable top-level save bundling settings with mission progress, kept apart from the
 * per-mission save records.
 */
using System;

[Serializable]
public struct GlobalSaveData
{
    public SettingsSaveData SettingsSaveData;
    public ProgressManagerSaveData ProgressManagerSaveData;
}
