/*
 * Serializable internal struct, having no access modifier, that groups an array of skin
 * GameObjects.
 */
using System;
using UnityEngine;

[Serializable]
struct SkinReference
{
    public GameObject[] SkinObjects;
}
