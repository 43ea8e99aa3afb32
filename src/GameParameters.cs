/*
 * Scene singleton that exposes designer-tuned gameplay constants through static read-only
 * properties, each reading the serialized field on _instance. The values cover day length, money
 * and satisfaction per daytime activity, the music threshold, shop client multipliers, grade and
 * satisfaction caps, satisfaction levels and the preferred client type ratio. Every property
 * dereferences _instance, so reading one while it is null throws.
 */
using UnityEngine;

public class GameParameters : Singleton<GameParameters>
{
  public const float XY_RATIO = 1.7320508f;
  
  [Header("Daytime")]
  [SerializeField] private float _dayBaseDuration = 10.0f;
  [SerializeField] private float _dayDurationBuildingBonus = 10.0f;
  /// <summary>
  /// This field has no initializer, so it stays 0 unless set in the inspector, and villagers then
  /// add nothing to day length.
  /// </summary>
  [SerializeField] private float _dayDurationVillagerBonus;

  [Header("Daytime Activities")]
  [SerializeField] private int _moneyPerBike = 10;
  [SerializeField] private int _moneyPerTanuki = 20;
  [SerializeField] private int _moneyPerTrash = 5;
  [SerializeField] private int _moneyPerCat = 10;
  [SerializeField] private int _satisfactionPerCat = 1;
  [SerializeField] private float _maxBikePerPeople = 0.2f;
  [SerializeField] private float _maxCatsPerBeautySatisfaction = 0.1f;

  [Header("Daytime Music")]
  [SerializeField] private int _musicExcitedThreshold = 20;

  [Header("Shops")]
  [SerializeField] private float _otherShopClientsMultiplier = 0.92f;
  [SerializeField] private float _sameShopClientsMultiplier = 0.85f;
  [SerializeField] private int _maxShopGrade = 10;
  [SerializeField] private int _articlesLikedCount = 3;
  [SerializeField] private int _maxSelectedArticles = 3;
  [SerializeField] private int _maxShopProfitPerSale = 19;
  [SerializeField] private float _maxSatisfactionBeautyPerClient = 30;
  [SerializeField] private float _maxBeautyRaw = 50.0f;
  [SerializeField] private float _maxSatisfactionBeautyRaw = 50.0f;
  [SerializeField] private float _maxSatisfactionShopDiversity = 10.0f;
  [SerializeField] private float _maxSatisfactionShopGrade = 30.0f;
  [SerializeField] private float _maxSatisfactionShopPrice = 10.0f;
  [Header("Satisfaction")]
  [Tooltip("Needs to be sorted increasing")]
  [SerializeField] private SatisfactionLevel[] _satisfactionLevels;

  [Header("Client Types")]
  [SerializeField] private float _preferredClientTypeFixedRatio = .5f;

  public static float DayDuration
  {
    get
    {
      // Day length grows linearly with street size: with the defaults, 3 buildings and the
      // villager bonus at 0, it is 10 + 10 × 3 + 0 × people = 40.
      return _instance._dayBaseDuration
        + _instance._dayDurationBuildingBonus * StreetManager.Buildings.Count
        + _instance._dayDurationVillagerBonus * StreetManager.TotalPeople;
    }
  }

  /// <summary>
  /// These are plain pass-throughs read from _instance on every access, so values changed on the
  /// instance at runtime are seen immediately.
  /// </summary>
  public static int MoneyPerBike => _instance._moneyPerBike;
  public static int MoneyPerTanuki => _instance._moneyPerTanuki;
  public static int MoneyPerTrash => _instance._moneyPerTrash;
  public static int MoneyPerCat => _instance._moneyPerCat;
  public static int SatisfactionPerCat => _instance._satisfactionPerCat;
  public static float MaxBikePerPeople => _instance._maxBikePerPeople;
  public static float MaxCatsPerBeautySatisfaction => _instance._maxCatsPerBeautySatisfaction;
  
  public static float OtherShopClientsMultiplier => _instance._otherShopClientsMultiplier;
  public static float SameShopClientsMultiplier => _instance._sameShopClientsMultiplier;
  /// <summary>
  /// Returns the serialized array itself, so callers share the array the instance holds, and
  /// changes made through it affect every reader.
  /// </summary>
  public static SatisfactionLevel[] SatisfactionLevels => _instance._satisfactionLevels;
  public static float MaxSatisfactionBeautyPerClient => _instance._maxSatisfactionBeautyPerClient;
  public static float MaxBeautyRaw => _instance._maxBeautyRaw;
  public static float MaxSatisfactionBeautyRaw => _instance._maxSatisfactionBeautyRaw;
  public static float MaxSatisfactionShopDiversity => _instance._maxSatisfactionShopDiversity;
  public static float MaxSatisfactionShopGrade => _instance._maxSatisfactionShopGrade;
  public static float MaxSatisfactionShopPrice => _instance._maxSatisfactionShopPrice;
  public static int MaxShopGrade => _instance._maxShopGrade;
  public static int ArticlesLikedCount => _instance._articlesLikedCount;
  public static int MaxSelectedArticles => _instance._maxSelectedArticles;
  public static int MaxShopProfitPerSale => _instance._maxShopProfitPerSale;

  public static float PreferredClientTypeFixedRatio => _instance._preferredClientTypeFixedRatio;



  public static int MusicExcitedThreshold => _instance._musicExcitedThreshold;
}
