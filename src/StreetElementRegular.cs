/*
 * Serializable element spec with a fixed first position and frequency, a tree color and a
 * decoration type each paired with its own flag, and a prefab array.
 */
using System;
using UnityEngine;

[Serializable]
public struct StreetElementRegular
{
    public int FirstPosition;
    public int Frequency;

    public bool IsTree;
    public EStreetTreeColor TreeColor;

    public bool IsDecoration;
    public EStreeDecorationType DecorationType;

    public GameObject[] Prefabs;
}
