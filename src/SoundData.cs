/*
 * ScriptableObject asset pairing a sound name with its clip, a volume defaulting to 0.5, and a
 * random-pitch flag.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Audio Data/Sound Data")]
public class SoundData : ScriptableObject
{
    [SerializeField] private ESoundName _name;
    [SerializeField] private AudioClip _clip;
    [SerializeField] private float _volume = 0.5f;
    [SerializeField] private bool _shouldRandomPitch;

    public ESoundName Name => _name;
    public AudioClip Clip => _clip;
    public float Volume => _volume;
    public bool ShouldRandomPitch => _shouldRandomPitch;
}
