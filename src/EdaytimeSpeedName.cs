/// <summary>
/// Daytime speed names from Paused upward; Paused is the default value 0.
/// </summary>
public enum EdaytimeSpeedName
{
    Paused,
    Normal,
    Fast,
    VeryFast
}
