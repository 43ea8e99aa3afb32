/*
 * Fills the main end-of-day report with satisfaction, resident and money figures, each compared
 * with the previous day. Refresh runs the three sections in turn. Every section reads
 * DailyStatsManager.CompletedStats and PreviousDayStats and passes matching pairs to StatDisplay
 * widgets. The resident section also rebuilds one ClientTypeCountDisplay per existing client type.
 */
using UnityEngine;

public class MainInfoReport : MonoBehaviour {
    [Header("Satisfaction")]
    [SerializeField]
    private SatisfactionDisplay _satisfactionDisplay;
    [SerializeField]
    private StatDisplay _satisfactionStat;
    [SerializeField]
    private StatDisplay _satisfactionBeautyStat;
    [SerializeField]
    private StatDisplay _satisfactionStreetStat;
    [SerializeField]
    private StatDisplay _satisfactionBonusStat;

    [Header("Residents")]
    [SerializeField]
    private StatDisplay _residentsStat;
    [SerializeField]
    private Transform _clientTypesCountHolder;
    [SerializeField]
    private ClientTypeCountDisplay _clientTypesCountPrefab;

    [Header("Money")]
    [SerializeField]
    private StatDisplay _moneyStat;
    [SerializeField]
    private StatDisplay _moneyShopsStat;
    [SerializeField]
    private StatDisplay _moneyOtherStat;

    public void Refresh() {
        RefreshSatisfaction();
        RefreshResidents();
        RefreshMoney();
    }

    private void RefreshSatisfaction() {
        SatisfactionStats stats = DailyStatsManager.CompletedStats.Satisfaction;
        SatisfactionStats previousStats = DailyStatsManager.PreviousDayStats.Satisfaction;
        // The large satisfaction icon gets only today's total, while the stat widgets below get
        // both today's and yesterday's values.
        _satisfactionDisplay.Refresh(stats.Total, false);
        _satisfactionStat.Refresh(stats.Total, previousStats.Total, false, true);
        _satisfactionBeautyStat.Refresh(stats.Beauty, previousStats.Beauty, false, false);
        _satisfactionStreetStat.Refresh(stats.Street, previousStats.Street, false, false);
        _satisfactionBonusStat.Refresh(stats.BonusCats, previousStats.BonusCats, false, false);
    }
    private void RefreshResidents() {
        PeopleStats stats = DailyStatsManager.CompletedStats.People;
        PeopleStats previousStats = DailyStatsManager.PreviousDayStats.People;
        _residentsStat.Refresh(stats.TotalPeople, previousStats.TotalPeople, false, false);

        // Rows from the previous Refresh are destroyed before new ones are created, so only one
        // fresh row per existing client type remains. Destroy completes at the end of the frame.
        foreach (Transform child in _clientTypesCountHolder) {
            Destroy(child.gameObject);
        }
        foreach (EClientType clientType in GameData.ExistingClientTypes) {
            ClientTypeCountDisplay display = Instantiate(_clientTypesCountPrefab, _clientTypesCountHolder);
            // Each row gets today's and yesterday's count for its type, so it can show the signed
            // change.
            display.Refresh(stats.GetPeopleCount(clientType), previousStats.GetPeopleCount(clientType), GameData.GetClientTypeData(clientType));
        }
    }
    private void RefreshMoney() {
        MoneyStats stats = DailyStatsManager.CompletedStats.Money;
        MoneyStats previousStats = DailyStatsManager.PreviousDayStats.Money;
        // The money rows are the only ones in this report that pass true as the third StatDisplay
        // argument.
        _moneyStat.Refresh(stats.Total, previousStats.Total, true, false);
        _moneyShopsStat.Refresh(stats.Shops, previousStats.Shops, true, false);
        _moneyOtherStat.Refresh(stats.Other, previousStats.Other, true, false);
    }
}
