/*
 * Scrolls a UI element upward at _speed units per second using unscaled time, so it keeps moving
 * even when Time.timeScale is zero.
 */
using UnityEngine;

public class EndMenuLightbug : MonoBehaviour
{
    [SerializeField] private RectTransform _rectTransform;
    [SerializeField] private float _speed = 10f;

    private void Update()
    {
        Vector2 pos = _rectTransform.anchoredPosition;
        pos.y += Time.unscaledDeltaTime * _speed;
        _rectTransform.anchoredPosition = pos;
    }
}
