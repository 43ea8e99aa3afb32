/*
 * Gathers everything one mission needs into a single editor asset. This covers menu and
 * intro/outro art and text, dialogue sequences, toggles for optional systems, satisfaction tuning,
 * objectives, daily events, and the client types, buildings and services available. Hints, unlock
 * popups, music, the street's look and the save data a new run starts from are here too. Every
 * member is a read-only property over a serialized field, so the asset is only changed in the
 * editor.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Mission/Mission Data")]
public class MissionData : ScriptableObject
{
    public Sprite ImageLocked => _imageLocked;
    public Sprite ImageStart => _imageStart;
    public Sprite ImageEnd => _imageEnd;

    /// <summary>
    /// Three separate dialogue sequences for the mission's intro, outro and tutorial, each an
    /// ordered array.
    /// </summary>
    public DialogueInfo[] IntroDialogue => _introDialogue;
    public DialogueInfo[] OutroDialogue => _outroDialogue;
    public DialogueInfo[] TutoDialogue => _tutoDialogue;
    public string MenuDescription => _menuDescription;

    public string IntroName => _introName;
    public string IntroMission => _introMission;
    public string IntroOptional => _introOptional;

    /// <summary>
    /// Amount of trash per villager; default 0.2.
    /// </summary>
    public float TrashPerVillager => _trashPerVillager;
    public bool IsBikeActive => _isBikeActive;
    public bool IsCatActive => _isCatActive;
    public bool IsThoughtSaveActive => _isThoughtSaveActive;
    /// <summary>
    /// Shop count used for full diversity satisfaction; default 2.
    /// </summary>
    public int MaxShopsForFullDiversitySatisfaction => _maxShopsForFullDiversitySatisfaction;

    public ObjectiveData[] Objectives => _objectives;
    public DailyEventData[] DailyEvents => _dailyEvents;
    /// <summary>
    /// Fixed-day daily events, kept apart from the general DailyEvents pool.
    /// </summary>
    public DailyEventsFixedDayData[] DailyEventsFixedDays => _dailyEventsFixedDays;
    /// <summary>
    /// The client types, buildings and services listed here are the ones this mission offers.
    /// </summary>
    public ClientTypeData[] ClientTypesData => _clientTypesData;
    public BuildingData[] BuildingsData => _buildingsData;
    public ServiceData[] ServicesData => _servicesData;
    public string[] DailyHints => _dailyHints;
    public PopupUnlockData[] UnlockPopups => _unlockPopups;
    public MusicTrack[] MusicTracks => _musicTracks;
    public EStreetPavementColor PavementColor => _pavementColor;
    public EStreetTreeColor TreeColor => _treeColor;
    public EStreeDecorationType DecorationType => _decorationType;
    public MissionDefaultSave DefaultSaveData => _defaultSaveData;

    [Header("MenuInfo")]
    [SerializeField] private Sprite _imageLocked;
    [TextArea(1, 2)][SerializeField] private string _menuDescription;

    [Header("Dialogue")]
    [SerializeField] private DialogueInfo[] _introDialogue;
    [SerializeField] private DialogueInfo[] _outroDialogue;
    [SerializeField] private DialogueInfo[] _tutoDialogue;

    [Header("Mission Intro Outro")]
    [SerializeField] private Sprite _imageStart;
    [SerializeField] private Sprite _imageEnd;

    [SerializeField] private string _introName;
    [TextArea(1, 2)][SerializeField] private string _introMission;
    [TextArea(1, 2)][SerializeField] private string _introOptional;

    [Header("Active Systems")]
    [SerializeField] private float _trashPerVillager = 0.2f;
    [SerializeField] private bool _isBikeActive;
    [SerializeField] private bool _isCatActive;
    [SerializeField] private bool _isThoughtSaveActive;

    [Header("Satisfaction")]
    [SerializeField] private int _maxShopsForFullDiversitySatisfaction = 2;


    [Header("Objectives")]
    [SerializeField] private ObjectiveData[] _objectives;

    [Header("DailyEvents")]
    [SerializeField] private DailyEventData[] _dailyEvents;
    [SerializeField] private DailyEventsFixedDayData[] _dailyEventsFixedDays;

    [Header("Client Types")]
    [SerializeField] private ClientTypeData[] _clientTypesData;

    [Header("Buildings")]
    [SerializeField] private BuildingData[] _buildingsData;

    [Header("Services")]
    [SerializeField] private ServiceData[] _servicesData;

    [Header("Hints")]
    [TextArea(1, 2)][SerializeField] private string[] _dailyHints;

    [Header("Unlock Popups")]
    [SerializeField] private PopupUnlockData[] _unlockPopups;

    [Header("Music")]
    [SerializeField] private MusicTrack[] _musicTracks;

    [Header("Street Look")]
    [SerializeField] private EStreetPavementColor _pavementColor;
    [SerializeField] private EStreetTreeColor _treeColor;
    [SerializeField] private EStreeDecorationType _decorationType;

    [Header("Starting Save Data")]
    [SerializeField] private MissionDefaultSave _defaultSaveData;
}
