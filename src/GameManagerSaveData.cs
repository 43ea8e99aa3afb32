/*
 * Serializable save record of the current day and two progress booleans.
 */
using System;

[Serializable]
public struct GameManagerSaveData
{
    public int Day;
    public bool HasPlacedBuildingToday;
    public bool HasPlayedAlready;    
}
