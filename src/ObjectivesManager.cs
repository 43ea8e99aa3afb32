using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Tracks which mission objectives are met and decides win or loss; the win flag latches so a
/// mission is won at most once.
/// </summary>
public class ObjectivesManager : Singleton<ObjectivesManager>
{
    private static readonly Dictionary<ObjectiveData, bool> _objectivesStatus = new();

    private static bool _hasCompletedObjectives;
    private static bool _hasCompletedOptionals;
    private static int _completionDay;

    public static Dictionary<ObjectiveData, bool> ObjectivesStatus => _objectivesStatus;
    public static bool IsMissionDone => _hasCompletedObjectives;
    public static bool IsOptionalDone => _hasCompletedOptionals;
    public static int CompletionDay => _completionDay;

    public static void LoadSave()
    {
        var data = SaveManager.MissionSaveData.ObjectivesManagerSaveData;

        _hasCompletedObjectives = data.HasCompletedObjectives;
        _hasCompletedOptionals = data.HasCompletedOptionals;
        _completionDay = data.CompletionDay;

        foreach (var objective in MissionParameters.Objectives)
        {
            // A saved mission keeps no per-objective status, so each one is rebuilt from the two
            // completion flags: mandatory ones follow the mandatory flag, optional ones the
            // optional flag.
            _objectivesStatus[objective] = (!objective.IsOptional && _hasCompletedObjectives) || (objective.IsOptional && _hasCompletedOptionals);
        }
    }

    public static ObjectivesManagerSaveData PrepareSaveData()
    {
        return new ObjectivesManagerSaveData
        {
            HasCompletedObjectives = _hasCompletedObjectives,
            HasCompletedOptionals = _hasCompletedOptionals,
            CompletionDay = _completionDay,
        };
    }

    /// <summary>
    /// Resets only the mandatory flag and the status table; the optional flag and completion day
    /// are set by LoadSave, which always follows, from the mission's save.
    /// </summary>
    public static void Initialize()
    {
        _hasCompletedObjectives = false;

        _objectivesStatus.Clear();

        foreach (var objective in MissionParameters.Objectives)
        {
            _objectivesStatus[objective] = false;
        }
    }

    /// <summary>
    /// Sandbox missions and already won missions are never re-evaluated, so statuses freeze at the
    /// moment of winning.
    /// </summary>
    public static void CheckObjectives()
    {
        if (MissionParameters.IsSandbox || _hasCompletedObjectives)
        {
            return;
        }

        bool metMandatoryObjectives = true;
        bool hasPassedDayLimit = false;

        foreach (var objective in MissionParameters.Objectives)
        {
            bool met = _instance.IsObjectiveMet(objective);
            _objectivesStatus[objective] = met;

            if (!objective.IsOptional && !met)
            {
                metMandatoryObjectives = false;
            }

            // A failed constraint calls LoseGame right away, and the loop keeps running, so
            // several failed constraints call it several times and a win can still follow in the
            // same pass.
            if (objective.IsConstraint && !met)
            {
                GameManager.LoseGame();
            }

            // The day limit is reached when the current day equals the parameter exactly; a day
            // past it is not caught here, only through IsDaysLessThan failing as a constraint.
            if (objective.Type == EObjectiveType.DaysLessThan && objective.IsConstraint && GameManager.Day == objective.IntParameter)
            {
                hasPassedDayLimit = true;
            }
        }

        // Winning is checked before the day-limit loss, so meeting every mandatory objective on
        // the last allowed day still wins.
        if (metMandatoryObjectives && !_hasCompletedObjectives)
        {
            _hasCompletedObjectives = true;
            // Optional results are taken from the statuses written in this same pass, so they
            // reflect the state at the moment of winning.
            _hasCompletedOptionals = AreOptionalObjectivesMet();
            _completionDay = GameManager.Day;

            GameManager.WinGame();
        }
        else if (!_hasCompletedObjectives && hasPassedDayLimit)
        {
            GameManager.LoseGame();
        }
    }

    /// <summary>
    /// Reads the cached statuses, not live values; every objective must already be in the table or
    /// the lookup throws.
    /// </summary>
    public static bool AreOptionalObjectivesMet()
    {
        foreach (var objective in MissionParameters.Objectives)
        {
            if (objective.IsOptional && !_objectivesStatus[objective])
            {
                return false;
            }
        }

        return true;
    }

    #region Check functions

    /// <summary>
    /// Unknown objective types count as not met, which blocks a win if the type is mandatory and
    /// causes a loss if it is a constraint.
    /// </summary>
    private bool IsObjectiveMet(ObjectiveData data)
    {
        switch (data.Type)
        {
            case EObjectiveType.BikersClickedMoreThan:
                return IsBikersClickedMoreThan(data);

            case EObjectiveType.CatsDailyMoreThan:
                return IsCatsDailyMoreThan(data);

            case EObjectiveType.CatsPetTotalMoreThan:
                return IsCatsPetTotalMoreThan(data);

            case EObjectiveType.ClientTypeMoreThan:
                return IsClientTypeMoreThan(data);

            case EObjectiveType.DailyMoneyMoreThan:
                return IsDailyMoneyMoreThan(data);

            case EObjectiveType.NoMissedTrashForDaysMoreThan:
                return IsNoMissedTrashForDaysMoreThan(data);

            case EObjectiveType.PeopleMoreThan:
                return IsPeopleMoreThan(data);

            case EObjectiveType.PercentYoungMoreThan:
                return IsPercentYoungMoreThan(data);

            case EObjectiveType.PerfectShopTypeRecipeMoreThan:
                return IsPerfectShopTypeRecipeMoreThan(data);

            case EObjectiveType.RepaintMoreThan:
                return IsRepaintMoreThan(data);

            case EObjectiveType.SatisfactionMoreThan:
                return IsSatisfactionMoreThan(data);

            case EObjectiveType.ShopTypeCountMoreThan:
                return IsShopTypeCountMoreThan(data);

            case EObjectiveType.TrashClickedMoreThan:
                return IsTrashClickedMoreThan(data);

            case EObjectiveType.BuildingsLessThan:
                return IsBuildingsLessThan(data);

            case EObjectiveType.DaysLessThan:
                return IsDaysLessThan(data);

            case EObjectiveType.PeopleLessThan:
                return IsPeopleLessThan(data);

            case EObjectiveType.TotalMoney:
                return IsTotalMoney(data);

            case EObjectiveType.HasServiceRecipe:
                return HasServiceRecipe(data);

            case EObjectiveType.AllBuildings:
                return HasAllBuildings(data);

            default:
                return false;
        }
    }

    #endregion

    #region Progress functions

    /// <summary>
    /// Unknown types return a default progression, whose HasProgression is false.
    /// </summary>
    public static ObjectiveProgression GetObjectiveProgression(ObjectiveData data)
    {
        switch (data.Type)
        {
            case EObjectiveType.BikersClickedMoreThan:
                return GetProgressBikersClickedMoreThan(data);

            case EObjectiveType.CatsDailyMoreThan:
                return GetProgressCatsDailyMoreThan(data);

            case EObjectiveType.CatsPetTotalMoreThan:
                return GetProgressCatsPetTotalMoreThan(data);

            case EObjectiveType.ClientTypeMoreThan:
                return GetProgressClientTypeMoreThan(data);

            case EObjectiveType.DailyMoneyMoreThan:
                return GetProgressDailyMoneyMoreThan(data);

            case EObjectiveType.NoMissedTrashForDaysMoreThan:
                return GetProgressNoMissedTrashForDaysMoreThan(data);

            case EObjectiveType.PeopleMoreThan:
                return GetProgressPeopleMoreThan(data);

            case EObjectiveType.PercentYoungMoreThan:
                return GetProgressPercentYoungMoreThan(data);

            case EObjectiveType.PerfectShopTypeRecipeMoreThan:
                return GetProgressPerfectShopTypeRecipeMoreThan(data);

            case EObjectiveType.RepaintMoreThan:
                return GetProgressRepaintMoreThan(data);

            case EObjectiveType.SatisfactionMoreThan:
                return GetProgressSatisfactionMoreThan(data);

            case EObjectiveType.ShopTypeCountMoreThan:
                return GetProgressShopTypeCountMoreThan(data);

            case EObjectiveType.TrashClickedMoreThan:
                return GetProgressTrashClickedMoreThan(data);

            case EObjectiveType.BuildingsLessThan:
                return GetProgressBuildingsLessThan(data);

            case EObjectiveType.DaysLessThan:
                return GetProgressDaysLessThan(data);

            case EObjectiveType.PeopleLessThan:
                return GetProgressPeopleLessThan(data);

            case EObjectiveType.TotalMoney:
                return GetProgressTotalMoney(data);

            case EObjectiveType.HasServiceRecipe:
                return GetProgressHasServiceRecipe(data);

            case EObjectiveType.AllBuildings:
                return GetProgressAllBuildings(data);

            default:
                return default;
        }
    }

    #endregion

    #region More than

    /// <summary>
    /// There are at least N bikes that peed.
    /// </summary>
    private bool IsBikersClickedMoreThan(ObjectiveData data) => GameStatsManager.BikesClicked >= data.IntParameter;

    /// <summary>
    /// You spent at least N minutes petting cats today.
    /// </summary>
    private bool IsCatsDailyMoreThan(ObjectiveData data) => DailyStatsManager.CompletedStats.Activities.CatsTotal >= data.IntParameter;

    /// <summary>
    /// You spent at least N minutes petting cats over the course of the game.
    /// </summary>
    private bool IsCatsPetTotalMoreThan(ObjectiveData data) => GameStatsManager.CatsClicked >= data.IntParameter;

    /// <summary>
    /// There are at least N people of data.ClientType in the city.
    /// </summary>
    private bool IsClientTypeMoreThan(ObjectiveData data) => StreetManager.People.GetValueOrDefault(data.ClientTypeParameter) >= data.IntParameter;

    /// <summary>
    /// You have earned at least N today.
    /// </summary>
    private bool IsDailyMoneyMoreThan(ObjectiveData data)
    {
        return DailyStatsManager.CompletedStats.Money.Total >= data.IntParameter;
    }

    /// <summary>
    /// You have been 100% clean for N days over the course of the game.
    /// </summary>
    private bool IsNoMissedTrashForDaysMoreThan(ObjectiveData data) => GameStatsManager.DaysWithoutMissingTrash >= data.IntParameter;

    /// <summary>
    /// There are at least N people in the city.
    /// </summary>
    private bool IsPeopleMoreThan(ObjectiveData data) => StreetManager.TotalPeople >= data.IntParameter;

    /// <summary>
    /// N% of the people are EClientType.Young.
    /// </summary>
    private bool IsPercentYoungMoreThan(ObjectiveData data) => Mathf.RoundToInt(100f * StreetManager.People.GetValueOrDefault(EClientType.Young) / StreetManager.TotalPeople) >= data.IntParameter;

    /// <summary>
    /// There are at least N perfect shops of data.ShopType.
    /// </summary>
    private bool IsPerfectShopTypeRecipeMoreThan(ObjectiveData data)
    {
        // Counts distinct client types that some shop of this type serves at top grade, not the
        // number of perfect shops: two shops perfect for the same client type count once.
        HashSet<EClientType> maxGradeClientTypes = new();
        foreach (var shop in ShopsManager.GetShopsByType(data.BuildingTypeParameter))
        {
            foreach (var clientType in GameData.ExistingClientTypes)
            {
                if (shop.GetGrade(clientType) == GameParameters.MaxShopGrade)
                {
                    maxGradeClientTypes.Add(clientType);
                }
            }
        }

        return maxGradeClientTypes.Count >= data.IntParameter;
    }

    /// <summary>
    /// There are at least N people repainted.
    /// </summary>
    private bool IsRepaintMoreThan(ObjectiveData data) => GameStatsManager.RepaintedCount >= data.IntParameter;

    /// <summary>
    /// You have at least N% satisfaction.
    /// </summary>
    private bool IsSatisfactionMoreThan(ObjectiveData data) => SatisfactionManager.ClampedSatisfaction >= data.IntParameter;

    /// <summary>
    /// There are at least N data.ShopType in the city.
    /// </summary>
    private bool IsShopTypeCountMoreThan(ObjectiveData data) => ShopsManager.GetShopsByType(data.BuildingTypeParameter).Count >= data.IntParameter;

    /// <summary>
    /// The player picked up at least A trash over the course of the game.
    /// </summary>
    private bool IsTrashClickedMoreThan(ObjectiveData data) => GameStatsManager.TrashClicked >= data.IntParameter;

    #endregion

    #region Less than

    /// <summary>
    /// There are at most N buildings in the city.
    /// </summary>
    private bool IsBuildingsLessThan(ObjectiveData data) => StreetManager.Buildings.Count <= data.IntParameter;

    /// <summary>
    /// The game lasted at most N days.
    /// </summary>
    private bool IsDaysLessThan(ObjectiveData data) => GameManager.Day <= data.IntParameter;

    /// <summary>
    /// There are at most N people in the city.
    /// </summary>
    private bool IsPeopleLessThan(ObjectiveData data) => StreetManager.TotalPeople <= data.IntParameter;

    /// <summary>
    /// The player has earned at least A money over the course of the game.
    /// </summary>
    private bool IsTotalMoney(ObjectiveData data) => MoneyManager.TotalEarnedMoney >= data.IntParameter;

    #endregion

    #region Other

    /// <summary>
    /// The player unlocked at least one service of EServiceName.Recipe type.
    /// </summary>
    private bool HasServiceRecipe(ObjectiveData data) => ServicesManager.IsServiceActive(EServiceName.Recipe);

    /// <summary>
    /// The player has at least one shop of each EBuildingType.
    /// </summary>
    private bool HasAllBuildings(ObjectiveData data)
    {
        HashSet<EBuildingType> buildingTypes = new();

        foreach (var building in StreetManager.Buildings)
        {
            buildingTypes.Add(building.Data.BuildingType);
        }

        // Compares distinct building types present against the number of building definitions in
        // the mission, so buildings of types outside that list can still fill the count.
        return buildingTypes.Count >= MissionParameters.BuildingsData.Length;
    }

    #endregion

    #region Progress sub functions

    /// <summary>
    /// There are at least N bikes that peed.
    /// </summary>
    private static ObjectiveProgression GetProgressBikersClickedMoreThan(ObjectiveData data)
    {
        int value = GameStatsManager.BikesClicked;

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{value}",
            TotalText = $"{data.IntParameter}",
            Progression = Mathf.Clamp01((float)value / data.IntParameter),
        };
    }

    /// <summary>
    /// You spent at least N minutes petting cats today.
    /// </summary>
    private static ObjectiveProgression GetProgressCatsDailyMoreThan(ObjectiveData data)
    {
        int value = DailyStatsManager.CompletedStats.Activities.CatsTotal;

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{value}",
            TotalText = $"{data.IntParameter}",
            Progression = Mathf.Clamp01((float)value / data.IntParameter),
        };
    }

    /// <summary>
    /// You spent at least N minutes petting cats over the course of the game.
    /// </summary>
    private static ObjectiveProgression GetProgressCatsPetTotalMoreThan(ObjectiveData data)
    {
        int value = GameStatsManager.CatsClicked;

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{value}",
            TotalText = $"{data.IntParameter}",
            Progression = Mathf.Clamp01((float)value / data.IntParameter),
        };
    }

    /// <summary>
    /// There are at least N people of data.ClientType in the city.
    /// </summary>
    private static ObjectiveProgression GetProgressClientTypeMoreThan(ObjectiveData data)
    {
        // Guards the dictionary lookup so a client type with nobody in the city shows 0 instead of
        // throwing.
        if (StreetManager.People.ContainsKey(data.ClientTypeParameter) == false)
        {
            return new ObjectiveProgression { HasProgression = true, ValueText = "0", TotalText = $"{data.IntParameter}", Progression = 0, };
        }

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{StreetManager.People[data.ClientTypeParameter]}",
            TotalText = $"{data.IntParameter}",
            Progression = Mathf.Clamp01((float)StreetManager.People[data.ClientTypeParameter] / data.IntParameter)
        };
    }

    /// <summary>
    /// You have earned at least N today.
    /// </summary>
    private static ObjectiveProgression GetProgressDailyMoneyMoreThan(ObjectiveData data)
    {
        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{DailyStatsManager.CompletedStats.Money.Total}",
            TotalText = $"{data.IntParameter}",
            Progression = Mathf.Clamp01((float)DailyStatsManager.CompletedStats.Money.Total / data.IntParameter),
        };
    }

    /// <summary>
    /// You have been 100% clean for N days over the course of the game.
    /// </summary>
    private static ObjectiveProgression GetProgressNoMissedTrashForDaysMoreThan(ObjectiveData data)
    {
        int value = GameStatsManager.DaysWithoutMissingTrash;

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{value}",
            TotalText = $"{data.IntParameter}",
            Progression = Mathf.Clamp01((float)value / data.IntParameter),
        };
    }

    /// <summary>
    /// There are at least N people in the city.
    /// </summary>
    private static ObjectiveProgression GetProgressPeopleMoreThan(ObjectiveData data)
    {
        int value = StreetManager.TotalPeople;

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{value}",
            TotalText = $"{data.IntParameter}",
            Progression = Mathf.Clamp01((float)value / data.IntParameter),
        };
    }

    /// <summary>
    /// N% of the people are EClientType.Young.
    /// </summary>
    private static ObjectiveProgression GetProgressPercentYoungMoreThan(ObjectiveData data)
    {
        if (StreetManager.People.ContainsKey(EClientType.Young) == false || StreetManager.People.ContainsKey(EClientType.Old) == false)
        {
            // No bar is shown while either group is absent from the table.
            return new ObjectiveProgression { HasProgression = false, ValueText = "0", TotalText = $"{data.IntParameter}", Progression = 0, };
        }

        // The bar compares the young share, in percent as the check rounds it, to the target.
        int value = Mathf.RoundToInt(100f * StreetManager.People[EClientType.Young] / Mathf.Max(1, StreetManager.TotalPeople));
        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{value}",
            TotalText = $"{data.IntParameter}%",
            Progression = Mathf.Clamp01((float)value / data.IntParameter),
        };
    }

    /// <summary>
    /// There are at least N perfect shops of data.ShopType.
    /// </summary>
    private static ObjectiveProgression GetProgressPerfectShopTypeRecipeMoreThan(ObjectiveData data)
    {
        HashSet<EClientType> maxGradeClientTypes = new();
        foreach (var shop in ShopsManager.GetShopsByType(data.BuildingTypeParameter))
        {
            foreach (var clientType in GameData.ExistingClientTypes)
            {
                if (shop.GetGrade(clientType) == GameParameters.MaxShopGrade)
                {
                    maxGradeClientTypes.Add(clientType);
                }
            }
        }

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{maxGradeClientTypes.Count}",
            TotalText = $"{data.IntParameter}",
            Progression = Mathf.Clamp01((float)maxGradeClientTypes.Count / data.IntParameter),
        };
    }

    /// <summary>
    /// There are at least N people repainted.
    /// </summary>
    private static ObjectiveProgression GetProgressRepaintMoreThan(ObjectiveData data)
    {
        int value = GameStatsManager.RepaintedCount;

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{value}",
            TotalText = $"{data.IntParameter}",
            Progression = Mathf.Clamp01((float)value / data.IntParameter),
        };
    }

    /// <summary>
    /// You have at least N% satisfaction.
    /// </summary>
    private static ObjectiveProgression GetProgressSatisfactionMoreThan(ObjectiveData data)
    {
        int value = SatisfactionManager.ClampedSatisfaction;

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{value}",
            TotalText = $"{data.IntParameter}%",
            Progression = Mathf.Clamp01((float)value / data.IntParameter),
        };
    }

    /// <summary>
    /// There are at least N data.ShopType in the city.
    /// </summary>
    private static ObjectiveProgression GetProgressShopTypeCountMoreThan(ObjectiveData data)
    {
        int value = ShopsManager.GetShopsByType(data.BuildingTypeParameter).Count;

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{value}",
            TotalText = $"{data.IntParameter}",
            Progression = Mathf.Clamp01((float)value / data.IntParameter),
        };
    }

    /// <summary>
    /// The player picked up at least A trash over the course of the game.
    /// </summary>
    private static ObjectiveProgression GetProgressTrashClickedMoreThan(ObjectiveData data)
    {
        int value = GameStatsManager.TrashClicked;

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{value}",
            TotalText = $"{data.IntParameter}",
            Progression = Mathf.Clamp01((float)value / data.IntParameter),
        };
    }

    /// <summary>
    /// There are at most N buildings in the city.
    /// </summary>
    private static ObjectiveProgression GetProgressBuildingsLessThan(ObjectiveData data)
    {
        int value = StreetManager.Buildings.Count;

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{value}",
            TotalText = $"{data.IntParameter}",
            Progression = Mathf.Clamp01((float)value / data.IntParameter),
            IsLessThan = true,
        };
    }

    /// <summary>
    /// The game lasted at most N days.
    /// </summary>
    private static ObjectiveProgression GetProgressDaysLessThan(ObjectiveData data)
    {
        int value = GameManager.Day;

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{value}",
            TotalText = $"{data.IntParameter}",
            Progression = Mathf.Clamp01((float)value / data.IntParameter),
            IsLessThan = true,
        };
    }

    /// <summary>
    /// There are at most N people in the city.
    /// </summary>
    private static ObjectiveProgression GetProgressPeopleLessThan(ObjectiveData data)
    {
        int value = StreetManager.TotalPeople;

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{value}",
            TotalText = $"{data.IntParameter}",
            Progression = Mathf.Clamp01((float)value / data.IntParameter),
            IsLessThan = true,
        };
    }

    /// <summary>
    /// The player has earned at least A money over the course of the game.
    /// </summary>
    private static ObjectiveProgression GetProgressTotalMoney(ObjectiveData data)
    {
        int value = MoneyManager.TotalEarnedMoney;

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{value}",
            TotalText = $"{data.IntParameter}",
            Progression = Mathf.Clamp01((float)value / data.IntParameter),
        };
    }

    /// <summary>
    /// The player unlocked at least one service of EServiceName.Recipe type.
    /// </summary>
    private static ObjectiveProgression GetProgressHasServiceRecipe(ObjectiveData data)
    {
        int value = ServicesManager.IsServiceActive(EServiceName.Recipe) ? 1 : 0;

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{value}",
            TotalText = "1",
            Progression = value,
        };
    }

    /// <summary>
    /// The player has at least one shop of each EBuildingType.
    /// </summary>
    private static ObjectiveProgression GetProgressAllBuildings(ObjectiveData data)
    {
        HashSet<EBuildingType> buildingTypes = new();

        foreach (var building in StreetManager.Buildings)
        {
            buildingTypes.Add(building.Data.BuildingType);
        }

        return new ObjectiveProgression
        {
            HasProgression = true,
            ValueText = $"{buildingTypes.Count}",
            TotalText = $"{MissionParameters.BuildingsData.Length}",
            Progression = Mathf.Clamp01((float)buildingTypes.Count / MissionParameters.BuildingsData.Length),
        };
    }

    #endregion

    /// <summary>
    /// Sets only the win flag and day; statuses and the optional flag are left as they were and
    /// WinGame is not called.
    /// </summary>
    public static void DebugSetObjectivesComplete()
    {
        _hasCompletedObjectives = true;
        _completionDay = GameManager.Day;
    }
}
