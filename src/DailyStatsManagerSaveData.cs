/*
 * Serializable save record holding three DailyStats snapshots: open, completed and previous.
 */
using System;

[Serializable]
public struct DailyStatsManagerSaveData
{
    public DailyStats OpenStats;
    public DailyStats CompletedStats;
    public DailyStats PreviousStats;
}
