/*
 * Serializable save record holding only the previous satisfaction value.
 */
using System;

[Serializable]
public struct SatisfactionManagerSaveData
{    
    public float PreviousSatisfaction;
}
