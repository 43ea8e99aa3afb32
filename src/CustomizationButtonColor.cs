/*
 * Serializable mapping from one customization color to a normal sprite and a clicked sprite.
 */
using System;
using UnityEngine;

[Serializable]
public struct CustomizationButtonColor
{
    public ECustomizationColor Color;
    public Sprite SpriteMain;
    public Sprite SpriteClicked;
}
