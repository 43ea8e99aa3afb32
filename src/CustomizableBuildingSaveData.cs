/*
 * Serializable save record holding a list of customization flags, each stored with an integer
 * index; in a default instance that list is null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct CustomizableBuildingSaveData
{
    public List<CustomizationFlagSaveData> Flags;
}

[Serializable]
public struct CustomizationFlagSaveData
{
    public ECustomizationFlag Flag;
    public int Index;
}
