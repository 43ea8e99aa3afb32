/*
 * Serializable spot pairing a scene Transform with an integer sprite order.
 */
using System;
using UnityEngine;

[Serializable]
public struct HiddenObjectSpot
{
    public Transform Point;
    public int SpriteOrder;
}
