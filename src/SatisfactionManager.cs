/*
 * Computes street satisfaction as the sum of a beauty part, a shop part and a cat part, and shows
 * it moving through the day from the previous value toward the present one. The beauty, grade,
 * price and diversity parts are recomputed on every read from StreetManager and ShopsManager,
 * while the cat part accumulates through AddCatSatisfaction and returns to zero in NewDay.
 * SaveStreetSatisfaction fixes the current total as the starting point of the next interpolation,
 * and that starting point is the only value saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class SatisfactionManager : Singleton<SatisfactionManager>
{
    private static float _previousSatisfaction;
    private static float _currentCatSatisfaction;


    public static float TrueSatisfaction => SatisfactionBeauty + SatisfactionStreet + SatisfactionCats;

    /// <summary>
    /// Linear blend by day progress: with a previous value of 40, a true value of 60 and
    /// DayProgress at 0.25, the result is 40 + 20 × 0.25 = 45.
    /// </summary>
    public static float CurrentSatisfaction =>
        _previousSatisfaction + (TrueSatisfaction - _previousSatisfaction) * DaytimeManager.DayProgress;
    public static int ClampedSatisfaction => Mathf.RoundToInt(Mathf.Clamp(CurrentSatisfaction, 0, 100));

    /// <summary>
    /// The second term is the same expression as SatisfactionBeautyPerClient. The added 0.1 keeps
    /// the division defined when there are no people; beauty 30 with 10 people gives 30 / 10.1 ≈
    /// 2.97, capped at 2, halved to 1, which earns the full per-client share.
    /// </summary>
    public static float SatisfactionBeauty =>
        Mathf.Min(1, StreetManager.Beauty / GameParameters.MaxBeautyRaw) * GameParameters.MaxSatisfactionBeautyRaw +
        Mathf.Min(2, StreetManager.Beauty / (StreetManager.TotalPeople + 0.1f)) / 2 *
        GameParameters.MaxSatisfactionBeautyPerClient;

    public static float SatisfactionBeautyPerClient =>
        Mathf.Min(2, StreetManager.Beauty / (StreetManager.TotalPeople + 0.1f)) / 2 *
        GameParameters.MaxSatisfactionBeautyPerClient;

    public static float SatisfactionStreet =>
        SatisfactionShopsGrade + SatisfactionShopsPrice + SatisfactionShopDiversity;

    public static float SatisfactionShopsGrade => ComputeShopsGradeSatisfaction();
    public static float SatisfactionShopsPrice => ComputeShopsPriceSatisfaction();

    public static float SatisfactionShopDiversity => ComputeShopsDiversitySatisfaction();

    public static float SatisfactionCats => _currentCatSatisfaction;

    public static void LoadSave()
    {
        _previousSatisfaction = SaveManager.MissionSaveData.SatisfactionManagerSaveData.PreviousSatisfaction;
    }

    public static SatisfactionManagerSaveData PrepareSaveData()
    {
        return new SatisfactionManagerSaveData
        {
            PreviousSatisfaction = _previousSatisfaction
        };
    }

    public static void NewDay()
    {
        _currentCatSatisfaction = 0;
    }

    public static void AddCatSatisfaction()
    {
        _currentCatSatisfaction += GameParameters.SatisfactionPerCat;
    }

    private static float ComputeShopsDiversitySatisfaction()
    {
        HashSet<EBuildingType> uniqueShops = new HashSet<EBuildingType>();
        foreach (Shop shop in ShopsManager.Shops) uniqueShops.Add(shop.Data.BuildingType);
        // Counts distinct building types, not shops: three types, a maximum of 10 and full
        // diversity at 5 types give 3 × 10 / 5 = 6, and any count beyond 5 stays capped at 10.
        return Mathf.Min(GameParameters.MaxSatisfactionShopDiversity,
            uniqueShops.Count * GameParameters.MaxSatisfactionShopDiversity /
            MissionParameters.MaxShopsForFullDiversitySatisfaction);
    }

    private static float ComputeShopsGradeSatisfaction()
    {
        float gradeSatisfaction = 0;
        int shopsCounted = 0;

        // Averages over every counted pair of client type and shop, so a shop counted for two
        // client types weighs twice as much; with nothing counted the result is 0 instead of a
        // division by zero.
        foreach (EClientType clientType in GameData.ExistingClientTypes)
        foreach (Shop shop in ShopsManager.Shops)
            if (shop.IsCountedInSatisfaction(clientType))
            {
                gradeSatisfaction += shop.GetGradeSatisfaction(clientType);
                shopsCounted++;
            }

        if (shopsCounted == 0) return 0;

        return gradeSatisfaction / shopsCounted;
    }

    private static float ComputeShopsPriceSatisfaction()
    {
        float priceSatisfaction = 0;
        int shopsCounted = 0;

        foreach (EClientType clientType in GameData.ExistingClientTypes)
        foreach (Shop shop in ShopsManager.Shops)
            if (shop.IsCountedInSatisfaction(clientType))
            {
                priceSatisfaction += shop.GetPriceSatisfaction(clientType);
                shopsCounted++;
            }

        if (shopsCounted == 0) return 0;

        return priceSatisfaction / shopsCounted;
    }

    public static void SaveStreetSatisfaction()
    {
        _previousSatisfaction = TrueSatisfaction;
    }

    public static SatisfactionLevel GetCurrentSatisfactionLevel()
    {
        return GetSatisfactionLevel(ClampedSatisfaction);
    }

    public static SatisfactionLevel GetSatisfactionLevel(float satisfaction)
    {
        // Expects thresholds in ascending order and returns the last level whose threshold is at
        // or below the value: thresholds 0, 30 and 70 with a value of 50 select the level at 30. A
        // value below the first threshold falls through to default.
        for (int i = 0; i < GameParameters.SatisfactionLevels.Length; i++)
            if (GameParameters.SatisfactionLevels[i].Threshold <= satisfaction)
                if (i + 1 == GameParameters.SatisfactionLevels.Length ||
                    GameParameters.SatisfactionLevels[i + 1].Threshold > satisfaction)
                    return GameParameters.SatisfactionLevels[i];

        return default;
    }
}
