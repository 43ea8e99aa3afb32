/*
 * Runs the playable daytime phase. StartDaytime, reached through GameManager.ChangeState with
 * Daytime, collects interaction points per client type from shops and street bonus points. It
 * spawns villagers and spreads those points over them, places one hidden object and schedules bike
 * and cat spawn times. While the day is ongoing, Update advances a timer, tints the camera along
 * the sky gradient and spawns bikes and cats as their times pass. The day ends only when the timer
 * has reached DayDuration and no villager remains; EndDaytime then clears leftovers, records
 * stats, checks objectives and opens the daily report.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DaytimeManager : Singleton<DaytimeManager>
{
    [Header("Sky")]
    [SerializeField] private Gradient _skyGradient;

    [Header("Hidden Objects")]
    [SerializeField] private HiddenObject _hiddenObjectPrefab;
    [SerializeField] private Transform _hiddenObjectsHolder;

    [Header("Trash")]
    [SerializeField] private Trash _trashPrefab;
    [SerializeField] private Transform _trashHolder;

    [Header("Bikes and Cats")]
    [SerializeField] private Bike[] _bikePrefabs;
    [SerializeField] private Cat[] _catPrefabs;

    /// <summary>
    /// One list per existing client type, created in Initialize; the Prepare methods index these
    /// lists with client types from StreetManager.People.
    /// </summary>
    private static readonly Dictionary<EClientType, List<InteractionPoint>> _dailyInteractions = new Dictionary<EClientType, List<InteractionPoint>>();
    private static readonly Dictionary<EClientType, List<Villager>> _dailyVillagers = new Dictionary<EClientType, List<Villager>>();
    /// <summary>
    /// Spawn times in seconds since the day started, sorted ascending, so the update methods only
    /// ever look at the first entry.
    /// </summary>
    private static readonly List<float> _bikeTimes = new List<float>();
    private static readonly List<float> _catTimes = new List<float>();

    private static float _timer;
    private static bool _isDayOngoing;

    /// <summary>
    /// Index into StreetManager.HiddenObjectSpots of the last spot used, or -1 when none; it keeps
    /// the same spot from being picked two days running.
    /// </summary>
    private static int _lastHiddenObjectSpotIndex;

    public static float DayProgress
    {
        get
        {
            // Capped at 1 because the timer can pass DayDuration by one frame's deltaTime. For
            // example, with a 120 second day and a timer of 30, progress is 0.25.
            return _timer >= GameParameters.DayDuration ? 1 : _timer / GameParameters.DayDuration;
        }
    }
    public static int CurrentTrashCount
    {
        get
        {
            // Counts children of the trash holder; because Unity's Destroy is deferred to the end
            // of the frame, destroyed trash still counts until then.
            return Instance._trashHolder.childCount;
        }
    }
    public static bool IsDayOngoing
    {
        get
        {
            return _isDayOngoing;
        }
    }

    public static void Initialize()
    {
        Camera.main.backgroundColor = Instance._skyGradient.Evaluate(0);
        _timer = 0;
        _isDayOngoing = false;
        // -1 means no previous spot, so the first day may pick any spot.
        _lastHiddenObjectSpotIndex = -1;

        _dailyInteractions.Clear();
        foreach (EClientType clientType in GameData.ExistingClientTypes)
        {
            _dailyInteractions[clientType] = new List<InteractionPoint>();
        }

        _dailyVillagers.Clear();
        foreach (EClientType clientType in GameData.ExistingClientTypes)
        {
            _dailyVillagers[clientType] = new List<Villager>();
        }
    }

    public static void NewDay()
    {
        _timer = 0;
        Camera.main.backgroundColor = Instance._skyGradient.Evaluate(0);
    }

    private void Update()
    {
        if (_isDayOngoing)
        {
            UpdateDay();
        }
    }

    private void UpdateDay()
    {
        // The timer stops once the day's duration is reached. The day then keeps running without
        // advancing the clock, still refreshing satisfaction and spawning bikes and cats, while
        // the last villagers leave.
        if (_timer < GameParameters.DayDuration)
        {
            _timer += Time.deltaTime;

            UpdateBackgroundColor();
            HUDManager.RefreshTime();
        }

        HUDManager.RefreshSatisfaction();

        UpdateBikes();
        UpdateCats();

        // Both conditions are needed: time is up and the street is empty of villagers.
        if (_timer >= GameParameters.DayDuration && VillagersManager.RemainingVillagersCount == 0)
        {
            EndDaytime();
        }
    }

    public static void StartDaytime()
    {
        _timer = 0;
        // Clearing happens in EndDaytime; until then, Update calls UpdateDay every frame.
        _isDayOngoing = true;
        HUDManager.SetDaytimeMode(true);
        MusicManager.SetDaytimeMusic();


        ShopsManager.RefreshShopsDailyValues();
        // Interactions must be gathered before villagers are spawned, because PrepareVillagers
        // hands out the gathered lists.
        Instance.PrepareInteractions();
        Instance.PrepareVillagers();
        Instance.PrepareHiddenObjects();
        Instance.PrepareBikes();
        Instance.PrepareCats();

        if (GameManager.Day == 1)
        {
            // On day 1 the tutorial dialogue pauses time (shouldPause is true) and has no
            // callback.
            DialogueManager.StartDialogue(MissionParameters.TutoDialogue, null, false, true);
        }
    }

    private void EndDaytime()
    {
        // Cleared first so Update stops calling UpdateDay, which keeps EndDaytime from running
        // again on the following frames.
        _isDayOngoing = false;

        Camera.main.backgroundColor = _skyGradient.Evaluate(1);

        // Every hidden object still present was not found, so each one is destroyed and counted as
        // missed.
        foreach (Transform child in _hiddenObjectsHolder)
        {
            Destroy(child.gameObject);
            GameStatsManager.MissTanuki();
        }

        Instance.CleanTrash();

        MusicManager.SetCalmMusic();
        HUDManager.ShowSpeedButtons(false);

        SatisfactionManager.SaveStreetSatisfaction();

        // Rotates the daily records, so the report that follows reads the day just finished as
        // CompletedStats.
        DailyStatsManager.EndDaytime();
        GameStatsManager.EndDaytime();
        AchievementsManager.EndDayTime();

        ObjectivesManager.CheckObjectives();

        // While the win animation plays, the report is not opened here; GameManager.WinGame starts
        // that animation with the outro as its callback.
        if (!WinAnimationManager.IsPlayingAnimation)
        {
            GameManager.ChangeState(EGameState.DailyReport);
        }
    }

    private void UpdateBackgroundColor()
    {
        Camera.main.backgroundColor = _skyGradient.Evaluate(DayProgress);
    }

    private void PrepareInteractions()
    {
        foreach (KeyValuePair<EClientType, List<InteractionPoint>> kvp in _dailyInteractions)
        {
            EClientType clientType = kvp.Key;
            // Lists are cleared and refilled each day, so no interaction carries over from the
            // previous day.
            kvp.Value.Clear();

            foreach (Shop shop in ShopsManager.Shops)
            {
                kvp.Value.AddRange(shop.GetDailyInteractionPoints(clientType));
            }

            // Integer division: 5 people of a type give 1 + 2 = 3 bonus points, and 0 people still
            // ask for 1.
            int bonusInteractionsCount = 1 + StreetManager.People[clientType] / 2;
            kvp.Value.AddRange(StreetManager.GetBonusInteractionPoints(bonusInteractionsCount));
        }

        // Keys are copied with ToArray because assigning into the dictionary while enumerating its
        // live Keys would invalidate the enumerator.
        foreach (EClientType clientType in _dailyInteractions.Keys.ToArray())
        {
            // OrderBy on Random.value shuffles each list, so the order in which villagers receive
            // points is random.
            _dailyInteractions[clientType] = _dailyInteractions[clientType].OrderBy(x => Random.value).ToList();
        }
    }

    private void PrepareVillagers()
    {
        foreach (KeyValuePair<EClientType, List<Villager>> kvp in _dailyVillagers)
        {
            EClientType clientType = kvp.Key;
            kvp.Value.Clear();

            if (StreetManager.People[clientType] > 0)
            {
                // Villager i takes interaction i when one exists, so each villager gets at most
                // one of the first points.
                for (int i = 0; i < StreetManager.People[clientType]; i++)
                {
                    Villager villager = VillagersManager.SpawnVillager(clientType);
                    kvp.Value.Add(villager);

                    if (_dailyInteractions[clientType].Count > i)
                    {
                        villager.AddInteraction(_dailyInteractions[clientType][i]);
                    }
                }

                // Points left over after the one-per-villager pass go to random villagers. For
                // example, with 3 villagers and 7 points, points 0 to 2 go one each and points 3
                // to 6 are spread at random.
                for (int i = kvp.Value.Count; i < _dailyInteractions[clientType].Count; i++)
                {
                    kvp.Value[Random.Range(0, kvp.Value.Count)].AddInteraction(_dailyInteractions[clientType][i]);
                }

                // Only the first villager of each client type gets true.
                bool isFirst = true;
                foreach (Villager villager in kvp.Value)
                {
                    villager.SetSpeedAndTimes(isFirst);
                    isFirst = false;
                }
            }
        }

        // With an empty street, one Young villager still walks the day and takes every Young
        // interaction, including the bonus points PrepareInteractions asked for with a count of 1.
        if (StreetManager.TotalPeople == 0)
        {
            EClientType clientType = EClientType.Young;
            Villager villager = VillagersManager.SpawnVillager(clientType);
            _dailyVillagers[clientType].Add(villager);

            for (int i = 0; i < _dailyInteractions[clientType].Count; i++)
            {
                villager.AddInteraction(_dailyInteractions[clientType][i]);
            }

            villager.SetSpeedAndTimes(true);
        }
    }

    private void PrepareHiddenObjects()
    {
        List<HiddenObjectSpot> availableHiddenObjectSpots = new List<HiddenObjectSpot>(StreetManager.HiddenObjectSpots);
        // Removing the previous spot keeps it from being chosen again; the bounds check skips the
        // removal when the stored index is out of the spot list's range.
        if (_lastHiddenObjectSpotIndex >= 0 && _lastHiddenObjectSpotIndex < StreetManager.HiddenObjectSpots.Count)
        {
            availableHiddenObjectSpots.RemoveAt(_lastHiddenObjectSpotIndex);
        }

        int index = Random.Range(0, availableHiddenObjectSpots.Count);
        HiddenObjectSpot spot = availableHiddenObjectSpots[index];
        // Maps the index in the shortened list back to the full list. For example, if spot 2 was
        // removed and index 2 is picked, it refers to spot 3, so 3 is stored; picking index 1
        // stays 1.
        _lastHiddenObjectSpotIndex = index + (_lastHiddenObjectSpotIndex >= 0 && index >= _lastHiddenObjectSpotIndex ? 1 : 0);

        HiddenObject hiddenObject = Instantiate(_hiddenObjectPrefab, _hiddenObjectsHolder);
        hiddenObject.Initialize(spot.Point.position, spot.SpriteOrder);
    }

    private void PrepareBikes()
    {
        _bikeTimes.Clear();

        // The integer Random.Range excludes its maximum, so the +1 gives between 0 and the rounded
        // people share inclusive; for example, 10 people at 0.3 gives 3, so 0 to 3 bikes. The
        // daily event bonus is then added using this base count.
        int bikesCount = MissionParameters.IsBikeActive ? Random.Range(0, Mathf.RoundToInt(StreetManager.TotalPeople * GameParameters.MaxBikePerPeople) + 1) : 0;
        bikesCount += DailyEventsManager.GetBikesBonus(bikesCount);

        for (int i = 0; i < bikesCount; i++)
        {
            // Bikes only start within the first 90% of the day.
            _bikeTimes.Add(Random.Range(0, GameParameters.DayDuration * 0.9f));
        }

        _bikeTimes.Sort();
    }

    private void PrepareCats()
    {
        _catTimes.Clear();

        // The cat count is not random: beauty satisfaction times the per-beauty factor, rounded.
        int catsCount = MissionParameters.IsCatActive ? Mathf.RoundToInt(SatisfactionManager.SatisfactionBeauty * GameParameters.MaxCatsPerBeautySatisfaction) : 0;
        catsCount += DailyEventsManager.GetCatsBonus(catsCount);

        for (int i = 0; i < catsCount; i++)
        {
            // Cat spawn times stay before the last 15 seconds of the day.
            _catTimes.Add(Random.Range(0, GameParameters.DayDuration - 15));
        }

        _catTimes.Sort();
    }

    public static void SpawnTrash(Vector3 position)
    {
        // Parented under the trash holder so that CurrentTrashCount counts it and CleanTrash
        // removes it.
        Trash trash = Instantiate(Instance._trashPrefab, Instance._trashHolder);
        trash.transform.position = position;
        trash.Initialize();
    }

    private void CleanTrash()
    {
        foreach (Transform child in _trashHolder)
        {
            Destroy(child.gameObject);
        }
    }

    private void UpdateBikes()
    {
        // At most one bike spawns per frame; if several times have passed, they spawn on
        // consecutive frames.
        if (_bikeTimes.Count > 0 && _timer >= _bikeTimes[0])
        {
            _bikeTimes.RemoveAt(0);

            StreetPath path = StreetManager.BikePaths[Random.Range(0, StreetManager.BikePaths.Length)];

            // Every mission uses the first bike prefab except Mission5, which picks one at random.
            Bike bikePrefab = _bikePrefabs[0];

            if (MissionParameters.CurrentMissionName == EMissionName.Mission5)
            {
                bikePrefab = _bikePrefabs[Random.Range(0, _bikePrefabs.Length)];
            }

            Bike bike = Instantiate(bikePrefab, path.Point1Transform.position, Quaternion.identity);
            bike.Initialize(path.Point2Transform);
        }
    }

    private void UpdateCats()
    {
        if (_catTimes.Count > 0 && _timer >= _catTimes[0])
        {
            _catTimes.RemoveAt(0);

            // Start and goal doors are picked independently and may be the same door. When there
            // is no entry, the scheduled time is still consumed and no cat appears.
            List<Transform> catDoors = new List<Transform>(StreetManager.CatEntries);

            if (catDoors.Count > 0)
            {
                Vector3 catPosition = catDoors[Random.Range(0, catDoors.Count)].position;
                Vector3 goalPosition = catDoors[Random.Range(0, catDoors.Count)].position;

                Cat catPrefab = _catPrefabs[Random.Range(0, _catPrefabs.Length)];

                Cat cat = Instantiate(catPrefab, catPosition, Quaternion.identity);
                cat.Initialize(goalPosition);
            }
        }
    }
}
