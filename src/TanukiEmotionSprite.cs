/*
 * Serializable mapping from a tanuki emotion to its sprite.
 */
using System;
using UnityEngine;

[Serializable]
public struct TanukiEmotionSprite
{
    public ETanukiEmotion Emotion;
    public Sprite Sprite;
}
