using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Walks the sidewalks from its entry through its interaction points to its exit, which stays its
/// last visit. Clicking it opens its thought and stops it until it is clicked again.
/// </summary>
public class Villager : MonoBehaviour, IPointerDownHandler
{
    private const string ANIMATOR_BOOL_ISMOVING = "IsMoving";

    /// <summary>
    /// At most one thought bubble is open at a time.
    /// </summary>
    private static Villager _discussingVillager;

    [SerializeField] private EClientType _clientType;
    [SerializeField] private float _minSpeed = 0.8f;
    [SerializeField] private float _maxSpeed = 1.2f;

    [Header("Inner References")]
    [SerializeField] private GameObject _visual;
    [SerializeField] private Transform _directionHolder;
    [SerializeField] private Animator _animator;
    [SerializeField] private VillagerSkinner _skinner;
    [SerializeField] private VillagerThinker _thinker;
    [SerializeField] private VillagerSpritesOrderer _spritesOrderer;

    private readonly List<InteractionPoint> _interactions = new List<InteractionPoint>();
    private readonly List<List<Vector3>> _paths = new List<List<Vector3>>();
    private int _interactionIndex;
    private int _pathPointIndex;
    private float _speed;
    private float _appearanceTimer;
    private float _trashTimer;
    private bool _hasAppeared;
    private EVillagerState _state;
    private EVillagerState _stateBeforeDiscussion;

    public EClientType ClientType => _clientType;
    public ClientTypeData ClientTypeData => GameData.GetClientTypeData(_clientType);
    public bool HasAppeared => _hasAppeared;
    public EVillagerState State => _state;
    public InteractionPoint PreviousInteractionPoint => _interactionIndex > 0 ? _interactions[_interactionIndex - 1] : null;
    public InteractionPoint NextInteractionPoint => _interactionIndex < _interactions.Count ? _interactions[_interactionIndex] : null;

    #region INITIALIZATIONS
    public void FirstTimeInitialize()
    {
        _skinner.RandomizeSkin();
        _thinker.FirstTimeInitialize();
    }

    /// <summary>
    /// Clears the previous day; the villager stays hidden until its appearance time.
    /// </summary>
    public void DailyInitialize()
    {
        _interactions.Clear();
        _paths.Clear();
        _interactionIndex = 0;
        _hasAppeared = false;
        _state = EVillagerState.Invisible;
        _visual.SetActive(false);
        _thinker.DailyInitialize();
    }

    /// <summary>
    /// The first point added, at spawn, is the exit: every later point is inserted before it.
    /// </summary>
    public void AddInteraction(InteractionPoint interactionPoint)
    {
        _interactions.Insert(Mathf.Max(0, _interactions.Count - 1), interactionPoint);
    }

    /// <summary>
    /// Plans every leg now, then picks a speed and an appearance time so the whole walk, stops
    /// included, ends before the end of the day. The first villager of a type appears at once.
    /// </summary>
    public void SetSpeedAndTimes(bool isFirst)
    {
        float walkLength = 0;
        float interactionsTime = 0;
        Vector3 start = transform.position;
        _paths.Clear();
        for (int i = 0; i < _interactions.Count; i++)
        {
            List<Vector3> path = PathHelper.GetSidewalkPath(start, _interactions[i].transform.position);
            foreach (Vector3 point in path)
            {
                walkLength += Vector2.Distance(start, point);
                start = point;
            }
            _paths.Add(path);

            // The exit takes the villager out at once, so its duration does not count.
            if (i < _interactions.Count - 1)
            {
                interactionsTime += _interactions[i].Duration;
            }
        }

        float walkTime = GameParameters.DayDuration - interactionsTime;
        _speed = Mathf.Max(Random.Range(_minSpeed, _maxSpeed), walkLength / Mathf.Max(1f, walkTime));
        _appearanceTimer = isFirst ? 0 : Random.Range(0, Mathf.Max(0, walkTime - walkLength / _speed));

        // The trash is dropped at a random moment of the walk.
        _trashTimer = Random.value < MissionParameters.TrashPerVillager * DailyEventsManager.GetTrashMultiplier() ? Random.Range(0, walkLength / _speed) : -1;
    }
    #endregion

    private void Update()
    {
        if (_state == EVillagerState.Invisible)
        {
            _appearanceTimer -= Time.deltaTime;
            if (_appearanceTimer <= 0)
            {
                Appear();
            }
        }
        else if (_state == EVillagerState.Moving)
        {
            Move();
        }

        _animator.SetBool(ANIMATOR_BOOL_ISMOVING, _state == EVillagerState.Moving);
    }

    private void Appear()
    {
        _hasAppeared = true;
        _visual.SetActive(true);
        _thinker.RefreshThought();
        StartLeg();
    }

    private void StartLeg()
    {
        _pathPointIndex = 0;
        _state = EVillagerState.Moving;
    }

    private void Move()
    {
        List<Vector3> path = _paths[_interactionIndex];
        Vector3 target = path[_pathPointIndex];

        if (Mathf.Abs(target.x - transform.position.x) > 0.001f)
        {
            ChangeDirection(target.x < transform.position.x);
        }
        transform.position = Vector3.MoveTowards(transform.position, target, _speed * Time.deltaTime);
        _spritesOrderer.RefreshOrder();

        if (_trashTimer > 0)
        {
            _trashTimer -= Time.deltaTime;
            if (_trashTimer <= 0)
            {
                DaytimeManager.SpawnTrash(transform.position);
            }
        }

        if (Vector2.Distance(transform.position, target) < 0.001f)
        {
            _pathPointIndex++;
            if (_pathPointIndex >= path.Count)
            {
                // The state is set first: the point may end the interaction while starting it.
                _state = EVillagerState.Interacting;
                _interactions[_interactionIndex].StartInteraction(this);
            }
        }
    }

    #region INTERACTIONS
    public void StartInteraction(EVillagerInteractionAnimTrigger trigger)
    {
        _animator.SetTrigger(trigger.ToString());
    }

    /// <summary>
    /// Called by the point when it releases the villager: the thought is refreshed and the next leg
    /// starts, or waits for the open thought to close.
    /// </summary>
    public void EndInteraction()
    {
        _interactionIndex++;
        _thinker.RefreshThought();

        if (_state == EVillagerState.Discussing)
        {
            _pathPointIndex = 0;
            _stateBeforeDiscussion = EVillagerState.Moving;
        }
        else
        {
            StartLeg();
        }
    }

    public void ChangeDirection(bool isLeft)
    {
        _directionHolder.localScale = new Vector3(isLeft ? 1 : -1, 1, 1);
    }
    #endregion

    #region THOUGHT
    public void OnPointerDown(PointerEventData eventData)
    {
        if (_state == EVillagerState.Invisible)
        {
            return;
        }

        if (_state == EVillagerState.Discussing)
        {
            StopThought();
        }
        else
        {
            StartThought();
        }
    }

    private void StartThought()
    {
        if (_discussingVillager != null)
        {
            _discussingVillager.StopThought();
        }
        _discussingVillager = this;

        _stateBeforeDiscussion = _state;
        _state = EVillagerState.Discussing;

        SoundsManager.PlaySound(_clientType == EClientType.Old ? ESoundName.VillagerHelloOld : _clientType == EClientType.Yokai ? ESoundName.VillagerHelloYokai : ESoundName.VillagerHello);
        _thinker.StartThought();

        if (SettingsManager.IsVillagerClickFollow || SettingsManager.IsVillagerClickZoom)
        {
            CameraMover.Follow(transform, SettingsManager.IsVillagerClickZoom);
        }
        if (SettingsManager.IsVillagerClickPause)
        {
            TimeManager.StopTime();
        }
    }

    public void StopThought()
    {
        if (_discussingVillager == this)
        {
            _discussingVillager = null;
        }

        _state = _stateBeforeDiscussion;
        _thinker.StopThought();

        CameraMover.StopFollow();
        if (SettingsManager.IsVillagerClickPause)
        {
            TimeManager.ResetTime();
        }
    }
    #endregion
}
