/*
 * Serializable element spec with integer min and max bounds for first position and frequency, a
 * prefab array, and a single NextPosition value kept beside those ranges.
 */
using System;
using UnityEngine;

[Serializable]
public struct StreetElementRandom
{
    public int MinFirstPosition;
    public int MaxFirstPosition;
    public int MinFrequency;
    public int MaxFrequency;
    public GameObject[] Prefabs;

    public int NextPosition;
}
