/*
 * Keeps the street's row of buildings, and the state derived from them, in static fields:
 * building, exit point, bonus point and hidden spot lists, people counts per client type, and
 * beauty. Buildings sit end to end along a diagonal, and their summed slot widths decide where the
 * next one goes. Placing goes through a preview that AddPreviewedBuilding then registers, charges
 * and scores; loading registers directly through AddBuildingOnLoad; destroying refunds,
 * unregisters and shifts the later buildings. Initialize resets the lists and width and seeds the
 * two street exits, and LoadSave then adds to that state.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class StreetManager : Singleton<StreetManager>
{
    // STATIC ----
    private static readonly List<Building> _buildings = new List<Building>();
    private static readonly Dictionary<EClientType, int> _people = new Dictionary<EClientType, int>();
    private static readonly List<ExitPoint> _exitPoints = new List<ExitPoint>();
    private static readonly List<InteractionPoint> _buildingBonusInteractionPoints = new List<InteractionPoint>();
    private static readonly List<HiddenObjectSpot> _hiddenObjectSpots = new List<HiddenObjectSpot> ();
    private static float _totalBuildingWidth;
    /// <summary>
    /// Advances by one for every building created, whether preview or loaded, so each gets a
    /// sorting base _spritesOrderDelta higher than the last, e.g. 0, 10, 20 with the default delta.
    /// </summary>
    private static int _nextBuildingSpriteOrder = 0;

    public static int Beauty => _beauty;
    private static int _beauty;
    public static Dictionary<EClientType, int> People => _people;
    public static int TotalPeople => _totalPeople;
    private static int _totalPeople;

    /// <summary>
    /// Each unit of placed width moves the next slot by (-1, -0.577) from the first building point,
    /// e.g. a total width of 3 gives an offset of (-3, -1.73).
    /// </summary>
    public static Vector2 NextBuildingPosition => _instance._firstBuildingPoint.position + (_totalBuildingWidth * new Vector3(-1, -0.57735026f, 0));

    /// <summary>
    /// Fixed offset from the next slot: up 1.4, plus 1.68 times (-1.2, -0.577), which comes to
    /// about (-2.02, 0.43) in total.
    /// </summary>
    public static Vector2 PreviewedBuildingCenterPosition => NextBuildingPosition + (Vector2.up * 1.4f) + (new Vector2(-1.2f,-0.5773502719402313f) * 2.8f * 0.6f);

    private static Building _previewedBuilding;
    private static BuildingData _previewedBuildingData;

    public static Building LastPlacedBuilding => _lastPlacedBuilding;
    private static Building _lastPlacedBuilding;

    public static List<Building> Buildings => _buildings;
    public static List<ExitPoint> ExitPoints => _exitPoints;
    public static List<HiddenObjectSpot> HiddenObjectSpots => _hiddenObjectSpots;

    public static StreetPath[] StreetPaths => _instance._streetPaths;
    public static StreetPath[] BikePaths => _instance._bikePaths;
    public static StreetPath CatPath => _instance._catPath;
    public static List<Transform> CatEntries => _instance._streetConstructor.GetCatEntries();

    /// <summary>
    /// Counts the preview's width while a preview exists, plus the end padding, e.g. 6 placed + 2
    /// previewed + 0.5 = 8.5.
    /// </summary>
    public static float TotalBuildingWidth => _totalBuildingWidth + (_previewedBuildingData != null ? _previewedBuildingData.SlotWidth : 0) + _instance._lastBuildingPadding;

    [SerializeField] private float _lastBuildingPadding = 0.5f;
    [SerializeField] private int _spritesOrderDelta = 10;

    [SerializeField] private Transform _firstBuildingPoint;

    [Header("Street Paths and exits")]
    [SerializeField] private StreetPath[] _streetPaths;
    [SerializeField] private StreetPath[] _bikePaths;
    [SerializeField] private StreetPath _catPath;

    [SerializeField] private ExitPoint _streetExitPoint1;
    [SerializeField] private ExitPoint _streetExitPoint2;


    [Header("Inner References")]

    [SerializeField] private StreetConstructor _streetConstructor;

    public static void Initialize()
    {
        _totalBuildingWidth = 0;
        _previewedBuilding = null;
        _previewedBuildingData = null;
        _lastPlacedBuilding = null;
        _buildings.Clear();
        _exitPoints.Clear();
        _buildingBonusInteractionPoints.Clear();
        _hiddenObjectSpots.Clear();
        // The two fixed street exits are re-added after the clear, so they stay in the list ahead
        // of any building exits appended during registration.
        _exitPoints.Add(_instance._streetExitPoint1);
        _exitPoints.Add(_instance._streetExitPoint2);
        _instance._streetConstructor.Initialize();
    }

    /// <summary>
    /// Shuffles by sorting on a random key and takes up to amount points; asking for more than
    /// exist returns all of them, and zero or less returns none.
    /// </summary>
    public static IEnumerable<InteractionPoint> GetBonusInteractionPoints(int amount)
        => _buildingBonusInteractionPoints.OrderBy(x => Random.value).Take(Mathf.Min(amount, _buildingBonusInteractionPoints.Count()));

    #region Save & Load

    public static void LoadSave()
    {
        StreetManagerSaveData saveData = SaveManager.MissionSaveData.StreetManagerSaveData;

        // Buildings are re-added in saved order, each at the running width of those before it,
        // which rebuilds the same layout.
        foreach (BuildingSaveData buildingSaveData in saveData.Buildings)
        {
            BuildingData buildingData = GameData.GetBuildingData(buildingSaveData.BuildingType);
            Building building = AddBuildingOnLoad(buildingData);
            building.LoadSave(buildingSaveData);
        }


        // Registration sets the last placed building, so it is cleared here and LastPlacedBuilding
        // is null after a load.
        _lastPlacedBuilding = null;
        _instance._streetConstructor.ConstructNeededPavement();
        _instance._streetConstructor.RefreshStreetElements();

        // Counts are rebuilt so every existing client type has a dictionary key; AddPeople and
        // DestroyBuilding index _people directly and would throw on a missing key.
        _people.Clear();
        _totalPeople = 0;
        foreach(EClientType clientType in GameData.ExistingClientTypes)
        {
            int count = saveData.GetPeopleCount(clientType);
            _people[clientType] = count;
            _totalPeople += count;
        }

        _beauty = saveData.Beauty;
    }

    private static Building AddBuildingOnLoad(BuildingData buildingData)
    {
        Building building = Instantiate(buildingData.Prefab, NextBuildingPosition, Quaternion.identity);
        // The load path skips previewing, but it still calls InitializePreview before Initialize,
        // the same order a placed preview goes through.
        building.GetComponent<SpritesOrderer>().ChangeSpritesOrder(_nextBuildingSpriteOrder * _instance._spritesOrderDelta);
        _nextBuildingSpriteOrder++;
        building.InitializePreview();
        building.Initialize(buildingData);
        RegisterBuilding(building);
        return building;
    }

    public static StreetManagerSaveData PrepareSaveData()
    {
        // People are written one entry per client type, and buildings in street order, with each
        // building serializing itself.
        StreetManagerSaveData streetManagerSaveData = new StreetManagerSaveData() { Beauty = _beauty, People = new List<PeopleSaveData>(), Buildings = new List<BuildingSaveData>() };

        foreach (KeyValuePair<EClientType, int> clientTypePeople in _people)
        {
            PeopleSaveData peopleSaveData = new PeopleSaveData() { ClientType = clientTypePeople.Key, People = clientTypePeople.Value };
            streetManagerSaveData.People.Add(peopleSaveData);
        }

        foreach (Building building in _buildings)
            streetManagerSaveData.Buildings.Add(building.PrepareSaveData());
        return streetManagerSaveData;
    }

    #endregion


    #region Beauty & People

    public static void AddBeauty(int beauty, Building building)
    {
        // Negative amounts are valid; DestroyBuilding passes one to take back a building's beauty.
        _beauty += beauty;
        building.AddBeauty(beauty);
        HUDManager.RefreshStats();
        AchievementsManager.CheckPeopleAndBeauty();
    }

    public static void AddPeople(int people, EClientType? preferredClientType, Building building)
    {
        // A fixed share of the new people, rounded down, goes to the preferred type, and 2 or
        // fewer all go to it. With a ratio of 0.5, for example, 5 people gives 2 preferred and 3
        // random, while 2 people gives 2 preferred.
        int preferredClientTypeCount = preferredClientType != null ? Mathf.FloorToInt(people * GameParameters.PreferredClientTypeFixedRatio) : 0;
        if (people <= 2 && preferredClientType != null)
            preferredClientTypeCount = people;
        for (int i = 0; i < people; i++)
        {

            if (i < preferredClientTypeCount)
            {
                _people[preferredClientType.Value]++;
                building.AddPeople(preferredClientType.Value, 1);
            }
            else
            {
                // Weighted pick: a random point within the total weight is reduced by each type's
                // weight until it reaches zero, e.g. weights 3 and 1 with a draw of 3.5 pass the
                // first (0.5 left) and pick the second. If none is reached, Young is used. The
                // total comes from VillagersManager.Initialize.
                float weight = Random.value * VillagersManager.TotalRandomNewPeopleWeight;
                EClientType randomType = EClientType.Young;
                foreach (ClientTypeData clientTypeData in MissionParameters.ClientTypesData)
                {
                    weight -= clientTypeData.RandomNewPeopleWeight;
                    if (weight <= 0)
                    {
                        randomType = clientTypeData.Name;
                        break;
                    }
                }
                _people[randomType]++;
                building.AddPeople(randomType, 1);
            }



                
        }
        _totalPeople += people;
        HUDManager.RefreshStats();
        AchievementsManager.CheckPeopleAndBeauty();
    }

    #endregion


    #region Building Preview & Add

    public static void PreviewBuilding(BuildingData buildingData)
    {
        // Replacing a preview destroys the old one, yet the sprite order counter still advances
        // for the new one.
        if (_previewedBuilding != null)
            Destroy(_previewedBuilding.gameObject);

        _previewedBuilding = Instantiate(buildingData.Prefab, NextBuildingPosition, Quaternion.identity);
        _previewedBuilding.InitializePreview();
        _previewedBuildingData = buildingData;
        _previewedBuilding.GetComponent<SpritesOrderer>().ChangeSpritesOrder(_nextBuildingSpriteOrder * _instance._spritesOrderDelta);
        _nextBuildingSpriteOrder++;

        // Pavement is rebuilt because TotalBuildingWidth now includes the preview's width.
        _instance._streetConstructor.ConstructNeededPavement();
    }

    public static void StopBuildingPreview()
    {
        // Requires a current preview; clearing the data shrinks TotalBuildingWidth back before the
        // pavement is rebuilt.
        Destroy(_previewedBuilding.gameObject);
        _previewedBuilding = null;
        _previewedBuildingData = null;
        _instance._streetConstructor.ConstructNeededPavement();
    }

    public static void AddPreviewedBuilding()
    {
        if (_previewedBuilding == null)
            Debug.LogError("No previewed building when trying to add the previewed building");

        // Registering first lists the building and adds its width; then cost, beauty and people
        // are applied to it. Only after that is the preview cleared, so TotalBuildingWidth stops
        // counting it a second time as a preview.
        _previewedBuilding.Initialize(_previewedBuildingData);
        RegisterBuilding(_previewedBuilding);
        MoneyManager.ChangeMoney(-_previewedBuildingData.Cost);
        AddBeauty(_previewedBuildingData.Beauty, _previewedBuilding);
        AddPeople(_previewedBuildingData.People, _previewedBuildingData.PreferredClientType, _previewedBuilding);
        _previewedBuilding = null;
        _previewedBuildingData = null;
        
        _instance._streetConstructor.RefreshStreetElements();
        SoundsManager.PlaySound(ESoundName.Building);
    }

    #endregion

    private static void RegisterBuilding(Building building)
    {
        // Shared by loading and placing: adds the building to each optional lookup it provides
        // (shop, exits, bonus points, hidden spots, bird points), then extends the total width.
        _lastPlacedBuilding = building;

        _buildings.Add(building);
        if (building.IsShop)
            ShopsManager.AddShop(building.Shop);

        if (building.ExitPoints != null)
            _exitPoints.AddRange(building.ExitPoints);

        if (building.BonusInteractionPoints != null)
            _buildingBonusInteractionPoints.AddRange(building.BonusInteractionPoints);

        if (building.HiddenObjectsSpots != null)
            _hiddenObjectSpots.AddRange(building.HiddenObjectsSpots);


        if (building.BirdPoints != null)
            foreach (Transform birdPoint in building.BirdPoints)
                BirdsManager.AddBirdPoint(birdPoint);

        _totalBuildingWidth += building.Data.SlotWidth;
    }

    public static void DestroyBuilding(Building building)
    {
        MoneyManager.ChangeMoney(building.Data.RecyclingGains);
        SoundsManager.PlaySound(ESoundName.Money);
        SoundsManager.PlaySound(ESoundName.Recycle);
        FXManager.SpawnMoneyFX((Vector2)building.transform.position + Vector2.up);
        FXManager.SpawnRecycleFX(building.transform.position);

        // Undoes RegisterBuilding step by step before the object itself is destroyed.
        if (_lastPlacedBuilding == building)
            _lastPlacedBuilding = null;

        if (building.IsShop)
            ShopsManager.RemoveShop(building.Shop);

        if (building.ExitPoints != null)
            foreach (ExitPoint exitPoint in building.ExitPoints)
                _exitPoints.Remove(exitPoint);

        if (building.BonusInteractionPoints != null)
            foreach (InteractionPoint interactionPoint in building.BonusInteractionPoints)
                _buildingBonusInteractionPoints.Remove(interactionPoint);

        if (building.HiddenObjectsSpots != null)
            foreach (HiddenObjectSpot hiddenObjectSpot in building.HiddenObjectsSpots)
                _hiddenObjectSpots.Remove(hiddenObjectSpot);


        if (building.BirdPoints != null)
            foreach (Transform birdPoint in building.BirdPoints)
                BirdsManager.RemoveBirdPoint(birdPoint);

        // The building's own tally is subtracted per type; AddBeauty with the negated beauty then
        // also refreshes the HUD and the achievement check.
        foreach(KeyValuePair<EClientType,int> item in building.People)
        {
            _people[item.Key] -= item.Value;
            _totalPeople -= item.Value;
        }

        AddBeauty(-building.Beauty, building);

        // Every later building moves by the removed slot width to close the gap, e.g. removing a
        // width-2 building at index 1 of 4 moves indices 2 and 3 by 2. This must run before
        // Remove, since IndexOf needs the building still in the list.
        for (int i = _buildings.IndexOf(building) + 1; i < _buildings.Count; i++)
            _buildings[i].MoveUp(building.Data.SlotWidth);

        _totalBuildingWidth -= building.Data.SlotWidth;
        _buildings.Remove(building);
        _instance._streetConstructor.ConstructNeededPavement();
        _instance._streetConstructor.RefreshStreetElements();

        Destroy(building.gameObject);
    }
}
