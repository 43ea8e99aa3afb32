/*
 * Serializable mapping from a thought preview theme to its icon sprite.
 */
using System;
using UnityEngine;

[Serializable]
public struct ThoughtPreviewIcon
{
    public EThoughtPreviewTheme Theme;
    public Sprite Icon;
}
