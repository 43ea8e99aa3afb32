/*
 * Keeps three daily statistics records in static fields: an open record that gameplay events write
 * into during the day, the record of the last finished day, and the one before it. Initialize
 * creates three fresh records, and GameManager later lets LoadSave replace them with the saved
 * ones. When daytime ends, EndDaytime copies satisfaction, people counts, a random hint and
 * per-shop sales into the open record. It then rotates the records: open becomes completed,
 * completed becomes previous, and a new open record starts. PrepareSaveData hands all three back
 * for the mission save.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyStatsManager : Singleton<DailyStatsManager>
{
    /// <summary>
    /// Target of every Register call during the day; only rotated into CompletedStats by
    /// EndDaytime.
    /// </summary>
    private static DailyStats _openStats;
    private static DailyStats _completedStats;
    private static DailyStats _previousStats;

    /// <summary>
    /// The day that just ended; the report and DayTransitionManager read it, the latter for its
    /// DailyHint.
    /// </summary>
    public static DailyStats CompletedStats
    {
        get
        {
            return _completedStats;
        }
    }
    public static DailyStats PreviousDayStats
    {
        get
        {
            return _previousStats;
        }
    }

    public static DailyStats OpenStats
    {
        get
        {
            return _openStats;
        }
    }

    public static void Initialize()
    {
        _openStats = new DailyStats();
        _completedStats = new DailyStats();
        _previousStats = new DailyStats();
    }

    public static void EndDaytime()
    {
        // All four snapshots write into the open record, so they must run before the rotation
        // below moves it.
        RegisterDailySatisfaction();
        RegisterDailyPeople();
        RegisterDailyHint();
        RegisterShopsStats();

        // The old previous record is dropped here; only two finished days are kept.
        _previousStats = _completedStats;
        _completedStats = _openStats;

        // A new open record, so the next day's activity and money counters do not add onto the
        // finished day's.
        _openStats = new DailyStats();
    }

    private static void RegisterDailySatisfaction()
    {
        // Total is stored as given, while each component is rounded with Mathf.RoundToInt, which
        // sends halves to the even integer (2.5 becomes 2, 3.5 becomes 4).
        _openStats.Satisfaction.Total = SatisfactionManager.ClampedSatisfaction;
        _openStats.Satisfaction.Beauty = Mathf.RoundToInt(SatisfactionManager.SatisfactionBeauty);
        _openStats.Satisfaction.StreetShopGrades = Mathf.RoundToInt(SatisfactionManager.SatisfactionShopsGrade);
        _openStats.Satisfaction.StreetShopPrices = Mathf.RoundToInt(SatisfactionManager.SatisfactionShopsPrice);
        _openStats.Satisfaction.StreetShopDiversity = Mathf.RoundToInt(SatisfactionManager.SatisfactionShopDiversity);
        _openStats.Satisfaction.BonusCats = Mathf.RoundToInt(SatisfactionManager.SatisfactionCats);
    }

    private static void RegisterDailyPeople()
    {
        _openStats.People.TotalPeople = StreetManager.TotalPeople;
        // Rebuilt on each call, with one entry per key of StreetManager.People in the dictionary's
        // enumeration order.
        _openStats.People.ClientTypes = new List<ClientTypeStats>();

        foreach(KeyValuePair<EClientType, int> clientTypeKvp in StreetManager.People)
        {
            ClientTypeStats clientTypeStats = new ClientTypeStats();
            clientTypeStats.ClientType = clientTypeKvp.Key;
            clientTypeStats.Value = clientTypeKvp.Value;

            _openStats.People.ClientTypes.Add(clientTypeStats);
        }
    }

    private static void RegisterDailyHint()
    {
        // Random.Range with ints excludes the upper bound, so the index stays within the array.
        // The chosen hint is what the next day's transition screen shows.
        _openStats.DailyHint = MissionParameters.DailyHints[UnityEngine.Random.Range(0, MissionParameters.DailyHints.Length)];
    }

    private static void RegisterShopsStats()
    {
        // Only the list is replaced; TotalShopSales is accumulated below with += onto whatever
        // value the open record started the day with.
        _openStats.Shops.ShopStats = new List<ShopStats>();

        foreach (Shop shop in ShopsManager.Shops)
        {
            ShopStats shopStats = new ShopStats();
            shopStats.ShopId = shop.UniqueId;
            shopStats.TotalSales = 0;
            shopStats.ClientTypeStats = new List<ClientTypeShopStats>();

            // One entry per existing client type for every shop, even for types with no clients
            // that day.
            foreach (EClientType clientType in GameData.ExistingClientTypes)
            {
                ClientTypeShopStats clientTypeStats = new ClientTypeShopStats();
                clientTypeStats.ClientType = clientType;
                clientTypeStats.RecipeGrade = shop.GetGrade(clientType);
                // Price satisfaction as a share of GameParameters.MaxSatisfactionShopPrice, scaled
                // to a 0 to 10 grade: satisfaction equal to the maximum gives 10, and zero gives
                // 0.
                clientTypeStats.PriceGrade = Mathf.RoundToInt(shop.GetPriceSatisfaction(clientType) / GameParameters.MaxSatisfactionShopPrice * 10);
                clientTypeStats.ClientsCount = shop.CurrentDailyClients[clientType];
                clientTypeStats.ProfitPerClient = shop.CurrentMoneyPerClient[clientType];
                // For example, 4 clients paying 15 each gives 60. This figure feeds both the
                // shop's TotalSales and the street-wide TotalShopSales.
                clientTypeStats.ProfitTotal = shop.CurrentDailyClients[clientType] * shop.CurrentMoneyPerClient[clientType];
                // The perfect lists are left null when no client of this type came, so readers of
                // these stats must allow for null.
                clientTypeStats.PerfectIngredients = shop.CurrentDailyClients[clientType] > 0 ? shop.GetPerfectIngredients(clientType) : null;
                clientTypeStats.PerfectArticles = shop.CurrentDailyClients[clientType] > 0 ? shop.GetPerfectArticles(clientType) : null;

                shopStats.TotalSales += clientTypeStats.ProfitTotal;
                shopStats.ClientTypeStats.Add(clientTypeStats);
            }

            _openStats.Shops.ShopStats.Add(shopStats);
            _openStats.Shops.TotalShopSales += shopStats.TotalSales;
        }
    }

    public static bool IsThoughtSaved(Thought thought)
    {
        // Checks only today's open record; records of earlier days are not consulted.
        return _openStats.IsThoughtSaved(thought);
    }

    public static void SaveThought(Thought thought)
    {
        _openStats.SaveThought(thought);
    }

    public static void RegisterHiddenObject()
    {
        // Counts found hidden objects; a missed one goes to GameStatsManager instead (see
        // DaytimeManager.EndDaytime).
        _openStats.Activities.Tanuki++;
    }

    public static void RegisterShopHint(ShopHintData shopHint)
    {
        _openStats.Shops.ShopHint = shopHint;
    }

    public static void RegisterNewTrash()
    {
        // Each activity comes as a pair: New* counts what appeared and Clicked/Cleaned counts what
        // the player handled. For example, Trash against TrashTotal gives cleaned against spawned.
        _openStats.Activities.TrashTotal++;
    }

    public static void RegisterTrashCleaned()
    {
        _openStats.Activities.Trash++;
    }

    public static void RegisterNewBike()
    {
        _openStats.Activities.BikesTotal++;
    }

    public static void RegisterBikeClicked()
    {
        _openStats.Activities.Bikes++;
    }

    public static void RegisterNewCat()
    {
        _openStats.Activities.CatsTotal++;
    }

    public static void RegisterCatClicked()
    {
        _openStats.Activities.Cats++;
    }

    public static void RegisterShopMoneyChange(int value)
    {
        // value may be negative, which lowers the day's shop money total.
        _openStats.Money.Shops += value;
    }

    public static void RegisterDailyActivityMoneyChange(int value)
    {
        _openStats.Money.Other += value;
    }

    public static void LoadSave()
    {
        // Called after Initialize, so the saved records replace the fresh ones Initialize created.
        DailyStatsManagerSaveData saveData = SaveManager.MissionSaveData.DailyStatsManagerSaveData;

        _openStats = saveData.OpenStats;
        _completedStats = saveData.CompletedStats;
        _previousStats = saveData.PreviousStats;
    }

    public static DailyStatsManagerSaveData PrepareSaveData()
    {
        return new DailyStatsManagerSaveData
        {
            OpenStats = _openStats,
            CompletedStats = _completedStats,
            PreviousStats = _previousStats
        };
    }
}
