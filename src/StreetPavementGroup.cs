/*
 * Serializable pavement set for one color: start and end sprites plus an array of possible
 * SpriteRenderer parts.
 */
using System;
using UnityEngine;

[Serializable]
public struct StreetPavementGroup
{
    public EStreetPavementColor Color;
    public Sprite SpriteStart;
    public Sprite SpriteEnd;
    public SpriteRenderer[] _possibleParts;
}
