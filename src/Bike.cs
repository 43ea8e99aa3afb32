/*
 * A clickable bike moves toward its target at _speed and destroys itself on arrival; the first
 * press pays money, plays effects and counts the click, and arriving unclicked counts a miss.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Rides straight to its target, then leaves; ringing it once pays, and one that leaves unrung
/// counts as missed.
/// </summary>
public class Bike : MonoBehaviour, IPointerDownHandler
{
    private const string ANIMATOR_TRIGGER_DRING = "Dring";

    [SerializeField] private float _speed = 2f;

    [Header("Inner References")]
    [SerializeField] private Transform _directionHolder;
    [SerializeField] private Animator _animator;
    [SerializeField] private StreetStuffSpriteOrderer _spriteOrderer;

    private Transform _target;
    private bool _isClicked;

    public void Initialize(Transform target)
    {
        DailyStatsManager.RegisterNewBike();
        _target = target;
        // Faces the sprite: scale x is 1 when the target lies to the left, -1 when it lies to the
        // right.
        _directionHolder.localScale = new Vector3(target.position.x < transform.position.x ? 1 : -1, 1, 1);
        _spriteOrderer.RefreshOrder();
    }

    private void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, _target.position, _speed * Time.deltaTime);
        _spriteOrderer.RefreshOrder();

        // Arrival allows 0.001 units of slack on the 2D distance.
        if (Vector2.Distance(transform.position, _target.position) < 0.001f)
        {
            if (!_isClicked)
            {
                GameStatsManager.MissBike();
            }
            Destroy(gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Only the first press counts; later presses do nothing.
        if (_isClicked)
        {
            return;
        }
        _isClicked = true;

        _animator.SetTrigger(ANIMATOR_TRIGGER_DRING);
        SoundsManager.PlaySound(ESoundName.BikeDring);

        // Paid like cleaned trash, as a daily activity.
        MoneyManager.ChangeMoney(GameParameters.MoneyPerBike, false, true);
        // The money effect appears 0.3 units above the bike.
        FXManager.SpawnMoneyFX((Vector2)transform.position + Vector2.up * 0.3f);
        SoundsManager.PlaySound(ESoundName.Money);

        DailyStatsManager.RegisterBikeClicked();
        GameStatsManager.RegisterBikeClicked();
        AchievementsManager.AddStatBike();
    }
}
