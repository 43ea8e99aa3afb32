/*
 * Runs the management phase between days: a UI screen plus one window at a time (upgrade, recipe
 * shop, selection shop, services or demolition) for a single building, with the camera locked on
 * it. The building is kept in a static field, and each Manage method first stops managing the
 * previous one. While a window is open, any camera move attempt ends management through
 * TriedToMoveEvent. The new-building and start-day buttons hide while a window is open and are
 * recomputed by RefreshButtons. Leaving through either button ends management and changes the game
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using static SoundsParameters;

public class ManagementManager : Singleton<ManagementManager>
{
    private const string ANIMATOR_BOOL_HIDE_BUTTON_NEWBUILDING = "HideNewBuildingButton";
    private const string ANIMATOR_BOOL_HIDE_BUTTON_STARTDAY = "HideStartDayButton";

    [SerializeField] private GameObject _UIScreen;
    [SerializeField] private Animator _animator;

    [Header("Windows")]
    [SerializeField] private UpgradeWindow _upgradeWindow;
    [SerializeField] private ShopRecipeManagementWindow _shopRecipeManagementWindow;
    [SerializeField] private ShopSelectionManagementWindow _shopSelectionManagementWindow;
    [SerializeField] private ServiceManagementWindow _serviceManagementWindow;
    [SerializeField] private DemolitionWindow _demolitionWindow;

    [Header("Buttons")]
    [SerializeField] private Button _newBuildingButton;
    [SerializeField] private Button _startDayButton;

    /// <summary>
    /// Null when no building window is open. StopManagingBuilding uses it to decide whether to play
    /// the close sound.
    /// </summary>
    private static Building _managedBuilding;
    /// <summary>
    /// Makes the automatic opening of today's placed building happen only once per day. NewDay
    /// resets it.
    /// </summary>
    private static bool _hasManagedPlacedBuilding;

    protected override void Awake()
    {
        base.Awake();

        // Every window starts inactive, so the Manage methods and StopManagingBuilding can rely on
        // only the window they activate being visible.
        _UIScreen.SetActive(false);
        _upgradeWindow.gameObject.SetActive(false);
        _shopRecipeManagementWindow.gameObject.SetActive(false);
        _shopSelectionManagementWindow.gameObject.SetActive(false);
        _serviceManagementWindow.gameObject.SetActive(false);
        _demolitionWindow.gameObject.SetActive(false);
    }

    public static void NewDay()
    {
        _hasManagedPlacedBuilding = false;
    }

    public static void StartManagement()
    {
        _instance._UIScreen.SetActive(true);

        foreach (Building building in StreetManager.Buildings)
        {
            building.RefreshSigns();
        }

        // On the first management after placing a building today, that building's window opens by
        // itself. A building that is both shop and service gets the shop window first, and the
        // second call then closes it for the services window.
        if( !_hasManagedPlacedBuilding && GameManager.HasPlacedBuildingToday && StreetManager.LastPlacedBuilding != null)
        {
            if (StreetManager.LastPlacedBuilding.IsShop)
            {
                ManageShop(StreetManager.LastPlacedBuilding);
            }
            if (StreetManager.LastPlacedBuilding.IsServiceBuilding)
            {
                ManageServices(StreetManager.LastPlacedBuilding);
            }
            _hasManagedPlacedBuilding = true;
        }

        RefreshButtons();
    }

    /// <summary>
    /// The order is: hide the screen, end management on each building, close the HUD panels, and
    /// only then change the game state.
    /// </summary>
    private void EndManagement(EGameState nextState)
    {
        _instance._UIScreen.SetActive(false);

        foreach (Building building in StreetManager.Buildings)
        {
            building.StopManagement();
        }

        HUDManager.CloseAllPanelsPlease();

        GameManager.ChangeState(nextState);
    }

    public static void ManageUpgrades(Building building)
    {
        // Stopping the previous building first removes its camera-event subscription, so the
        // handler below is registered only once.
        if (_managedBuilding != null)
        {
            StopManagingBuilding();
        }

        _managedBuilding = building;
        _managedBuilding.StopManagement();

        CameraMover.MoveAndLock(building.CenterPosition);

        _instance._upgradeWindow.gameObject.SetActive(true);
        _instance._upgradeWindow.Initialize(building.UpgradableBuilding);

        // Any attempt to move the camera from now on closes this window through OnCameraTryMove.
        CameraMover.TriedToMoveEvent += OnCameraTryMove;

        SoundsManager.PlaySound(ESoundName.MenuOpen);

        HideButtons();
        HUDManager.CloseAllPanelsPlease();
    }

    public static void ManageShop(Building building)
    {
        if (!building.IsShop)
        {
            Debug.LogError("Trying to start Shop Management on a non shop building");
        }

        if (_managedBuilding != null)
        {
            StopManagingBuilding();
        }

        _managedBuilding = building;
        _managedBuilding.StopManagement();

        CameraMover.MoveAndLock(building.CenterPosition);

        if (building.IsShop)
        {
            // Only ShopRecipe and ShopSelection have windows. Another shop type opens no window
            // but still locks the camera.
            if (building.Shop is ShopRecipe shopRecipe)
            {
                _instance._shopRecipeManagementWindow.gameObject.SetActive(true);
                _instance._shopRecipeManagementWindow.Initialize(shopRecipe);
                
            }
            else if (building.Shop is ShopSelection shopSelection)
            {
                _instance._shopSelectionManagementWindow.gameObject.SetActive(true);
                _instance._shopSelectionManagementWindow.Initialize(shopSelection);
            }
        }

        CameraMover.TriedToMoveEvent += OnCameraTryMove;

        SoundsManager.PlaySound(ESoundName.MenuOpen);

        HideButtons();
        HUDManager.CloseAllPanelsPlease();
    }

    public static void ManageServices(Building building)
    {
        if (!building.IsServiceBuilding)
        {
            Debug.LogError("Trying to start Service Management on a non service building");
        }

        if (_managedBuilding != null)
        {
            StopManagingBuilding();
        }

        _managedBuilding = building;
        _managedBuilding.StopManagement();

        CameraMover.MoveAndLock(building.CenterPosition);

        _instance._serviceManagementWindow.gameObject.SetActive(true);
        _instance._serviceManagementWindow.Initialize();

        CameraMover.TriedToMoveEvent += OnCameraTryMove;

        SoundsManager.PlaySound(ESoundName.MenuOpen);

        HideButtons();
        HUDManager.CloseAllPanelsPlease();
    }

    public static void StartDemolishingBuilding(Building building)
    {

        if (_managedBuilding != null)
        {
            StopManagingBuilding();
        }

        _managedBuilding = building;
        _managedBuilding.StopManagement();

        CameraMover.MoveAndLock(building.CenterPosition);

        _instance._demolitionWindow.gameObject.SetActive(true);
        _instance._demolitionWindow.Initialize(building);

        CameraMover.TriedToMoveEvent += OnCameraTryMove;

        SoundsManager.PlaySound(ESoundName.MenuOpen);

        HideButtons();
        HUDManager.CloseAllPanelsPlease();
    }

    public static void StopManagingBuilding()
    {
        // Can be called with nothing managed: it still unlocks the camera, hides every window,
        // unsubscribes (removing a handler that is not attached does nothing to a C# event) and
        // refreshes signs and buttons.
        CameraMover.Unlock();

        _instance._upgradeWindow.gameObject.SetActive(false);
        _instance._shopRecipeManagementWindow.gameObject.SetActive(false);
        _instance._shopSelectionManagementWindow.gameObject.SetActive(false);
        _instance._serviceManagementWindow.gameObject.SetActive(false);
        _instance._demolitionWindow.gameObject.SetActive(false);

        CameraMover.TriedToMoveEvent -= OnCameraTryMove;

        foreach (Building building in StreetManager.Buildings)
        {
            building.RefreshSigns();
        }

        // Only the close sound depends on a building having been managed, so clicks with nothing
        // open stay silent.
        if (_managedBuilding != null)
        {
            _managedBuilding = null;
            
            SoundsManager.PlaySound(ESoundName.MenuClose);
        }

        RefreshButtons();
    }

    public static void RefreshButtons()
    {
        // Since && binds tighter than ||, the button hides when a building was placed today
        // outside sandbox-builder mode, or when the street has 40 or more buildings. For example,
        // in sandbox builder with 40 buildings it still hides.
        HideButtonNewBuilding(GameManager.HasPlacedBuildingToday && !MissionParameters.IsSandboxBuilder || StreetManager.Buildings.Count >= 40);

        // Start day hides on an empty street, or on Mission1 day 1 until the first building is
        // placed.
        HideButtonStartDay(StreetManager.Buildings.Count == 0 || MissionParameters.CurrentMissionName == EMissionName.Mission1 && GameManager.Day == 1 && !GameManager.HasPlacedBuildingToday);
    }

    public static void HideButtons()
    {
        HideButtonNewBuilding(true);
        HideButtonStartDay(true);
    }

    private static void HideButtonNewBuilding(bool status)
    {
        // Interactability and the animator bool always change together, so a hidden button can't
        // be clicked during its hide animation.
        _instance._newBuildingButton.interactable = !status;
        _instance._animator.SetBool(ANIMATOR_BOOL_HIDE_BUTTON_NEWBUILDING, status);
    }

    private static void HideButtonStartDay(bool status)
    {
        _instance._startDayButton.interactable = !status;
        _instance._animator.SetBool(ANIMATOR_BOOL_HIDE_BUTTON_STARTDAY, status);
    }

    private static void OnCameraTryMove()
    {
        StopManagingBuilding();
    }

    public void OnStartDayButtonClicked()
    {
        // Management is stopped first, so the window closes, the camera unlocks and the event
        // subscription is dropped before the state changes.
        StopManagingBuilding();
        EndManagement(EGameState.Daytime);
    }

    public void OnStopManagingBuildingClicked()
    {
        StopManagingBuilding();
    }

    public void OnNewBuildingButtonClicked()
    {
        StopManagingBuilding();
        EndManagement(EGameState.BuildingSelection);
    }
}
