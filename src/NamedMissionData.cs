/*
 * Serializable pairing of a mission name with its MissionData.
 */
using System;

[Serializable]
public struct NamedMissionData
{
    public EMissionName Name;
    public MissionData Data;
}
