/*
 * Moves a bird in a straight line to a perch point, keeps it sitting there for a set time, then
 * flies it on to an end point and destroys it. Initialize supplies both points. Each Update either
 * counts down the pause or calls Move, which picks its target from _hasReachedPausePoint.
 */
using UnityEngine;

public class Bird : MonoBehaviour
{
    [SerializeField] private float _speed = 5f;
    [SerializeField] private float _pauseTime = 2f;
    [SerializeField] private float _minDistanceToTarget = 0.1f;
    [SerializeField] private Animator _animator;

    private const string ANIMATOR_BOOL_ISSITTING = "IsSitting";

    private Vector3 _pausePoint;
    private Vector3 _endPoint;
    private float _pauseTimer;
    private bool _hasReachedPausePoint;
   
    public void Initialize(Vector3 pausePoint, Vector3 endPoint)
    {
        _pausePoint = pausePoint;
        _endPoint = endPoint;
        _pauseTimer = 0;
    }

    private void Update()
    {
        // The sitting flag is true exactly while the pause countdown runs, so it turns on the
        // frame after arrival and off once the timer drops to zero or below.
        _animator.SetBool(ANIMATOR_BOOL_ISSITTING, _pauseTimer > 0f);
        
        // pausing
        if (_pauseTimer > 0)
        {
            _pauseTimer -= Time.deltaTime;
            return;
        }
        
        Move();
    }

    private void Move()
    {
        Vector3 targetPos = _hasReachedPausePoint ? _endPoint : _pausePoint;
        Vector3 direction = (targetPos - transform.position).normalized;
        // The step is capped at the remaining distance so the bird never overshoots. For example,
        // speed 5 over 0.016 s gives 0.08, but if only 0.05 remains it moves 0.05.
        Vector3 movement = Mathf.Min(Time.deltaTime * _speed, Vector2.Distance(targetPos, transform.position)) * direction;

        transform.position += movement;

        // reached target
        if (Vector2.Distance(targetPos, transform.position) <= _minDistanceToTarget)
        {
            if (!_hasReachedPausePoint)
            {
                _pauseTimer = _pauseTime;
                _hasReachedPausePoint = true;
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
