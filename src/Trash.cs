/*
 * Trash that appears on the street and pays out money once when it is cleaned. Initialize moves it
 * off any overlapping TrashPusher, picks a random sprite and registers it with the daily stats. If
 * the Waste service is active, it also starts two countdowns: one spawns a tanuki worker sprite
 * and the other cleans the trash automatically. Clean is the single payout path for both clicks
 * and auto-cleaning, and it runs at most once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Trash : MonoBehaviour, IPointerDownHandler
{
    private const string ANIMATOR_TRIGGER_CLICKED = "Clean";

    [SerializeField] private Sprite[] _objectSprites;
    [SerializeField] private float _pusherDistanceCheck = 0.4f;

    [Header("Inner References")]
    [SerializeField] private SpriteRenderer _objectSpriteRenderer;
    [SerializeField] private Animator _animator;
    [SerializeField] private StreetStuffSpriteOrderer _spriteOrderer;

    [Header("Tanuki Worker")]
    [SerializeField] private float _autoCleanTime = 3.2f;
    [SerializeField] private float _workerTime = 3f;
    [SerializeField] private StreetStuffSpriteOrderer _tanukiWorkerPrefab;

    private float _workerTimer;
    private float _autoCleanTimer;
    private bool _isCleaned;

    public void Initialize()
    {
        // Pushers are found on the "Ignore Raycast" layer within the check radius, and each one
        // found moves the trash in turn, so the last one in the array decides where it ends up.
        Collider2D[] checkColliders = Physics2D.OverlapCircleAll(transform.position, _pusherDistanceCheck, LayerMask.GetMask("Ignore Raycast"));
        foreach (var item in checkColliders)
        {
            var pusher = item.GetComponent<TrashPusher>();
            if (pusher != null)
            {
                transform.position = pusher.GetNewPosition();
            }
        }

        _objectSpriteRenderer.sprite = _objectSprites[Random.Range(0, _objectSprites.Length)];
        _spriteOrderer.RefreshOrder();
        
        DailyStatsManager.RegisterNewTrash();

        // Without the service both timers stay at zero, and Update then does nothing.
        if (ServicesManager.IsServiceActive(EServiceName.Waste))
        {
            // With the defaults the worker appears at 3 s and the trash is cleaned at 3.2 s, just
            // after the worker arrives.
            _workerTimer = _workerTime;
            _autoCleanTimer = _autoCleanTime;
        }
    }

    private void Update()
    {
        if (_workerTimer > 0)
        {
            _workerTimer -= Time.deltaTime;

            if (_workerTimer <= 0)
            {
                StreetStuffSpriteOrderer newWorker = Instantiate(_tanukiWorkerPrefab, transform.position, Quaternion.identity);
                newWorker.RefreshOrder();
            }
        }

        if (_autoCleanTimer > 0)
        {
            _autoCleanTimer -= Time.deltaTime;

            if (_autoCleanTimer <= 0)
            {
                Clean(true);
            }
        }
    }

    private void Clean(bool isAutoClean = false)
    {
        // The flag keeps a click and the auto-clean from both paying out for the same trash.
        if (!_isCleaned)
        {
            _isCleaned = true;
            
            MoneyManager.ChangeMoney(GameParameters.MoneyPerTrash, false, true);
            FXManager.SpawnMoneyFX((Vector2)transform.position + Vector2.up * 0.3f);

            SoundsManager.PlaySound(ESoundName.Trash, 1f, 1f);
            SoundsManager.PlaySound(ESoundName.Money, 1f, 1f);
            _animator.SetTrigger(ANIMATOR_TRIGGER_CLICKED);
            
            DailyStatsManager.RegisterTrashCleaned();

            // Only cleaning by hand counts toward the trash achievement and the click stats.
            if (!isAutoClean)
            {
                AchievementsManager.AddStatTrash();
                GameStatsManager.RegisterTrashClicked();
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Clean();
    }
}
