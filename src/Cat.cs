/*
 * Moves the cat along the route planned in Initialize, one point at a time, and removes it once
 * the last point is reached. A single pointer press pets it, which pays money, plays sounds and
 * updates stats. Initialize must run before the first Update, because Update reads the path and
 * its index. The sprite order is refreshed after every step so the cat sorts by height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Walks the cat path from its door to its goal, then leaves; it can be petted once on its way.
/// </summary>
public class Cat : MonoBehaviour, IPointerDownHandler
{
    private const string ANIMATOR_TRIGGER_PET = "Pet";

    [SerializeField] private float _speed = 0.6f;

    [Header("Inner References")]
    [SerializeField] private Transform _directionHolder;
    [SerializeField] private Animator _animator;
    [SerializeField] private StreetStuffSpriteOrderer _spriteOrderer;

    private List<Vector3> _path;
    private int _pathPointIndex;
    private bool _isPetted;

    public void Initialize(Vector3 goal)
    {
        DailyStatsManager.RegisterNewCat();
        _path = PathHelper.GetCatPath(transform.position, goal);
        _pathPointIndex = 0;
        _spriteOrderer.RefreshOrder();
    }

    private void Update()
    {
        Vector3 target = _path[_pathPointIndex];
        if (Mathf.Abs(target.x - transform.position.x) > 0.001f)
        {
            // A scale of 1 faces left and -1 faces right. When the target is almost straight above
            // or below, the facing is kept.
            _directionHolder.localScale = new Vector3(target.x < transform.position.x ? 1 : -1, 1, 1);
        }

        transform.position = Vector3.MoveTowards(transform.position, target, _speed * Time.deltaTime);
        _spriteOrderer.RefreshOrder();

        // The check uses 2D distance, so z is ignored. Within 0.001 the cat counts as arrived and
        // moves on to the next point.
        if (Vector2.Distance(transform.position, target) < 0.001f)
        {
            _pathPointIndex++;
            if (_pathPointIndex >= _path.Count)
            {
                Destroy(gameObject);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // This flag keeps a cat from being paid and counted more than once.
        if (_isPetted)
        {
            return;
        }
        _isPetted = true;

        CursorManager.PetCat();
        _animator.SetTrigger(ANIMATOR_TRIGGER_PET);
        SoundsManager.PlaySound(ESoundName.CatPurr);

        // Paid like cleaned trash, as a daily activity.
        MoneyManager.ChangeMoney(GameParameters.MoneyPerCat, false, true);
        FXManager.SpawnMoneyFX((Vector2)transform.position + Vector2.up * 0.3f);
        SoundsManager.PlaySound(ESoundName.Money);

        SatisfactionManager.AddCatSatisfaction();
        DailyStatsManager.RegisterCatClicked();
        GameStatsManager.RegisterCatClicked();
        AchievementsManager.AddStatCat();
    }
}
