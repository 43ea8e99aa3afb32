using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one-shot sounds on a few audio sources that the scene's SoundsParameters object carries;
/// Initialize must run once per scene before any sound.
/// </summary>
public static class SoundsManager
{
    private const int SOURCES_COUNT = 8;
    private const float RANDOM_PITCH_MIN = 0.9f;
    private const float RANDOM_PITCH_MAX = 1.1f;

    private static readonly List<AudioSource> _sources = new List<AudioSource>();
    private static int _nextSourceIndex;

    public static void Initialize()
    {
        // Sources of the previous scene were destroyed with it.
        _sources.Clear();
        _nextSourceIndex = 0;

        for (int i = 0; i < SOURCES_COUNT; i++)
        {
            AudioSource source = SoundsParameters.Instance.gameObject.AddComponent<AudioSource>();
            source.outputAudioMixerGroup = SoundsParameters.SoundsMixerGroup;
            _sources.Add(source);
        }
    }

    /// <summary>
    /// Sources are used in turn, so up to SOURCES_COUNT sounds overlap before the oldest is cut.
    /// </summary>
    public static void PlaySound(ESoundName soundName, float volume = 1, float pitch = 1)
    {
        if (soundName == ESoundName.None) return;

        SoundData data = SoundsParameters.GetSoundData(soundName);
        if (data == null)
        {
            Debug.LogWarning($"No sound data for {soundName}");
            return;
        }

        AudioSource source = _sources[_nextSourceIndex];
        _nextSourceIndex = (_nextSourceIndex + 1) % _sources.Count;

        source.clip = data.Clip;
        source.volume = data.Volume * volume;
        source.pitch = data.ShouldRandomPitch ? pitch * Random.Range(RANDOM_PITCH_MIN, RANDOM_PITCH_MAX) : pitch;
        source.Play();
    }
}
