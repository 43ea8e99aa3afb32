/*
 * Plays layered looping music: one AudioSource per mission track, all started together at volume
 * 0, each eased every frame toward its own target. Targets are given as a 0-to-1 fraction of the
 * track's MaxVolume through ChangeTrackVolume, and the scene methods choose which layers sound.
 * The state sits in static dictionaries keyed by track name and filled by Initialize, so
 * Initialize must run before any volume change; a name missing from the mission's tracks makes
 * ChangeTrackVolume throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

[Serializable]
public class MusicTrack
{
    public EMusicName Name;
    public AudioClip Clip;
    [Range(0f, 1f)] public float MaxVolume = 0.3f;
}

public class MusicManager : Singleton<MusicManager>
{
    [SerializeField] private float _fadeSpeed = 0.5f;
    [SerializeField] private AudioMixerGroup _musicMixerGroup;

    private static readonly Dictionary<EMusicName, AudioSource> _trackSources = new();
    private static readonly Dictionary<EMusicName, float> _trackTargetVolumes = new();
    private static readonly Dictionary<EMusicName, float> _trackMaxVolumes = new();

    public static void Initialize()
    {
        _instance.InitializeMusicTracks();
        SetCalmMusic();
    }

    private void Update()
    {
        UpdateTrackVolumes();
    }

    private void InitializeMusicTracks()
    {
        _trackSources.Clear();
        _trackTargetVolumes.Clear();
        _trackMaxVolumes.Clear();

        foreach (var track in MissionParameters.MusicTracks)
        {
            _trackSources[track.Name] = gameObject.AddComponent<AudioSource>();
            _trackSources[track.Name].clip = track.Clip;
            _trackSources[track.Name].volume = 0f;
            _trackSources[track.Name].loop = true;
            _trackSources[track.Name].outputAudioMixerGroup = _musicMixerGroup;
            _trackTargetVolumes[track.Name] = 0f;
            _trackMaxVolumes[track.Name] = track.MaxVolume;
        }

        foreach (var source in _trackSources.Values)
        {
            source.Play();
        }
    }

    private void UpdateTrackVolumes()
    {
        foreach (KeyValuePair<EMusicName, AudioSource> track in _trackSources)
        {
            if (track.Value.volume < _trackTargetVolumes[track.Key])
            {
                // Unscaled time keeps fades running while Time.timeScale is 0; with _fadeSpeed 0.5
                // a fade from 0 to 0.3 takes 0.6 s, and Min and Max stop exactly at the target.
                track.Value.volume = Mathf.Min(track.Value.volume + _fadeSpeed * Time.unscaledDeltaTime, _trackTargetVolumes[track.Key]);
            }
            else if (track.Value.volume > _trackTargetVolumes[track.Key])
            {
                track.Value.volume = Mathf.Max(track.Value.volume - _fadeSpeed * Time.unscaledDeltaTime, _trackTargetVolumes[track.Key]);
            }
        }
    }

    #region Music Scenes Methods

    public static void SetCalmMusic()
    {
        ChangeTrackVolume(EMusicName.MusicBase, 1);
        ChangeTrackVolume(EMusicName.MusicMid, 0);
        ChangeTrackVolume(EMusicName.MusicExcited, 0);
        ChangeTrackVolume(EMusicName.AmbianceCrowd, 0);
    }

    public static void SetDaytimeMusic()
    {
        ChangeTrackVolume(EMusicName.MusicBase, 0);
        // Only one of mid and excited sounds, and reaching the threshold exactly already picks
        // excited; the crowd ambiance is left as it was.
        bool isHigherThanThreshold = StreetManager.TotalPeople >= GameParameters.MusicExcitedThreshold;
        ChangeTrackVolume(EMusicName.MusicMid, isHigherThanThreshold ? 0 : 1);
        ChangeTrackVolume(EMusicName.MusicExcited, isHigherThanThreshold ? 1 : 0);
    }

    public static void RefreshDaytimeAmbiance()
    {
        if (DaytimeManager.IsDayOngoing)
        {
            // Example: 10 villagers give 0.5 and ZoomedRatio 1 gives 0.5, so the crowd plays at
            // 0.25 of its maximum, set at once; at ZoomedRatio 0.5 or below it is silent.
            float sound = Mathf.Clamp01(VillagersManager.CurrentVillagersCount / 20f);
            ChangeTrackVolume(EMusicName.AmbianceCrowd, sound * Mathf.Max(0f, CameraMover.ZoomedRatio - 0.5f), false);
        }
    }
    
    #endregion
    
    #region Interface

    public static void ChangeTrackVolume(EMusicName trackName, float targetVolume, bool fade = true)
    {
        if (!fade)
        {
            foreach (KeyValuePair<EMusicName, AudioSource> track in _trackSources)
            {
                if (track.Key == trackName && track.Value != null)
                {
                    track.Value.volume = targetVolume * _trackMaxVolumes[trackName];
                }
            }
        }

        // The target is stored even without fading so Update does not pull the volume back;
        // MaxVolume 0.3 and targetVolume 1 give 0.3.
        _trackTargetVolumes[trackName] = targetVolume * _trackMaxVolumes[trackName];
    }

    #endregion
}
