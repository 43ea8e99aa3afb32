/*
 * Holds the game state, the current day and two flags, and sequences the game's phases. On Start
 * it loads the mission save if needed and initializes every manager. It then applies saved data
 * and opens with the intro dialogue on a first play, or goes straight to the intro otherwise. Each
 * day, NewDay increments the counter and plays the transition, whose end runs PostTransitionNewDay
 * to reset managers, switch to Management and save. ChangeState records the state, refreshes the
 * HUD and starts the matching phase.
 */
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    private static EGameState _gameState;

    private static bool _hasPlacedBuildingToday;
    private static bool _hasPlayedAlready;
    private static int _day;

    public static EGameState GameState
    {
        get
        {
            return _gameState;
        }
    }
    public static int Day
    {
        get
        {
            return _day;
        }
    }
    public static bool HasPlacedBuildingToday
    {
        get
        {
            return _hasPlacedBuildingToday;
        }
    }

    private void Start()
    {
        // Stays None until the first ChangeState or SetStateWithoutChange.
        _gameState = EGameState.None;
        LoadGame();
    }

    private void LoadGame()
    {
        // A save that is already loaded is kept. Otherwise the player's save is loaded and the
        // mission parameters are set from it before any manager initializes.
        if (!SaveManager.HasLoadedMissionSave)
        {
            SaveManager.LoadPlayerMissionSave();
            MissionParameters.SetMission(SaveManager.MissionSaveData.MissionName);
        }

        // GameData comes first; DaytimeManager.Initialize, for one, reads
        // GameData.ExistingClientTypes.
        GameData.Initialize();
        BirdsManager.Initialize();
        VillagersManager.Initialize();
        MoneyManager.Initialize();
        StreetManager.Initialize();
        ShopsManager.Initialize();
        DaytimeManager.Initialize();
        IntroOutroManager.Initialize();
        DailyStatsManager.Initialize();
        GameStatsManager.Initialize();
        DailyEventsManager.Initialize();
        ObjectivesManager.Initialize();
        ServicesManager.Initialize();
        HUDManager.Initialize();  
        SoundsManager.Initialize();      
        MusicManager.Initialize();
        ReportManager.Initialize();
        PopupManager.Initialize();
        DialogueManager.Initialize();

        // Every Initialize runs before any LoadSave, so saved values overwrite the fresh defaults;
        // for example, DailyStatsManager.LoadSave replaces the empty records its Initialize
        // created.
        LoadSave();

        MoneyManager.LoadSave();
        StreetManager.LoadSave();
        ShopsManager.LoadSave();
        ServicesManager.LoadSave();
        SatisfactionManager.LoadSave();
        ObjectivesManager.LoadSave();
        DailyStatsManager.LoadSave();
        GameStatsManager.LoadSave();

        HUDManager.Refresh();

        // _hasPlayedAlready comes from the save, read just above in LoadSave.
        if (!_hasPlayedAlready)
        {
            // The intro is passed as the callback, so it opens only after this delayed dialogue
            // closes.
            DialogueManager.StartDialogue(MissionParameters.IntroDialogue, IntroOutroManager.ShowIntro, true);
        }
        else
        {
            IntroOutroManager.ShowIntro();
        }
    }

    public static void LoadSave()
    {
        GameManagerSaveData saveData = SaveManager.MissionSaveData.GameManagerSaveData;

        _day = saveData.Day;
        _hasPlacedBuildingToday = saveData.HasPlacedBuildingToday;
        _hasPlayedAlready = saveData.HasPlayedAlready;
    }

    public static GameManagerSaveData PrepareSaveData()
    {
        return new GameManagerSaveData
        {
            Day = _day,
            HasPlacedBuildingToday = _hasPlacedBuildingToday,
            HasPlayedAlready = _hasPlayedAlready
        };
    }

    public static void FirstDay()
    {
        // Unlock popups are queued only on the first play of the mission; the flag goes into the
        // save, so they do not repeat.
        if(!_hasPlayedAlready)
        {
            foreach (PopupUnlockData popupData in MissionParameters.UnlockPopups)
            {
                PopupManager.QueuePopup(popupData);
            }

            _hasPlayedAlready = true;
        }

        ObjectivesManager.CheckObjectives();
        // The first day skips DayTransitionManager and goes straight to the post-transition setup.
        PostTransitionNewDay();
    }

    public static void NewDay()
    {
        _hasPlacedBuildingToday = false;
        // The day number is incremented before the transition screen displays it.
        _day++;

        // The rest of the new-day setup waits until DayTransitionManager.AnimatorTriggerNewDay
        // runs.
        DayTransitionManager.NewDay();
    }

    public static void PostTransitionNewDay()
    {
        DaytimeManager.NewDay();
        ManagementManager.NewDay();
        SatisfactionManager.NewDay();
        TimeManager.ChangeTimeSpeed(EdaytimeSpeedName.Normal);
        DailyEventsManager.ExecuteDailyEvent();
        PopupManager.ShowNextPopup();

        ChangeState(EGameState.Management);

        // Saves once per day, after the managers are reset and Management has started.
        SaveManager.SaveMission();

        HUDManager.SetUIActive();
        HUDManager.Refresh();
        HUDManager.SetDaytimeMode(false);
    }

    public static void ChangeState(EGameState newState)
    {
        _gameState = newState;
        // The HUD is refreshed before the new phase's start method runs.
        HUDManager.RefreshGameState();

        switch (newState)
        {
            case EGameState.BuildingSelection:
                BuildingSelectionManager.StartBuildingSelection();
                break;
            case EGameState.BuildingCustomization:
                BuildingCustomizationManager.StartBuildingCustomization(null);
                break;
            case EGameState.Management:
                ManagementManager.StartManagement();
                break;
            case EGameState.Daytime:
                DaytimeManager.StartDaytime();
                break;
            // States with no case here are only recorded and shown on the HUD.
            case EGameState.DailyReport:
                ReportManager.StartDailyReport();
                break;
        }
    }

    public static void SetStateWithoutChange(EGameState newState)
    {
        // Same as ChangeState but without running any phase's start method.
        _gameState = newState;
        HUDManager.RefreshGameState();
    }

    public static void LoseGame()
    {
        IntroOutroManager.ShowOutroLose();
    }

    public static void WinGame()
    {
        // Progress, including whether the optional objectives are done, is written and saved
        // globally before the win animation. The outro appears when the animation calls back.
        ProgressManager.SetMissionProgress(MissionParameters.CurrentMissionName, true, ObjectivesManager.IsOptionalDone);
        AchievementsManager.UnlockEndOfMissionAchievements();

        SaveManager.SaveGlobal();

        SoundsManager.PlaySound(ESoundName.WinMission, 1, 1);
        TimeManager.ChangeTimeSpeed(EdaytimeSpeedName.Normal);
        WinAnimationManager.StartAnimation(IntroOutroManager.ShowOutroWin);

    }

    public static void ConfirmBuildingSelection()
    {
        // Cleared again by NewDay and by AllowNewBuildingPlacement.
        _hasPlacedBuildingToday = true;
    }

    public static void AllowNewBuildingPlacement()
    {
        _hasPlacedBuildingToday = false;
        // Also returns the game to Management, which restarts that phase through ChangeState.
        ChangeState(EGameState.Management);
    }
}
