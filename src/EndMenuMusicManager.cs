/*
 * Fades one AudioSource linearly between 0 and _defaultVolume over _fadeTime seconds: FadeIn or
 * FadeOut resets the timer and endpoints, and Update writes the interpolated volume each frame
 * until the timer passes _fadeTime.
 */
using UnityEngine;

public class EndMenuMusicManager : MonoBehaviour
{
    [SerializeField] private float _defaultVolume = 0.13f;
    [SerializeField] private float _fadeTime = 1f;
    
    [SerializeField] private AudioSource _audioSource;

    private float _startVolume;
    private float _targetVolume;
    private float _timer;

    private void Update()
    {
        if (_timer <= _fadeTime)
        {
            _audioSource.volume = Mathf.Lerp(_startVolume, _targetVolume, Mathf.Clamp01(_timer / _fadeTime));
            _timer += Time.deltaTime;
        }
    }

    public void FadeIn()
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
