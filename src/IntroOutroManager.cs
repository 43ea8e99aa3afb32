/*
 * Shows the full-screen panels that frame a mission (intro, sandbox intro, win outro, lose outro)
 * and turns their buttons into game flow changes. Initialize must run first: it fills every text
 * and image from MissionParameters and hides all four panels. ShowIntro puts the game in the Intro
 * state and picks one panel. The buttons then start the first day, move on to the daily report,
 * load the next mission or the menu, or restart the current mission with its default save.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class IntroOutroManager : Singleton<IntroOutroManager>
{
    [Header("Intro")]
    [SerializeField] private GameObject _introPanel;
    [SerializeField] private Image _introImage;
    [SerializeField] private TMP_Text _introNumberText;
    [SerializeField] private TMP_Text _introNameText;
    [SerializeField] private TMP_Text _introLoreText;
    [SerializeField] private TMP_Text _introMissionText;
    [SerializeField] private TMP_Text _introOptionalText;

    [Header("Outro Win")]
    [SerializeField] private GameObject _outroWinPanel;
    [SerializeField] private Image _outroWinImage;
    [SerializeField] private TMP_Text _outroNumberText;
    [SerializeField] private TMP_Text _outroNameText;
    [SerializeField] private TMP_Text _outroDaysText;
    [SerializeField] private TMP_Text _outroMissionText;
    [SerializeField] private TMP_Text _outroOptionalText;
    [SerializeField] private Image _outroMissionCheck;
    [SerializeField] private Image _outroOptionalCheck;
    [SerializeField] private TMP_Text _outroContinueText;

    [Header("Outro Lose")]
    [SerializeField] private GameObject _outroLosePanel;
    [SerializeField] private TMP_Text _outroLoseMissionText;
    [SerializeField] private TMP_Text _outroLoseOptionalText;

    [Header("Sandbox Intro")]
    [SerializeField] private GameObject _introSandboxPanel;

    /// <summary>
    /// True while any of the four panels is active in the hierarchy, so other systems can tell that
    /// a full-screen panel is covering the game.
    /// </summary>
    public static bool IsShowingSomething => _instance._introPanel.activeInHierarchy || _instance._outroWinPanel.activeInHierarchy || _instance._outroLosePanel.activeInHierarchy || _instance._introSandboxPanel.activeInHierarchy;

    public static void Initialize()
    {
        _instance.InitializeSelf();
    }

    private void InitializeSelf()
    {
        _introImage.sprite = MissionParameters.ImageStart;
        _outroWinImage.sprite = MissionParameters.ImageEnd;
        _introNumberText.text = MissionParameters.CurrentMissionNumber;
        _introNameText.text = MissionParameters.IntroName;
        _introLoreText.text = MissionParameters.MenuDescription;
        _introMissionText.text = MissionParameters.IntroMission;
        _introOptionalText.text = MissionParameters.IntroOptional;

        _outroNumberText.text = MissionParameters.CurrentMissionNumber;
        _outroNameText.text = MissionParameters.IntroName;
        _outroMissionText.text = MissionParameters.IntroMission;
        _outroOptionalText.text = MissionParameters.IntroOptional;
        // Matches OnNextMissionButtonClicked, where Mission5 leads to the end menu instead of
        // another mission.
        _outroContinueText.text = MissionParameters.CurrentMissionName == EMissionName.Mission5? "Say Goodbye" : "Next Mission";

        _outroLoseMissionText.text = MissionParameters.IntroMission;
        _outroLoseOptionalText.text = MissionParameters.IntroOptional;

        _introPanel.SetActive(false);
        _outroWinPanel.SetActive(false);
        _outroLosePanel.SetActive(false);
        _introSandboxPanel.SetActive(false);
    }

    public static void ShowIntro()
    {
        // The state is set to Intro before a panel is chosen, so OnContinueButtonClicked later
        // starts the first day even when the win outro is shown from here.
        GameManager.SetStateWithoutChange(EGameState.Intro);

        if (MissionParameters.IsSandbox)
        {
            _instance._introSandboxPanel.SetActive(true);
            return;
        }

        // A mission whose objectives are already complete goes straight to the win outro instead
        // of the intro.
        if (ObjectivesManager.IsMissionDone)
        {
            ShowOutroWin();
            return;
        }

        _instance._introPanel.SetActive(true);
    }

    public static void ShowOutroWin()
    {
        _instance.RefreshOutroWin();

        _instance._outroWinPanel.SetActive(true);
    }

    /// <summary>
    /// The main mission check always shows "yes", since this panel only appears on a win; only the
    /// optional check and the completion day vary.
    /// </summary>
    private void RefreshOutroWin()
    {
        _instance._outroDaysText.text = $"{ObjectivesManager.CompletionDay}";
        _outroMissionCheck.sprite = UIParameters.CheckMissionYes;
        _outroOptionalCheck.sprite = ObjectivesManager.IsOptionalDone ? UIParameters.CheckMissionOptionalYes : UIParameters.CheckMissionOptionalNo;
    }

    /// <summary>
    /// Needs no refresh, because its texts were set once in InitializeSelf.
    /// </summary>
    public static void ShowOutroLose()
    {
        _instance._outroLosePanel.SetActive(true);
    }

    public void OnStartButtonClicked()
    {
        _introPanel.SetActive(false);
        _introSandboxPanel.SetActive(false);
        GameManager.FirstDay();
    }

    public void OnContinueButtonClicked()
    {
        _introPanel.SetActive(false);
        _outroWinPanel.SetActive(false);
        _outroLosePanel.SetActive(false);
        _introSandboxPanel.SetActive(false);

        // From Intro this starts the first day and from Daytime it moves on to the daily report.
        // In any other state the click only hides the panels.
        if (GameManager.GameState == EGameState.Intro)
        {
            GameManager.FirstDay();
        }
        else if (GameManager.GameState == EGameState.Daytime)
        {
            GameManager.ChangeState(EGameState.DailyReport);
        }
    }

    public void OnNextMissionButtonClicked()
    {
        if (MissionParameters.CurrentMissionName == EMissionName.Mission5)
        {
            SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_MENU_END);
            return;
        }

        // Each mission leads to the next. Any name not listed, including one outside Mission1 to
        // Mission4, falls back to Mission1.
        EMissionName newMission = MissionParameters.CurrentMissionName switch
        {
            EMissionName.Mission1 => EMissionName.Mission2,
            EMissionName.Mission2 => EMissionName.Mission3,
            EMissionName.Mission3 => EMissionName.Mission4,
            EMissionName.Mission4 => EMissionName.Mission5,
            _ => EMissionName.Mission1
        };

        MissionParameters.SetMission(newMission);
        // The default save is loaded before the scene loads, so the next mission starts fresh
        // instead of reusing this mission's data.
        SaveManager.LoadDefaultMissionSave();
        SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_GAME);
    }

    public void OnMenuButtonClicked()
    {
        // Progress is saved before leaving, unlike restart and next mission, which load a default
        // save instead.
        SaveManager.SaveMission();
        SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_MENU);
    }

    public void OnRestartButtonClicked()
    {
        // Setting the same mission again and loading its default save throws away the current
        // progress before the game scene reloads.
        MissionParameters.SetMission(MissionParameters.CurrentMissionName);
        SaveManager.LoadDefaultMissionSave();
        SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_GAME);
    }
}
