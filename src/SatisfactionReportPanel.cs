/*
 * Fills the satisfaction report with the completed day's satisfaction, each figure shown beside
 * the previous day's. The overall total goes to an icon and a stat, and the beauty, street and cat
 * parts go to stats. Four breakdown values become percentages of their GameParameters maximums for
 * the SatisfactionBar widgets. A closing line reports how many cats were petted, or, in the first
 * two missions, says that cats unlock later.
 */
using TMPro;
using UnityEngine;

public class SatisfactionReportPanel : MonoBehaviour {
    [Header("Overall")]
    [SerializeField]
    private SatisfactionDisplay _overallIcon;
    [SerializeField]
    private StatDisplay _overralValue;

    [Header("Details")]
    [SerializeField]
    private StatDisplay _beautyValue;
    [SerializeField]
    private StatDisplay _streetValue;
    [SerializeField]
    private StatDisplay _catValue;
    [SerializeField]
    private SatisfactionBar _beautyBar;
    [SerializeField]
    private SatisfactionBar _shopRecipesBar;
    [SerializeField]
    private SatisfactionBar _shopPricesBar;
    [SerializeField]
    private SatisfactionBar _shopDiversityBar;
    [SerializeField]
    private TMP_Text _catText;

    public void Refresh() {
        SatisfactionStats stats = DailyStatsManager.CompletedStats.Satisfaction;
        SatisfactionStats previousStats = DailyStatsManager.PreviousDayStats.Satisfaction;

        _overallIcon.Refresh(stats.Total, true);
        _overralValue.Refresh(stats.Total, previousStats.Total, false, true);

        _beautyValue.Refresh(stats.Beauty, previousStats.Beauty, false, false);
        _streetValue.Refresh(stats.Street, previousStats.Street, false, false);
        _catValue.Refresh(stats.BonusCats, previousStats.BonusCats, false, false);

        // Beauty is measured against the sum of its two maximums and rounded to a whole percent.
        // For example, with a raw maximum of 40 and a per-client maximum of 20, a beauty of 30
        // gives 100 * 30 / 60 = 50.
        _beautyBar.Refresh(Mathf.RoundToInt(100f * stats.Beauty / (GameParameters.MaxSatisfactionBeautyRaw + GameParameters.MaxSatisfactionBeautyPerClient)), Mathf.RoundToInt(100f * previousStats.Beauty / (GameParameters.MaxSatisfactionBeautyRaw + GameParameters.MaxSatisfactionBeautyPerClient)));
        // Each shop bar divides by its own maximum in the same way, and yesterday's value is
        // converted alike, so the bar's change is in percentage points.
        _shopRecipesBar.Refresh(Mathf.RoundToInt(100f * stats.StreetShopGrades / GameParameters.MaxSatisfactionShopGrade), Mathf.RoundToInt(100f * previousStats.StreetShopGrades / GameParameters.MaxSatisfactionShopGrade));
        _shopPricesBar.Refresh(Mathf.RoundToInt(100f * stats.StreetShopPrices / GameParameters.MaxSatisfactionShopPrice), Mathf.RoundToInt(100f * previousStats.StreetShopPrices / GameParameters.MaxSatisfactionShopPrice));
        _shopDiversityBar.Refresh(Mathf.RoundToInt(100f * stats.StreetShopDiversity / GameParameters.MaxSatisfactionShopDiversity), Mathf.RoundToInt(100f * previousStats.StreetShopDiversity / GameParameters.MaxSatisfactionShopDiversity));

        _catText.text = MissionParameters.CurrentMissionName == EMissionName.Mission1 ||
            MissionParameters.CurrentMissionName == EMissionName.Mission2 ?
            "Unlock cats in a future mission" :
            $"You pet {DailyStatsManager.CompletedStats.Activities.Cats} cats!";
    }
}
