/*
 * Keeps counters and flags for the current mission run in static fields: clicks on bikes, cats and
 * trash, a repaint count, a streak of days with all trash collected, and two "missed" flags. Other
 * code only reads them through the properties and changes them through the Register and Miss
 * methods. Initialize zeroes everything. LoadSave copies the values from the mission save record,
 * and PrepareSaveData builds a new record from them. EndDaytime updates the streak once per day.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameStatsManager : Singleton<GameStatsManager>
{
    private static int _bikesClicked;
    private static int _catsClicked;
    private static int _trashClicked;
    private static int _daysWithoutMissingTrash;
    private static int _repaintedCount;
    private static bool _hasMissedTanuki;
    private static bool _hasMissedBike;
    
    public static int BikesClicked => _bikesClicked;
    public static int CatsClicked => _catsClicked;
    public static int TrashClicked => _trashClicked;
    public static int DaysWithoutMissingTrash => _daysWithoutMissingTrash;
    public static int RepaintedCount => _repaintedCount;
    public static bool HasMissedTanuki => _hasMissedTanuki;
    public static bool HasMissedBike => _hasMissedBike;

    public static void Initialize()
    {
        _bikesClicked = 0;
        _catsClicked = 0;
        _trashClicked = 0;
        _daysWithoutMissingTrash = 0;
        _repaintedCount = 0;
        _hasMissedTanuki = false;
        _hasMissedBike = false;
    }

    /// <summary>
    /// Overwrites all seven values with whatever record SaveManager.MissionSaveData holds when this
    /// is called, so that data must already be loaded.
    /// </summary>
    public static void LoadSave()
    {
        GameStatsManagerSaveData saveData = SaveManager.MissionSaveData.GameStatsManagerSaveData;
        _bikesClicked = saveData.BikesClicked;
        _catsClicked =  saveData.CatsClicked ;
        _trashClicked =  saveData.TrashClicked ;
        _daysWithoutMissingTrash =  saveData.DaysWithoutMissingTrash ;
        _repaintedCount =  saveData.RepaintedCount ;
        _hasMissedTanuki =  saveData.HasMissedTanuki ;
        _hasMissedBike =  saveData.HasMissedBike ;
    }

    public static GameStatsManagerSaveData PrepareSaveData()
    {
        return new GameStatsManagerSaveData
        {
            BikesClicked = _bikesClicked,
            CatsClicked = _catsClicked,
            TrashClicked = _trashClicked,
            DaysWithoutMissingTrash = _daysWithoutMissingTrash,
            RepaintedCount = _repaintedCount,
            HasMissedTanuki = _hasMissedTanuki,
            HasMissedBike = _hasMissedBike,
        };
    }

    /// <summary>
    /// The streak rises by one when the day's collected trash reaches its total, and otherwise
    /// drops to 0. For example, 5 of 5 turns a streak of 3 into 4, while 4 of 5 resets it to 0.
    /// When TrashPerVillager is 0 the streak also resets, even if there was nothing to collect.
    /// </summary>
    public static void EndDaytime()
    {
        //Days without missing trash
        if (MissionParameters.TrashPerVillager > 0 && DailyStatsManager.CompletedStats.Activities.Trash >= DailyStatsManager.CompletedStats.Activities.TrashTotal)
        {
            _daysWithoutMissingTrash += 1;
        }
        else
        {
            _daysWithoutMissingTrash = 0;
        }
    }

    public static void RegisterBikeClicked()
    {
        _bikesClicked += 1;
    }

    public static void RegisterCatClicked()
    {
        _catsClicked += 1;
    }

    public static void RegisterTrashClicked()
    {
        _trashClicked += 1;
    }

    public static void RegisterRepaint()
    {
        _repaintedCount += 1;
    }

    /// <summary>
    /// Nothing here sets this flag back to false except Initialize or LoadSave, so one miss lasts
    /// for the rest of the run.
    /// </summary>
    public static void MissTanuki()
    {
        _hasMissedTanuki = true;
    }

    public static void MissBike()
    {
        _hasMissedBike = true;
    }
}
