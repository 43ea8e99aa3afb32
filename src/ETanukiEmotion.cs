/// <summary>
/// Tanuki emotions used by dialogue lines and sprite mappings; Excited is the default value 0.
/// </summary>
public enum ETanukiEmotion
{
    Excited,
    Neutral,
    Sad,
    Thinking,
    Waving
}
