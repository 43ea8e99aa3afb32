/*
 * Serializable list of per-mission progress records; the list is null in a default instance.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct ProgressManagerSaveData
{
    public List<MissionProgressSaveData> MissionsProgress;
}
