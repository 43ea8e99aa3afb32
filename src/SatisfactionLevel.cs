/*
 * Serializable satisfaction tier: a float threshold with a small icon sprite and a big icon
 * sprite.
 */
using System;
using UnityEngine;

[Serializable]
public struct SatisfactionLevel
{
    public float Threshold;
    public Sprite Icon;
    public Sprite BigIcon;
}
