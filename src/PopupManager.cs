/*
 * Shows queued popups one at a time in a single panel. Callers enqueue shop hint, daily news or
 * unlock payloads, which stay hidden until ShowNextPopup runs. The confirm button calls it again,
 * so the queue drains in first-in, first-out order and the panel hides once it is empty. The queue
 * is static, so Initialize clears whatever an earlier session left in it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopupManager : Singleton<PopupManager>
{
    private const string ANIMATOR_TRIGGER_NEXT = "Next";

    /// <summary>
    /// Static, so entries outlive any one manager instance; only Initialize and ShowNextPopup
    /// remove them.
    /// </summary>
    private static readonly Queue<PopupData> _popupQueue = new();

    [SerializeField]
    private GameObject _popup;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private GameObject _background;

    [Header("Shop Hint")]
    [SerializeField]
    private GameObject _shopHintContent;
    [SerializeField]
    private ShopHintDisplay _shopHintDisplay;

    [Header("Daily News")]
    [SerializeField]
    private GameObject _dailyNewsContent;
    [SerializeField]
    private TMP_Text _dailyNewsDayText;
    [SerializeField]
    private TMP_Text _dailyNewsTitleText;
    [SerializeField]
    private TMP_Text _dailyNewsDescriptionText;
    [SerializeField]
    private TMP_Text _dailyNewsbuttonText;

    [Header("Unlock")]
    [SerializeField]
    private GameObject _unlockContent;
    [SerializeField]
    private Image _unlockImage;
    [SerializeField]
    private TMP_Text _unlockTitleText;
    [SerializeField]
    private TMP_Text _unlockDescriptionText;

    public static void Initialize()
    {
        _instance._popup.SetActive(false);
        _popupQueue.Clear();
    }

    public static void QueueShopHintPopup(ShopHintData shopHintData)
    {
        QueuePopup(new PopupShopHintData()
        {
            ShopHintData = shopHintData,
        });
    }

    public static void QueueDailyEventPopup(DailyEventData dailyEventData)
    {
        QueuePopup(new PopupDailyNewsData()
        {
            DailyEventData = dailyEventData,
        });
    }

    public static void QueuePopup(PopupData data)
    {
        _popupQueue.Enqueue(data);
    }

    public static void ShowNextPopup()
    {
        if (_popupQueue.Count == 0)
        {
            _instance._popup.SetActive(false);
            return;
        }

        _instance._popup.SetActive(true);
        // The Next trigger fires for every popup shown, including the first, so the animator plays
        // its transition each time.
        _instance._animator.SetTrigger(ANIMATOR_TRIGGER_NEXT);
        var popupData = _popupQueue.Dequeue();

        // Only daily news shows without the background.
        _instance._background.SetActive(popupData is not PopupDailyNewsData);

        // All three contents are switched off first so that only the one matching this payload
        // stays visible; a payload of any other subclass leaves the panel empty.
        _instance._shopHintContent.SetActive(false);
        _instance._dailyNewsContent.SetActive(false);
        _instance._unlockContent.SetActive(false);

        if (popupData is PopupShopHintData shopHintPopup)
        {
            _instance._shopHintContent.SetActive(true);
            _instance._shopHintDisplay.Refresh(shopHintPopup.ShopHintData);
        }
        else if (popupData is PopupDailyNewsData dailyNewsPopup)
        {
            _instance._dailyNewsContent.SetActive(true);
            _instance.RefreshDailyNewsPopup(dailyNewsPopup.DailyEventData);
        }
        else if (popupData is PopupUnlockData unlockPopup)
        {
            _instance._unlockContent.SetActive(true);
            _instance.RefreshUnlockPopup(unlockPopup);

            SoundsManager.PlaySound(ESoundName.Unlock);
        }
    }

    private void RefreshDailyNewsPopup(DailyEventData data)
    {
        // The day shown is the current day when the popup appears, not the day it was queued.
        _dailyNewsDayText.text = $"{GameManager.Day}";
        _dailyNewsTitleText.text = data.Title;
        _dailyNewsDescriptionText.text = data.Description;
        _dailyNewsbuttonText.text = data.ButtonText;
    }

    private void RefreshUnlockPopup(PopupUnlockData data)
    {
        _unlockImage.sprite = data.Sprite;
        _unlockTitleText.text = data.Title;
        _unlockDescriptionText.text = data.Description;
    }

    public void OnConfirmButtonClicked()
    {
        // Each confirm advances the queue; on the last popup this hides the panel.
        ShowNextPopup();
    }
}
