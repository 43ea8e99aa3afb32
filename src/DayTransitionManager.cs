/*
 * Shows the day-change screen. NewDay writes the day number and a hint into two text fields and
 * fires the animator's Start trigger. GameManager.NewDay starts it, and the rest of the new-day
 * setup in GameManager.PostTransitionNewDay only runs once AnimatorTriggerNewDay is called.
 */
using TMPro;
using UnityEngine;

public class DayTransitionManager : Singleton<DayTransitionManager>
{
    /// <summary>
    /// Must match the trigger name set up in the Animator controller.
    /// </summary>
    private const string ANIMATOR_TRIGGER_START = "Start";

    [SerializeField] private Animator _animator;

    [SerializeField] private TMP_Text _textDay;
    [SerializeField] private TMP_Text _textHint;

    public static void NewDay()
    {
        // GameManager has already incremented the day before calling this.
        Instance._textDay.text = $"{GameManager.Day}";

        // Hint priority: the fixed tutorial text on day 1 of Mission1, then the hint stored at the
        // end of the previous day, then a new random one when that stored hint is empty.
        if (MissionParameters.CurrentMissionName == EMissionName.Mission1 && GameManager.Day == 1)
        {
            Instance._textHint.text = "Click on people to learn what they like or dislike!";
        }
        else if (!string.IsNullOrEmpty(DailyStatsManager.CompletedStats.DailyHint))
        {
            Instance._textHint.text = DailyStatsManager.CompletedStats.DailyHint;
        }
        else
        {
            Instance._textHint.text = MissionParameters.DailyHints[UnityEngine.Random.Range(0, MissionParameters.DailyHints.Length)];
        }

        Instance._animator.SetTrigger(ANIMATOR_TRIGGER_START);
    }

    public void AnimatorTriggerNewDay()
    {
        // Completes the day setup that GameManager.NewDay deferred; the rooster sound plays after
        // it.
        GameManager.PostTransitionNewDay();
        SoundsManager.PlaySound(ESoundName.Rooster, 1, 1f);
    }
}
