/*
 * Serializable save record wrapping a list of service statuses.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct ServicesManagerSaveData
{
    public List<ServiceStatusSaveData> ServicesStatus;
}
