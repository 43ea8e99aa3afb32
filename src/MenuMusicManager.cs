/*
 * Singleton with the same linear fade, which starts a fade-in on Start, so only fading out is left
 * to callers.
 */
using UnityEngine;

public class MenuMusicManager : Singleton<MenuMusicManager>
{
    [SerializeField] private float _defaultVolume = 0.13f;
    [SerializeField] private float _fadeTime = 1f;
    
    [SerializeField] private AudioSource _audioSource;

    private float _startVolume;
    private float _targetVolume;
    private float _timer;

    private void Start()
    {
        FadeIn();
    }

    private void Update()
    {
        if (_timer <= _fadeTime)
        {
            // Example: with the default 0.13 volume and a 1 s fade, 0.5 s into a fade-in the
            // volume is 0.065.
            _audioSource.volume = Mathf.Lerp(_startVolume, _targetVolume, Mathf.Clamp01(_timer / _fadeTime));
            _timer += Time.deltaTime;
        }
    }
    
    private void FadeIn()
    {
        _startVolume = 0;
        _targetVolume = _defaultVolume;
        _timer = 0;
    }
    
    public void FadeOut()
    {
        _startVolume = _defaultVolume;
        _targetVolume = 0;
        _timer = 0;
    }
}
