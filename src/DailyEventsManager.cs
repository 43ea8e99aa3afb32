/*
 * Picks one event per day and applies it. A fixed event is chosen at random among those set for
 * the current day. Otherwise one is drawn without repeats from a pool that refills from the
 * mission list when empty. Money, taste and young-to-old events act at once, and then a popup is
 * queued. Other event types stay as the current event, and the Get methods turn them into bonuses,
 * multipliers or price changes when asked. Initialize clears both the event and the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyEventsManager : Singleton<DailyEventsManager>
{
    static DailyEventData _currentEvent = null;
    /// <summary>
    /// Holds the events not yet drawn since the last refill; each draw removes one.
    /// </summary>
    static readonly List<DailyEventData> _randomEventsPool = new List<DailyEventData>();

    public static DailyEventData CurrentEvent => _currentEvent;

    public static void Initialize()
    {
        _currentEvent = null;
        _randomEventsPool.Clear();
    }

    public static void ExecuteDailyEvent()
    {
        // When daily news is off, nothing is drawn and the previous current event stays in place.
        if (!MissionParameters.IsDailyNewsActive) return;

        DailyEventData[] fixedEvents = MissionParameters.GetDailyEventFixedDay(GameManager.Day);
        if (fixedEvents != null && fixedEvents.Length > 0)
        {
            _currentEvent = fixedEvents[Random.Range(0, fixedEvents.Length)];
        }
        else
        {
            _currentEvent = GetRandomEvent();
            // A young-to-old event drawn while there are no young people is redrawn once from the
            // pool.
            if (_currentEvent.Type == EDailyEventType.YoungBecomesOld)
            {
                if (!StreetManager.People.ContainsKey(EClientType.Young) || StreetManager.People[EClientType.Young] == 0)
                {
                    _currentEvent = GetRandomEvent();
                }
            }
        }
        ExecuteCurrentEvent();
        PopupManager.QueueDailyEventPopup(_currentEvent);
    }

    static DailyEventData GetRandomEvent()
    {
        if (_randomEventsPool.Count == 0)
        {
            // Refilling only when empty makes each listed event appear once per cycle through the
            // list.
            _randomEventsPool.AddRange(MissionParameters.DailyEvents);
        }
        int randomIndex = Random.Range(0, _randomEventsPool.Count);
        DailyEventData eventData = _randomEventsPool[randomIndex];
        _randomEventsPool.RemoveAt(randomIndex);
        return eventData;
    }

    static void ExecuteCurrentEvent()
    {
        // Types not listed here do nothing at draw time and act only through the Get methods
        // below.
        switch (_currentEvent.Type)
        {
            case EDailyEventType.MoneyChange:
                ExecuteMoneyChange(_currentEvent);
                break;
            case EDailyEventType.TasteChangeInShopTypeForClientType:
                ExecuteTasteChangeInShopTypeForClientType(_currentEvent);
                break;
            case EDailyEventType.TasteChangeInAllShopsForClientType:
                ExecuteTasteChangeInAllShopsForClientType(_currentEvent);
                break;
            case EDailyEventType.YoungBecomesOld:
                ExecuteYoungBecomesOld(_currentEvent);
                break;
        }
    }

    static void ExecuteMoneyChange(DailyEventData data)
    {
        MoneyManager.ChangeMoney(data.IntParameter, false, false);
    }

    static void ExecuteTasteChangeInShopTypeForClientType(DailyEventData data)
    {
        // If the shop type has perfect recipes, its recipe is refreshed for the client type.
        // Otherwise, if it has perfect selections, its selection is refreshed. If it has neither,
        // nothing changes.
        if (ShopsManager.HasPerfectRecipes(data.BuildingTypeParameter))
        {
            ShopsManager.RefreshRecipe(data.BuildingTypeParameter, data.ClientTypeParameter);
        }
        else if (ShopsManager.HasPerfectSelections(data.BuildingTypeParameter))
        {
            ShopsManager.RefreshSelection(data.BuildingTypeParameter, data.ClientTypeParameter);
        }
    }

    static void ExecuteTasteChangeInAllShopsForClientType(DailyEventData data)
    {
        ShopsManager.RefreshRecipes(data.ClientTypeParameter);
        ShopsManager.RefreshSelections(data.ClientTypeParameter);
    }

    static void ExecuteYoungBecomesOld(DailyEventData data)
    {
        // With nobody young, as a fixed day or the unchecked redraw can bring it, no one changes.
        if (StreetManager.People.GetValueOrDefault(EClientType.Young) == 0) return;

        if (StreetManager.People.ContainsKey(EClientType.Young))
        {
            // Counts change only for keys already present, so a missing Old entry gains no one.
            StreetManager.People[EClientType.Young]--;
        }

        if (StreetManager.People.ContainsKey(EClientType.Old))
        {
            StreetManager.People[EClientType.Old]++;
        }

        // Stops at the first building that accepts the change, so at most one building applies it.
        foreach (Building building in StreetManager.Buildings)
        {
            bool hasBecomeOld = building.TryYoungBecomesOld();
            if (hasBecomeOld) break;
        }
    }

    /// <summary>
    /// Returns the event's value only for a profit-shift event matching the client type; otherwise
    /// it returns 0.
    /// </summary>
    public static int GetProfitShift(EClientType clientType)
    {
        if (_currentEvent == null) return 0;

        if (_currentEvent.Type == EDailyEventType.ProfitShiftForClientTypeValue && _currentEvent.ClientTypeParameter == clientType)
        {
            return _currentEvent.IntParameter;
        }
        return 0;
    }

    public static int GetClientsBonus(EBuildingType buildingType, EClientType clientType, int currentClients)
    {
        if (_currentEvent == null) return 0;

        if (_currentEvent.Type == EDailyEventType.ClientsBonusPercentage)
        {
            // The percentage is rounded to the nearest whole number: 13 clients at 20 gives 2.6,
            // returned as 3.
            return Mathf.RoundToInt(currentClients * _currentEvent.IntParameter / 100f);
        }
        else if (_currentEvent.Type == EDailyEventType.ClientsInShopTypeBonusPercentage && _currentEvent.BuildingTypeParameter == buildingType)
        {
            return Mathf.RoundToInt(currentClients * _currentEvent.IntParameter / 100f);
        }
        else if (_currentEvent.Type == EDailyEventType.ClientsOfClientTypeBonusPercentage && _currentEvent.ClientTypeParameter == clientType)
        {
            return Mathf.RoundToInt(currentClients * _currentEvent.IntParameter / 100f);
        }
        return 0;
    }

    public static float GetTrashMultiplier()
    {
        if (_currentEvent == null) return 1;

        if (_currentEvent.Type == EDailyEventType.TrashBonusPercentage)
        {
            // A value of 50 gives 1.5; a value of -100 gives 0.
            return 1f + _currentEvent.IntParameter / 100f;
        }
        return 1f;
    }

    public static int GetCatsBonus(int currentCats)
    {
        if (_currentEvent == null) return 0;

        if (_currentEvent.Type == EDailyEventType.CatsBonusPercentage)
        {
            return Mathf.RoundToInt(currentCats * _currentEvent.IntParameter / 100f);
        }
        return 0;
    }

    public static int GetBikesBonus(int currentBikes)
    {
        if (_currentEvent == null) return 0;

        if (_currentEvent.Type == EDailyEventType.BikesBonusPercentage)
        {
            return Mathf.RoundToInt(currentBikes * _currentEvent.IntParameter / 100f);
        }
        return 0;
    }

    /// <summary>
    /// Returns the amount of change, not the new price: a base of 200 at -25 gives -50.
    /// </summary>
    public static int GetBuildingPriceChange(EBuildingType buildingType, int basePrice)
    {
        if (_currentEvent == null) return 0;

        if (_currentEvent.Type == EDailyEventType.BuildingsPriceBonusPercentage ||
            (_currentEvent.Type == EDailyEventType.BuildingTypePriceBonusPercentage && _currentEvent.BuildingTypeParameter == buildingType))
        {
            return Mathf.RoundToInt(basePrice * _currentEvent.IntParameter / 100f);
        }
        return 0;
    }

    /// <summary>
    /// Uses the same condition as GetBuildingPriceChange but returns the raw percentage instead of
    /// an amount.
    /// </summary>
    public static int GetBuildingPriceChangePercentage(EBuildingType buildingType)
    {
        if (_currentEvent == null) return 0;

        if (_currentEvent.Type == EDailyEventType.BuildingsPriceBonusPercentage ||
            (_currentEvent.Type == EDailyEventType.BuildingTypePriceBonusPercentage && _currentEvent.BuildingTypeParameter == buildingType))
        {
            return _currentEvent.IntParameter;
        }
        return 0;
    }

    public static int GetUpgradesPriceChange(int basePrice)
    {
        if (_currentEvent == null) return 0;

        if (_currentEvent.Type == EDailyEventType.UpgradesPriceBonusPercentage)
        {
            return Mathf.RoundToInt(basePrice * _currentEvent.IntParameter / 100f);
        }
        return 0;
    }

    public static int GetUpgradesPriceChangePercentage()
    {
        if (_currentEvent == null) return 0;

        if (_currentEvent.Type == EDailyEventType.UpgradesPriceBonusPercentage)
        {
            return _currentEvent.IntParameter;
        }
        return 0;
    }
}
