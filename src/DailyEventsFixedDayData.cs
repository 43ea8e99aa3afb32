/*
 * Serializable link between a day number and the array of daily events attached to that day.
 */
using System;

[Serializable]
public struct DailyEventsFixedDayData
{
    public int Day;
    public DailyEventData[] DailyEvents;
}
