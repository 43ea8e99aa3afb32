/*
 * Serializable save of one mission, nesting one save struct per manager alongside the mission
 * name. Being structs, the nested records are copied by value, and every list inside them is null
 * in a default instance.
 */
using System;

[Serializable]
public struct MissionSaveData
{
    public EMissionName MissionName;
    public GameManagerSaveData GameManagerSaveData;
    public StreetManagerSaveData StreetManagerSaveData;
    public MoneyManagerSaveData MoneyManagerSaveData;
    public ShopsManagerSaveData ShopsManagerSaveData;
    public DailyStatsManagerSaveData DailyStatsManagerSaveData;
    public ServicesManagerSaveData ServicesManagerSaveData;
    public SatisfactionManagerSaveData SatisfactionManagerSaveData;
    public ObjectivesManagerSaveData ObjectivesManagerSaveData;
    public GameStatsManagerSaveData GameStatsManagerSaveData;
}
