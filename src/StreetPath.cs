/*
 * Serializable path defined by two Transform endpoints.
 */
using System;
using UnityEngine;

[Serializable]
public struct StreetPath
{
    public Transform Point1Transform;
    public Transform Point2Transform;
}
