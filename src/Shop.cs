/*
 * Abstract base for a shop's daily economics. Each day RefreshDailyGrades caches a grade per
 * client type, and RefreshDailyValues derives client counts and money per client, then resets the
 * interaction-point cursor and the worker countdown. GetDailyInteractionPoints hands out
 * consecutive ShopPoints, cloning the initial set when they run out, and MakeTransaction settles
 * each visit. Subclasses supply grades, money, profit multipliers and price satisfaction.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Shop : MonoBehaviour
{
    private const string ANIMATOR_TRIGGER_VILLAGER_INTERACTION = "VillagerInteraction";

    [SerializeField] private Transform _shopPointsHolder;
    [SerializeField] private ShopPoint[] _initialShopPoints;
    [SerializeField] private Animator _animator;

    [Header("Tanuki Worker")]
    [SerializeField] private int _investigatorClientFrequency = 10;
    [SerializeField] private Transform _tanukiWorkerPoint;
    [SerializeField] private StreetStuffSpriteOrderer _tanukiWorkerPrefab;

    private readonly Dictionary<EClientType, int> _currentGrades = new();
    private readonly Dictionary<EClientType, int> _currentDailyClients = new();
    private readonly Dictionary<EClientType, int> _currentMoneyPerClient = new();
    
    private readonly List<ShopPoint> _shopPoints = new();
    
    private ShopData _data;
    /// <summary>
    /// Cursor into _shopPoints shared by all client types; reset in Initialize and
    /// RefreshDailyValues.
    /// </summary>
    private int _nextInteractionPointIndex;

    protected int _currentEfficiencyLevel;
    protected string _displayName;
    protected string _uniqueId;

    private int _nextInvestigatorClientsCount;
    
    public ShopData Data => _data;
    public int EfficiencyLevel => _currentEfficiencyLevel;
    public string DisplayName => _displayName;
    public string UniqueId => _uniqueId;
    public Dictionary<EClientType, int> CurrentDailyClients => _currentDailyClients;
    public Dictionary<EClientType, int> CurrentMoneyPerClient => _currentMoneyPerClient;
    
    public virtual void Initialize(ShopData data)
    {
        _data = data;

        _currentGrades.Clear();
        _currentDailyClients.Clear();
        _currentMoneyPerClient.Clear();
        
        foreach (ShopPoint shopPoint in _initialShopPoints)
        {
            shopPoint.Initialize(this);
            _shopPoints.Add(shopPoint);
        }
        
        _currentEfficiencyLevel = _data.EfficiencyLevel;
        _nextInteractionPointIndex = 0;
    }

    public void RefreshDailyGrades()
    {
        foreach (EClientType clientType in GameData.ExistingClientTypes)
        {
            _currentGrades[clientType] = ComputeGrade(clientType);
        }
    }
    public void RefreshDailyValues()
    {
        foreach (EClientType clientType in GameData.ExistingClientTypes)
        {
            _currentDailyClients[clientType] = ComputeClients(clientType);
            _currentMoneyPerClient[clientType] = ComputeMoney(clientType);
        }

        _nextInteractionPointIndex = 0;

        // Integer Random.Range excludes the maximum, so with a frequency of 10 the countdown
        // starts at 0 to 9; a start of 0 or 1 spawns a worker on the first counted transaction.
        _nextInvestigatorClientsCount = Random.Range(0, _investigatorClientFrequency);
    }

    public void SetEfficiencyLevel(int newLevel)
    {
        _currentEfficiencyLevel = newLevel;
    }

    public void SetDisplayName(string newName)
    {
        _displayName = newName;
    }

    public void SetUniqueId(string newId)
    {
        _uniqueId = newId;
    }

    public int GetGrade(EClientType clientType)
    {
        // Grades are computed on first request if no daily refresh has filled this type yet; after
        // that the cached value is returned even if its inputs change.
        if (!_currentGrades.ContainsKey(clientType))
        {
            RefreshDailyGrades();
        }

        return _currentGrades[clientType];
    }
    
    public void MakeTransaction(InteractionPoint interaction, Villager villager)
    {
        // A payment negative enough to exceed current funds, such as -50 against 30, ends the
        // interaction with no money change; anything else is applied.
        if (_currentMoneyPerClient[villager.ClientType] < -MoneyManager.Money)
        {
            interaction.EndInteraction();
            return;
        }
        
        MoneyManager.ChangeMoney(_currentMoneyPerClient[villager.ClientType], true, false);
        FXManager.SpawnMoneyFX((Vector2)interaction.transform.position + Vector2.up);
        // Volume falls off with camera-to-villager distance over 4 units and rises with zoom: at
        // distance 2 and ZoomedRatio 0.8 it is 0.5 × 0.5 = 0.25.
        float sound = Mathf.Max(0f, (1 - Vector2.Distance(Camera.main.transform.position, villager.transform.position) / 4f) * Mathf.Max(0f, CameraMover.ZoomedRatio - 0.3f));
        SoundsManager.PlaySound(ESoundName.Money, sound);
        
        if (ServicesManager.IsServiceActive(EServiceName.Recipe))
        {
            _nextInvestigatorClientsCount--;
            if (_nextInvestigatorClientsCount <= 0)
            {
                Instantiate(_tanukiWorkerPrefab, _tanukiWorkerPoint).RefreshOrder();
                _nextInvestigatorClientsCount = _investigatorClientFrequency;
            }
        }
    }

    private int ComputeClients(EClientType clientType)
    {
        // No people of this type means no clients, except one Young client when the whole street
        // is empty.
        if (StreetManager.People[clientType] == 0)
        {
            return clientType == EClientType.Young && StreetManager.TotalPeople == 0 ? 1 : 0;
        }

        if (!IsBestInCategory(clientType))
        {
            // A shop not best for this type still gets one client unless it is best for some other
            // type.
            return IsBestInCategoryForAnyClientType() ? 0 : 1;
        }

        int grade = GetGrade(clientType);
        
        // Example: 9 people give 9/3 + 1 = 4; with both multipliers at 1, efficiency level 1 keeps
        // (2 + 1)/3 × 4 = 4, while level 4 doubles it to 8.
        float clients = StreetManager.People[clientType] / 3f + 1;
        clients *= GetProfitClientsMultiplier(clientType);
        clients *= GameData.GetClientTypeData(clientType).GetGradeClientsMultiplier(grade);
        clients *= (2 + EfficiencyLevel) / 3f;
        
        // Every other shop applies one factor, the same-type factor when it shares this building
        // type.
        foreach (Shop otherShop in ShopsManager.Shops)
        {
            if (otherShop != this)
            {
                clients *= otherShop.Data.BuildingType == _data.BuildingType ? GameParameters.SameShopClientsMultiplier : GameParameters.OtherShopClientsMultiplier;
            }
        }

        // The event bonus receives the rounded count; Mathf.RoundToInt rounds halves to even, so
        // 2.5 becomes 2.
        clients += DailyEventsManager.GetClientsBonus(_data.BuildingType, clientType, Mathf.RoundToInt(clients));
        
        return Mathf.RoundToInt(clients);
    }

    private bool IsBestInCategoryForAnyClientType()
    {
        foreach (EClientType clientType in GameData.ExistingClientTypes)
        {
            if (IsBestInCategory(clientType))
            {
                return true;
            }
        }
        return false;
    }
    
    public bool IsCountedInSatisfaction(EClientType clientType)
    {
        return IsBestInCategory(clientType) && (StreetManager.People[clientType] != 0 || (StreetManager.TotalPeople == 0 && clientType == EClientType.Young));
    }
    
    public bool IsBestInCategory(EClientType clientType)
    {
        // Ties count as best, so several equally graded shops can all be best in a category.
        return ShopsManager.GetBestGrade(_data.BuildingType, clientType) <= GetGrade(clientType);
    }
    
    public float GetGradeSatisfaction(EClientType clientType)
    {
        // Scales the grade so MaxShopGrade yields MaxSatisfactionShopGrade.
        return GameParameters.MaxSatisfactionShopGrade * GetGrade(clientType) / GameParameters.MaxShopGrade;
    }

    public List<InteractionPoint> GetDailyInteractionPoints(EClientType clientType)
    {
        List<InteractionPoint> list = new();
        
        // Example: 3 initial points, then 2 Young and 2 Old clients: Young gets points 0 and 1;
        // Old gets 2, then index 3 triggers three clones and gets 3, leaving the cursor at 4.
        for (int i = _nextInteractionPointIndex; i < _nextInteractionPointIndex + _currentDailyClients[clientType]; i++)
        {
            if (i >= _shopPoints.Count)
            {
                AddNewShopPoints();
            }
            list.Add(_shopPoints[i]);
        }

        _nextInteractionPointIndex += _currentDailyClients[clientType];
        return list;
    }

    private void AddNewShopPoints()
    {
        foreach (ShopPoint initialShopPoint in _initialShopPoints)
        {
            // Clones keep the original's world position and rotation; SetParent keeps world
            // position by default.
            ShopPoint shopPoint = Instantiate(initialShopPoint, initialShopPoint.transform.position, initialShopPoint.transform.rotation);
            shopPoint.transform.SetParent(_shopPointsHolder); 
            shopPoint.Initialize(this);
            _shopPoints.Add(shopPoint);
        }
    }

    public void LaunchInteractionAnimation()
    {
        _animator.SetTrigger(ANIMATOR_TRIGGER_VILLAGER_INTERACTION);
    }
    
    protected abstract int ComputeGrade(EClientType clientType);
    protected abstract int ComputeMoney(EClientType clientType);

    protected abstract float GetProfitClientsMultiplier(EClientType clientType);
    
    public abstract float GetPriceSatisfaction(EClientType clientType);
    
    /// <summary>
    /// The defaults return a new empty list on each call.
    /// </summary>
    public virtual List<EIngredientName> GetPerfectIngredients(EClientType clientType)
    {
        return new List<EIngredientName>();
    }

    public virtual List<EArticleName> GetPerfectArticles(EClientType clientType)
    {
        return new List<EArticleName>();
    }
}
