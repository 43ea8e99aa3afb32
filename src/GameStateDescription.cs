/*
 * Serializable description text per game state, edited in a one-to-three-line inspector box
 * through TextArea.
 */
using System;
using UnityEngine;

[Serializable]
public struct GameStateDescription
{
    public EGameState State;
    [TextArea(1, 3)] public string Description;
}
