using UnityEngine;

/// <summary>
/// Game speed through Time.timeScale. The speed name is static, so it carries over scenes; each
/// scene's instance holds the speed values.
/// </summary>
public class TimeManager : Singleton<TimeManager>
{
    [SerializeField] private daytimeSpeed[] _daytimeSpeeds;

    private static EdaytimeSpeedName _currentSpeedName = EdaytimeSpeedName.Normal;

    public static float TimeSpeed => GetSpeed(_currentSpeedName);

    public static EdaytimeSpeedName GetCurrentSpeedName()
    {
        return _currentSpeedName;
    }

    public static void ChangeTimeSpeed(EdaytimeSpeedName speedName)
    {
        _currentSpeedName = speedName;
        Time.timeScale = TimeSpeed;

        // The menu and end scenes have no HUD.
        if (HUDManager.Instance != null)
        {
            HUDManager.RefreshSpeed();
        }
    }

    /// <summary>
    /// Pauses without changing the speed name, so ResetTime goes back to it.
    /// </summary>
    public static void StopTime()
    {
        Time.timeScale = 0;
    }

    public static void ResetTime()
    {
        Time.timeScale = TimeSpeed;
    }

    private static float GetSpeed(EdaytimeSpeedName speedName)
    {
        foreach (daytimeSpeed speed in _instance._daytimeSpeeds)
        {
            if (speed.Name == speedName)
            {
                return speed.Speed;
            }
        }

        Debug.LogError($"No speed for {speedName}");
        return 1;
    }
}
