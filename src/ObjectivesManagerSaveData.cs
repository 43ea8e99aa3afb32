/*
 * Serializable save record of objective and optional completion plus the completion day.
 */
using System;

[Serializable]
public struct ObjectivesManagerSaveData
{
    public bool HasCompletedObjectives;
    public bool HasCompletedOptionals;
    public int CompletionDay;
}
