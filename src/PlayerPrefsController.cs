/*
 * Reads each preference with a fallback when its key is missing: fullscreen on, no resolution
 * chosen, index 0, and both volumes at level 5. Every setter goes through SetInt, which writes to
 * disk at once.
 */
using UnityEngine;

/// <summary>
/// Display and volume preferences kept in PlayerPrefs, apart from the global save. Volumes are
/// levels indexing MenuPanelSettings' volume levels.
/// </summary>
public static class PlayerPrefsController
{
    private const string KEY_FULLSCREEN = "FullScreen";
    private const string KEY_HAS_SET_RESOLUTION = "HasSetResolution";
    private const string KEY_RESOLUTION_INDEX = "ResolutionIndex";
    private const string KEY_MUSIC_VOLUME = "MusicVolume";
    private const string KEY_SOUNDS_VOLUME = "SoundsVolume";

    private const int DEFAULT_VOLUME = 5;

    /// <summary>
    /// PlayerPrefs has no bool type, so flags are stored as 1 or 0.
    /// </summary>
    public static bool IsFullScreen => PlayerPrefs.GetInt(KEY_FULLSCREEN, 1) == 1;
    public static bool HasSetResolution => PlayerPrefs.GetInt(KEY_HAS_SET_RESOLUTION, 0) == 1;
    public static int ResolutionIndex => PlayerPrefs.GetInt(KEY_RESOLUTION_INDEX, 0);
    public static int MusicVolume => PlayerPrefs.GetInt(KEY_MUSIC_VOLUME, DEFAULT_VOLUME);
    public static int SoundsVolume => PlayerPrefs.GetInt(KEY_SOUNDS_VOLUME, DEFAULT_VOLUME);

    public static void SetFullScreen(bool status)
    {
        SetInt(KEY_FULLSCREEN, status ? 1 : 0);
    }

    public static void SetHasSetResolution(bool status)
    {
        SetInt(KEY_HAS_SET_RESOLUTION, status ? 1 : 0);
    }

    public static void SetResolutionIndex(int index)
    {
        SetInt(KEY_RESOLUTION_INDEX, index);
    }

    public static void SetMusicVolume(int level)
    {
        SetInt(KEY_MUSIC_VOLUME, level);
    }

    public static void SetSoundsVolume(int level)
    {
        SetInt(KEY_SOUNDS_VOLUME, level);
    }

    /// <summary>
    /// Back to the defaults: fullscreen, no chosen resolution, volumes at level DEFAULT_VOLUME.
    /// </summary>
    public static void ResetAllPlayerPrefs()
    {
        // DeleteAll clears every PlayerPrefs key, not just these five. After it, the getters
        // return their defaults.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    private static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        // Saving here writes each change to disk immediately, instead of waiting for the
        // application to quit.
        PlayerPrefs.Save();
    }
}
