/*
 * Serializable pair attaching one integer value to a client type.
 */
using System;

[Serializable]
public struct ClientTypeStats
{
    public EClientType ClientType;
    public int Value;
}
