/*
 * Serializable on/off status saved for one service.
 */
using System;

[Serializable]
public struct ServiceStatusSaveData
{
    public EServiceName Service;
    public bool Status;
}
