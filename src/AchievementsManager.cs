/*
 * Counts lifetime totals in Steam stats and unlocks Steam achievements when counts or end-of-day
 * values reach their thresholds. Both paths do nothing unless SteamManager.Initialized is true.
 * The counted activities raise their stat by one per call, while money, satisfaction, upgrades and
 * perfect shops are read from the managers in EndDayTime.
 */
using System.Linq;
using Steamworks;

/// <summary>
/// Unlocks the Steam achievements, counting lifetime totals in Steam stats; nothing happens while
/// Steam is not initialized.
/// Entries for daytime activities: AddStatTrash(), AddStatCat(), AddStatBike(), UnlockTanuki().
/// </summary>
public static class AchievementsManager
{
    /// <summary>
    /// The stat names as sent to SteamUserStats.
    /// </summary>
    private const string STAT_TRASH = "STAT_TRASH";
    private const string STAT_CATS = "STAT_CATS";
    private const string STAT_BIKERS = "STAT_BIKERS";

    /// <summary>
    /// Thresholds compared with "&gt;=", so each achievement unlocks on the event that reaches the
    /// count and on any event after it.
    /// </summary>
    private const int TRASH_COUNT = 100;
    private const int CATS_COUNT = 20;
    private const int BIKERS_COUNT = 20;
    private const int RICH_MONEY = 5000;
    private const int PEOPLE_COUNT = 100;
    private const int BEAUTY_COUNT = 100;
    private const int SATISFACTION_LEVEL = 100;
    private const int UPGRADES_COUNT = 5;
    private const int PERFECT_SHOPS_COUNT = 3;

    public static void AddStatTrash()
    {
        AddStat(STAT_TRASH, TRASH_COUNT, EAchievementName.ACHIEVEMENT_TRASH);
    }

    public static void AddStatCat()
    {
        AddStat(STAT_CATS, CATS_COUNT, EAchievementName.ACHIEVEMENT_CATS);
    }

    public static void AddStatBike()
    {
        AddStat(STAT_BIKERS, BIKERS_COUNT, EAchievementName.ACHIEVEMENT_BIKERS);
    }

    public static void UnlockTanuki()
    {
        Unlock(EAchievementName.ACHIEVEMENT_TANUKI);
    }

    public static void CheckPeopleAndBeauty()
    {
        // Not called from the day-end check; the caller decides when people and beauty are judged.
        if (StreetManager.TotalPeople >= PEOPLE_COUNT) Unlock(EAchievementName.ACHIEVEMENT_PEOPLE);
        if (StreetManager.Beauty >= BEAUTY_COUNT) Unlock(EAchievementName.ACHIEVEMENT_BEAUTY);
    }

    /// <summary>
    /// Money, satisfaction, upgraded buildings and perfect shops are judged once the day is over.
    /// A perfect shop has the max grade for at least one client type other than Yokai.
    /// </summary>
    public static void EndDayTime()
    {
        if (MoneyManager.Money >= RICH_MONEY) Unlock(EAchievementName.ACHIEVEMENT_RICH);
        if (SatisfactionManager.ClampedSatisfaction >= SATISFACTION_LEVEL) Unlock(EAchievementName.ACHIEVEMENT_SATISFACTION);

        // Counts buildings that have been upgraded at least once, not the number of upgrades.
        int upgradedCount = StreetManager.Buildings.Count(x => x.UpgradableBuilding.IsUpgradedAtLeastOnce);
        if (upgradedCount >= UPGRADES_COUNT) Unlock(EAchievementName.ACHIEVEMENT_UPGRADES);

        // Yokai grades never make a shop perfect; one other client type at the max grade is
        // enough.
        int perfectShopsCount = ShopsManager.Shops.Count(shop => GameData.ExistingClientTypes.Any(clientType => clientType != EClientType.Yokai && shop.GetGrade(clientType) == GameParameters.MaxShopGrade));
        if (perfectShopsCount >= PERFECT_SHOPS_COUNT) Unlock(EAchievementName.ACHIEVEMENT_PERFECT_SHOPS);
    }

    /// <summary>
    /// Called on a win: the mission's main achievement, and its optional one when the optional
    /// objectives are done. Sandboxes have none.
    /// </summary>
    public static void UnlockEndOfMissionAchievements()
    {
        (EAchievementName main, EAchievementName optional)? achievements = MissionParameters.CurrentMissionName switch
        {
            EMissionName.Mission1 => (EAchievementName.ACHIEVEMENT_MISSION_1_MAIN, EAchievementName.ACHIEVEMENT_MISSION_1_OPTIONAL),
            EMissionName.Mission2 => (EAchievementName.ACHIEVEMENT_MISSION_2_MAIN, EAchievementName.ACHIEVEMENT_MISSION_2_OPTIONAL),
            EMissionName.Mission3 => (EAchievementName.ACHIEVEMENT_MISSION_3_MAIN, EAchievementName.ACHIEVEMENT_MISSION_3_OPTIONAL),
            EMissionName.Mission4 => (EAchievementName.ACHIEVEMENT_MISSION_4_MAIN, EAchievementName.ACHIEVEMENT_MISSION_4_OPTIONAL),
            EMissionName.Mission5 => (EAchievementName.ACHIEVEMENT_MISSION_5_MAIN, EAchievementName.ACHIEVEMENT_MISSION_5_OPTIONAL),
            _ => null
        };

        // A null tuple means the current mission is not one of the five, so nothing is unlocked.
        if (achievements == null) return;

        Unlock(achievements.Value.main);
        // The optional achievement depends on the main one being unlocked in the same call.
        if (ObjectivesManager.IsOptionalDone) Unlock(achievements.Value.optional);
    }

    private static void AddStat(string statName, int count, EAchievementName achievement)
    {
        if (!SteamManager.Initialized) return;

        // Reads the stored total and adds one, e.g. a stored 99 becomes 100, which reaches
        // TRASH_COUNT and unlocks the trash achievement.
        SteamUserStats.GetStat(statName, out int value);
        value++;
        SteamUserStats.SetStat(statName, value);
        // The new total is stored before the threshold check.
        SteamUserStats.StoreStats();

        if (value >= count) Unlock(achievement);
    }

    private static void Unlock(EAchievementName achievement)
    {
        if (!SteamManager.Initialized) return;

        // The enum member's name is the achievement's name sent to Steam.
        SteamUserStats.GetAchievement(achievement.ToString(), out bool isAchieved);
        // An achievement that is already unlocked is not set again, and no extra StoreStats call
        // is made.
        if (isAchieved) return;

        SteamUserStats.SetAchievement(achievement.ToString());
        SteamUserStats.StoreStats();
    }
}
