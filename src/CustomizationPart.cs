/*
 * Serializable description of a named part tied to one customization flag and its list of color
 * options.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct CustomizationPart
{
    public string Name;
    public ECustomizationFlag Flag;
    public List<ECustomizationColor> OptionColors;
}
