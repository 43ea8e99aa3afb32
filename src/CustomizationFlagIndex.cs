/*
 * Serializable pair of a customization flag and an integer index, shaped like
 * CustomizationFlagSaveData.
 */
using System;

[Serializable]
public struct CustomizationFlagIndex
{
    public ECustomizationFlag Flag;
    public int Index;
}
