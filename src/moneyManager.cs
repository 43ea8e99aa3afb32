/*
 * Holds the player's current money and the running total earned, both restored by LoadSave and
 * written back by PrepareSaveData; Initialize does nothing.
 */
using UnityEngine;

public class MoneyManager : Singleton<MoneyManager>
{
    private static int _money;
    private static int _totalEarnedMoney;

    public static int Money => _money;
    public static int TotalEarnedMoney => _totalEarnedMoney;

    public static void Initialize() { }

    public static void LoadSave()
    {
        var data = SaveManager.MissionSaveData.MoneyManagerSaveData;

        _money = data.Money;
        _totalEarnedMoney = data.TotalEarnedMoney;
    }

    public static MoneyManagerSaveData PrepareSaveData()
    {
        return new MoneyManagerSaveData
        {
            Money = _money,
            TotalEarnedMoney = _totalEarnedMoney,
        };
    }

    public static void ChangeMoney(int value, bool isShop = false, bool isDailyActivity = false)
    {
        if (Mathf.Abs(value) > 0)
        {
            // Money never drops below zero: with 30 held, a change of -50 leaves 0.
            _money = Mathf.Max(0, _money + value);

            if (value > 0)
            {
                // Only gains add here, so spending never lowers the total that the total money
                // objective checks.
                _totalEarnedMoney += value;
            }

            HUDManager.RefreshMoney();
            HUDManager.TriggerMoneyGain();

            if (isShop)
            {
                // Both flags may be set, which registers the same change in both daily categories.
                DailyStatsManager.RegisterShopMoneyChange(value);
            }

            if (isDailyActivity)
            {
                DailyStatsManager.RegisterDailyActivityMoneyChange(value);
            }
        }
    }
}
