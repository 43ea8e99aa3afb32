/*
 * Serializable bundle of integer counters for cats, bikes, tanuki and trash, with cats, bikes and
 * trash each paired with a total.
 */
using System;

[Serializable]
public struct ActivitiesStats
{
    public int Cats;
    public int CatsTotal;
    public int Bikes;
    public int BikesTotal;
    public int Tanuki;
    public int Trash;
    public int TrashTotal;
}
