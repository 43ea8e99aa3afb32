/*
 * Serializable dialogue line with a tanuki emotion; TextArea makes the Unity inspector edit Text
 * in a box of one to two lines.
 */
using System;
using UnityEngine;

[Serializable]
public struct DialogueInfo
{
    public ETanukiEmotion Emotion;
    [TextArea(1, 2)] public string Text;
}
