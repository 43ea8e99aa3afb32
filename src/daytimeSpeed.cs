/*
 * Serializable pairing of a daytime speed name with its float speed value.
 */
using UnityEngine;
using System;

[Serializable]
public struct daytimeSpeed
{
    public EdaytimeSpeedName Name;
    public float Speed;
}
