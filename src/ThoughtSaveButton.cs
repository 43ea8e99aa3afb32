using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets the player keep a shop thought for the day, where the mission allows it; a kept thought
/// shows as saved and cannot be saved again.
/// </summary>
public class ThoughtSaveButton : MonoBehaviour
{
    [SerializeField] private Button _button;
    [SerializeField] private GameObject _savedIcon;

    private Thought _thought;

    /// <summary>
    /// Thoughts without a shop are never shown in a shop window, so they get no button.
    /// </summary>
    public void Refresh(Thought thought)
    {
        _thought = thought;
        gameObject.SetActive(MissionParameters.IsThoughtSaveActive && !string.IsNullOrEmpty(thought.ShopId));

        bool isSaved = DailyStatsManager.IsThoughtSaved(thought);
        _button.interactable = !isSaved;
        _savedIcon.SetActive(isSaved);
    }

    public void OnSaveButtonClicked()
    {
        if (!DailyStatsManager.IsThoughtSaved(_thought))
        {
            DailyStatsManager.SaveThought(_thought);
        }

        Refresh(_thought);
    }
}
