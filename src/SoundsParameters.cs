using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Scene-wide store of the one-shot sounds, played by SoundsManager through the sounds mixer group.
/// </summary>
public class SoundsParameters : Singleton<SoundsParameters>
{
    [SerializeField] private SoundData[] _soundsData;
    [SerializeField] private AudioMixerGroup _soundsMixerGroup;

    public static AudioMixerGroup SoundsMixerGroup => _instance._soundsMixerGroup;

    /// <summary>
    /// Returns the first data with that name, or null when none is configured.
    /// </summary>
    public static SoundData GetSoundData(ESoundName soundName)
    {
        foreach (SoundData data in _instance._soundsData)
        {
            if (data.Name == soundName)
            {
                return data;
            }
        }

        return null;
    }
}
