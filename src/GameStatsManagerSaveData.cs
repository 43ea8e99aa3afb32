/*
 * Serializable save record of click counters, a repaint count, a count of days without missed
 * trash and two missed-event flags.
 */
using System;

[Serializable]
public struct GameStatsManagerSaveData
{
    public int BikesClicked;
    public int CatsClicked;
    public int TrashClicked;
    public int DaysWithoutMissingTrash;
    public int RepaintedCount;
    public bool HasMissedTanuki;
    public bool HasMissedBike;
}
