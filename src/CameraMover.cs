using System;

using UnityEngine;

/// <summary>
/// Moves the main camera along the street and zooms it as KeyboardInputsManager asks, in unscaled
/// time. Managing a building moves the camera there and locks it; trying to
/// move while locked raises TriedToMoveEvent instead.
/// </summary>
public class CameraMover : Singleton<CameraMover>
{
    public static event Action TriedToMoveEvent;

    [SerializeField] private float _moveSpeed = 6f;
    [SerializeField] private float _autoMoveSpeed = 12f;
    [Tooltip("Zoom ratio per second")]
    [SerializeField] private float _zoomSpeed = 3f;
    [SerializeField] private float _zoomedOutSize = 5f;
    [SerializeField] private float _zoomedInSize = 2.5f;

    [Header("Inner References")]
    [SerializeField] private Camera _camera;

    /// <summary>
    /// The street starts at the camera's scene position and runs down the buildings' diagonal for
    /// StreetManager.TotalBuildingWidth.
    /// </summary>
    private Vector3 _startPosition;
    private Vector2 _targetPosition;
    private bool _hasTarget;
    private Transform _followTarget;
    private bool _isFollowZoom;
    private bool _isLocked;
    private float _zoomedRatio;

    public static float ZoomedRatio => _instance._zoomedRatio;

    protected override void Awake()
    {
        base.Awake();
        _startPosition = transform.position;
        _camera.orthographicSize = _zoomedOutSize;
    }

    public static void MoveAndLock(Vector2 position, bool instant = false)
    {
        _instance._isLocked = true;
        _instance._followTarget = null;
        _instance._targetPosition = position;
        _instance._hasTarget = !instant;
        if (instant)
            _instance.SetPosition(position);
    }

    public static void Unlock()
    {
        _instance._isLocked = false;
    }

    /// <summary>
    /// Keeps the camera on the target until StopFollow or a player move; ignored while locked.
    /// </summary>
    public static void Follow(Transform target, bool zoom)
    {
        if (_instance._isLocked)
            return;
        _instance._followTarget = target;
        _instance._isFollowZoom = zoom;
    }

    public static void StopFollow()
    {
        _instance._followTarget = null;
        _instance._hasTarget = false;
    }

    /// <summary>
    /// The player's move along the street: 1 goes down the street, -1 back; while locked it only
    /// raises TriedToMoveEvent.
    /// </summary>
    public static void Move(float direction)
    {
        if (_instance._isLocked)
        {
            TriedToMoveEvent?.Invoke();
            return;
        }
        StopFollow();
        _instance.MoveAlongStreet(direction * _instance._moveSpeed * Time.unscaledDeltaTime);
    }

    /// <summary>
    /// The player's zoom: 1 zooms in, -1 out.
    /// </summary>
    public static void Zoom(float direction)
    {
        _instance._isFollowZoom = false;
        _instance.ChangeZoom(direction * _instance._zoomSpeed * Time.unscaledDeltaTime);
    }

    private void LateUpdate()
    {
        if (_followTarget != null)
        {
            _targetPosition = _followTarget.position;
            _hasTarget = true;
            if (_isFollowZoom)
                ChangeZoom(_zoomSpeed * Time.unscaledDeltaTime);
        }

        if (_hasTarget)
        {
            SetPosition(Vector2.MoveTowards(transform.position, _targetPosition, _autoMoveSpeed * Time.unscaledDeltaTime));
            if ((Vector2)transform.position == _targetPosition && _followTarget == null)
                _hasTarget = false;
        }

        // The crowd follows both the zoom and the villagers who come and go.
        if (MusicManager.Instance != null)
            MusicManager.RefreshDaytimeAmbiance();
    }

    /// <summary>
    /// Positive distance goes down the street; the camera is kept between the street's start and
    /// its end, sliding back along the street's diagonal.
    /// </summary>
    private void MoveAlongStreet(float distance)
    {
        Vector3 position = transform.position + (distance * new Vector3(-1, -0.57735026f, 0));
        float progress = _startPosition.x - position.x;
        float clampedProgress = Mathf.Clamp(progress, 0, StreetManager.TotalBuildingWidth);
        transform.position = position + ((progress - clampedProgress) * new Vector3(1, 0.57735026f, 0));
    }

    private void ChangeZoom(float delta)
    {
        float ratio = Mathf.Clamp01(_zoomedRatio + delta);
        if (ratio == _zoomedRatio)
            return;

        _zoomedRatio = ratio;
        _camera.orthographicSize = Mathf.Lerp(_zoomedOutSize, _zoomedInSize, ratio);
    }

    private void SetPosition(Vector2 position)
    {
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }
}
