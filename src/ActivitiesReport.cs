/*
 * Fills the end-of-day activities summary. It reads the completed day's activity counts and passes
 * each count with its total to one DaytimeActivityDisplay. It hides the bike and cat rows when the
 * mission has them turned off, then prints the day's "other" money.
 */
using TMPro;
using UnityEngine;

public class ActivitiesReport : MonoBehaviour {
    [SerializeField]
    private DaytimeActivityDisplay _catsDisplay;
    [SerializeField]
    private DaytimeActivityDisplay _bikesDisplay;
    [SerializeField]
    private DaytimeActivityDisplay _tanukiDisplay;
    [SerializeField]
    private DaytimeActivityDisplay _trashDisplay;
    [SerializeField]
    private TMP_Text _totalMoneyText;

    public void Refresh() {
        ActivitiesStats stats = DailyStatsManager.CompletedStats.Activities;
        _catsDisplay.Refresh(stats.Cats, stats.CatsTotal);
        _bikesDisplay.Refresh(stats.Bikes, stats.BikesTotal);
        // The tanuki row is given a fixed total of 1 rather than a total from the stats.
        _tanukiDisplay.Refresh(stats.Tanuki, 1);
        _trashDisplay.Refresh(stats.Trash, stats.TrashTotal);
        _bikesDisplay.gameObject.SetActive(MissionParameters.IsBikeActive);
        _catsDisplay.gameObject.SetActive(MissionParameters.IsCatActive);

        _totalMoneyText.text = $"${DailyStatsManager.CompletedStats.Money.Other}";
    }
}
