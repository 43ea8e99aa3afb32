/*
 * Serializable count of people for one client type.
 */
using System;

[Serializable]
public struct PeopleSaveData
{
    public EClientType ClientType;
    public int People;
}
