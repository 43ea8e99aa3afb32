/*
 * Acts as the hub for one placed building: it exposes its optional components (customization,
 * upgrades, a shop, a service role), keeps a beauty score and a resident count per client type,
 * and drives the four management signs shown over it. Initialize must run before anything reads
 * Data or CenterPosition, since both depend on the stored BuildingData. LoadSave and
 * PrepareSaveData round-trip state by delegating to the customization and upgrade components and
 * to whichever Shop subtype is attached. The button handlers pass the building to
 * ManagementManager or switch the game into customization.
 */
using System.Collections.Generic;
using UnityEngine;

public class Building : MonoBehaviour
{
    [SerializeField] private GameObject _upgradeSign;
    [SerializeField] private GameObject _settingsSign;
    [SerializeField] private GameObject _customizationSign;
    [SerializeField] private GameObject _demolishSign;
    
    [Header("Interaction Points")]
    [SerializeField] private ExitPoint[] _exitPoints;
    [SerializeField] private InteractionPoint[] _bonusInteractionPoints;

    [Header("Bird Points")]
    [SerializeField] private Transform[] _birdPoints;
    
    [Header("Hidden Objects")]
    [SerializeField] private HiddenObjectSpot[] _hiddenObjectsSpots;

    [Header("Components")]
    [SerializeField] private CustomizableBuilding _customizableBuilding;
    [SerializeField] private UpgradableBuilding _upgradableBuilding;
    [SerializeField] private Shop _shop;
    [SerializeField] private ServiceBuilding _serviceBuilding;
    
    [Header("Inner References")]
    [SerializeField] private Animator _animator;
    [SerializeField] private SpritesOrderer _spritesOrderer;
    [SerializeField] private Canvas _canvas;

    private BuildingData _data;
    private int _beauty;
    /// <summary>
    /// Resident count per client type; LoadSave fills one entry per existing client type, and
    /// AddPeople creates missing entries at zero.
    /// </summary>
    private readonly Dictionary<EClientType, int> _people = new();

    public BuildingData Data => _data;
    public CustomizableBuilding CustomizableBuilding => _customizableBuilding;
    public UpgradableBuilding UpgradableBuilding => _upgradableBuilding;

    public bool IsShop => _shop != null;
    public Shop Shop => _shop;
    public bool IsServiceBuilding => _serviceBuilding != null;
    public ServiceBuilding ServiceBuilding => _serviceBuilding;

    /// <summary>
    /// Offsets the pivot 1.5 units up, then back along the (-1, -1/√3) isometric axis by 0.6 slot
    /// widths; with position (0, 0) and SlotWidth 2 this gives about (-1.2, 0.81).
    /// </summary>
    public Vector2 CenterPosition => (Vector2)transform.position 
                                   + Vector2.up * 1.5f
                                   + new Vector2(-1, -1/Mathf.Sqrt(3f)) * _data.SlotWidth * 0.6f;

    public ExitPoint[] ExitPoints => _exitPoints;
    public InteractionPoint[] BonusInteractionPoints => _bonusInteractionPoints;
    public HiddenObjectSpot[] HiddenObjectsSpots => _hiddenObjectsSpots;
    public Transform[] BirdPoints => _birdPoints;
    
    public int Beauty => _beauty;
    public Dictionary<EClientType, int> People => _people;

    /// <summary>
    /// Hides every sign, initializes the customization and upgrade components and binds the canvas
    /// to the main camera; it does not set Data, so CenterPosition still needs Initialize.
    /// </summary>
    public void InitializePreview()
    {
        _upgradeSign.SetActive(false);
        _settingsSign.SetActive(false);
        _customizationSign.SetActive(false);
        _demolishSign.SetActive(false);
        
        _customizableBuilding.Initialize();
        _upgradableBuilding.Initialize();

        _canvas.worldCamera = Camera.main;
    }
    
    public void Initialize(BuildingData data)
    {
        _data = data;

        // The shop is initialized only when a Shop component is attached and the data really is
        // ShopData; otherwise it is left untouched.
        if (IsShop && _data is ShopData shopData)
        {
            Shop.Initialize(shopData);
        }
        
        // Each call shifts every hidden-object spot's sprite order by the orderer's Delta, so a
        // second call would shift them again.
        for (int i = 0; i < _hiddenObjectsSpots.Length; i++)
        {
            _hiddenObjectsSpots[i].SpriteOrder += _spritesOrderer.Delta;
        }
    }
    
    public void LoadSave(BuildingSaveData data)
    {
        _customizableBuilding.LoadSave(data.CustomizableBuildingSaveData);
        _upgradableBuilding.LoadSave(data.UpgradableBuildingSaveData);
        // Only the save part matching the attached Shop subtype is applied; a building without a
        // shop ignores both.
        if (_shop != null)
        {
            if (_shop is ShopRecipe shopRecipe)
            {
                shopRecipe.LoadSave(data.ShopRecipeSaveData);
            }
        }
        if (_shop != null)
        {
            if (_shop is ShopSelection shopSelection)
            {
                shopSelection.LoadSave(data.ShopSelectionSaveData);
            }
        }
        
        _beauty = data.Beauty;
        // Clearing first makes the loaded keys exactly GameData.ExistingClientTypes, whatever was
        // counted before.
        _people.Clear();
        foreach (EClientType clientType in GameData.ExistingClientTypes)
        {
            _people[clientType] = data.GetPeopleCount(clientType);
        }
    }

    public BuildingSaveData PrepareSaveData()
    {
        // Both shop save objects start empty so the save never holds null for them; the matching
        // subtype overwrites its own below.
        BuildingSaveData data = new()
        {
            BuildingType = _data.BuildingType,
            Beauty = _beauty,
            People = new List<PeopleSaveData>(),
            CustomizableBuildingSaveData = _customizableBuilding.PrepareSaveData(),
            UpgradableBuildingSaveData = _upgradableBuilding.PrepareSaveData(),
            ShopRecipeSaveData = new ShopRecipeSaveData(),
            ShopSelectionSaveData = new ShopSelectionSaveData(),
        };

        foreach (KeyValuePair<EClientType, int> people in _people)
        {
            PeopleSaveData peopleData = new()
            {
                ClientType = people.Key,
                People = people.Value,
            };
            
            data.People.Add(peopleData);
        }

        if (IsShop)
        {
            if (_shop is ShopRecipe shopRecipe)
            {
                data.ShopRecipeSaveData = shopRecipe.PrepareSaveData();
            }
        }
        
        if (IsShop)
        {
            if (_shop is ShopSelection shopSelection)
            {
                data.ShopSelectionSaveData = shopSelection.PrepareSaveData();
            }
        }

        return data;
    }
    
    public void AddBeauty(int value)
    {
        _beauty += value;
    }

    public void AddPeople(EClientType clientType, int value)
    {
        // Missing types start at zero, since += on a missing dictionary key would throw
        // KeyNotFoundException.
        if (!_people.ContainsKey(clientType))
        {
            _people[clientType] = 0;
        }

        _people[clientType] += value;
    }

    /// <summary>
    /// With Young 2 and Old 0 this leaves Young 1 and Old 1 and returns true; with no Young entry
    /// or zero Young it changes nothing and returns false.
    /// </summary>
    public bool TryYoungBecomesOld()
    {
        if (!_people.ContainsKey(EClientType.Young) || _people[EClientType.Young] == 0)
        {
            return false;
        }

        AddPeople(EClientType.Young, -1);
        AddPeople(EClientType.Old, 1);
        return true;
    }

    public void RefreshSigns()
    {
        // Every sign needs management state; the demolish sign also needs the recycling service
        // and, outside sandbox missions, a building that is not a service building.
        _upgradeSign.SetActive(GameManager.GameState == EGameState.Management && _upgradableBuilding.CanOpenUpgradePanel);
        _settingsSign.SetActive(GameManager.GameState == EGameState.Management && (IsShop || IsServiceBuilding));
        _customizationSign.SetActive(GameManager.GameState == EGameState.Management && ServicesManager.IsServiceActive(EServiceName.Custo));
        _demolishSign.SetActive(GameManager.GameState == EGameState.Management && ServicesManager.IsServiceActive(EServiceName.Recycling) && (!IsServiceBuilding || MissionParameters.IsSandbox));
    }

    public void StopManagement()
    {
        _upgradeSign.SetActive(false);
        _settingsSign.SetActive(false);
        _customizationSign.SetActive(false);
        _demolishSign.SetActive(false);
        
        _animator.SetBool("IsHovered", false);
    }
    
    private void StartCustomization()
    {
        // Every building on the street, this one included, drops its signs and hover state before
        // the state changes, so no management sign stays visible during customization.
        foreach (var building in StreetManager.Buildings)
        {
            building.StopManagement();
        }
        
        ManagementManager.HideButtons();

        GameManager.SetStateWithoutChange(EGameState.BuildingCustomization);
        BuildingCustomizationManager.StartBuildingCustomization(this);
    }

    /// <summary>
    /// Moves along the isometric axis (1, 1/√3): a distance of 3 adds (3, about 1.73) to the
    /// position; negative distances move the opposite way.
    /// </summary>
    public void MoveUp(float distance)
    {
        transform.position += new Vector3(distance, distance / Mathf.Sqrt(3), 0);
    }
    
    
    
    #region Buttons
    
    public void OnUpgradeButtonClicked()
    {
        ManagementManager.ManageUpgrades(this);
    }

    public void OnShopButtonClicked()
    {
        ManagementManager.ManageShop(this);
    }
    
    public void OnServiceButtonClicked()
    {
        ManagementManager.ManageServices(this);
    }
    
    public void OnCustomizationButtonClicked()
    {
        StartCustomization();
        GameStatsManager.RegisterRepaint();
    }
    
    public void OnDemolishButtonClicked()
    {
        ManagementManager.StartDemolishingBuilding(this);
    }
    
    #endregion
    
    #region Interface

    public void OnButtonMouseEnter()
    {
        _animator.SetBool("IsHovered", true);
    }
    
    public void OnButtonMouseExit()
    {
        _animator.SetBool("IsHovered", false);
    }

    #endregion
}
