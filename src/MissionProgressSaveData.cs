/*
 * Serializable per-mission record of whether its main and optional goals were completed.
 */
using System;

[Serializable]
public struct MissionProgressSaveData
{
    public EMissionName MissionName;
    public bool CompletedMain;
    public bool CompletedOptional;
}
