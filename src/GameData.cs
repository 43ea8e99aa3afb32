/*
 * Builds lookup tables from the mission parameters. Initialize clears the static maps and refills
 * them from client types, buildings and services, and the getters read them by enum key. Display
 * names for ingredients and articles come from serialized arrays on the scene instance, searched
 * in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData : Singleton<GameData>
{
    [Header("Static Data")]
    [SerializeField] ArticleDisplayName[] _articleDisplayNames = null;
    [SerializeField] IngredientDisplayName[] _ingredientDisplayNames = null;
    /// <summary>
    /// These static tables outlive the instance, so Initialize clears them first to drop entries
    /// from earlier data.
    /// </summary>
    static readonly HashSet<EClientType> _existingClientTypes = new HashSet<EClientType>();
    static readonly Dictionary<EClientType, ClientTypeData> _clientTypesData = new Dictionary<EClientType, ClientTypeData>();
    static readonly Dictionary<EBuildingType, BuildingData> _buildingsData = new Dictionary<EBuildingType, BuildingData>();
    static readonly Dictionary<EServiceName, ServiceData> _servicesData = new Dictionary<EServiceName, ServiceData>();

    public static HashSet<EClientType> ExistingClientTypes => _existingClientTypes;

    public static void Initialize()
    {
        _existingClientTypes.Clear();
        _clientTypesData.Clear();
        _buildingsData.Clear();
        _servicesData.Clear();

        foreach (ClientTypeData clientType in MissionParameters.ClientTypesData)
        {
            _existingClientTypes.Add(clientType.Name);
            // A later entry with the same key replaces the earlier one in the map; the set ignores
            // duplicates.
            _clientTypesData[clientType.Name] = clientType;
        }
        
        foreach (BuildingData buildingData in MissionParameters.BuildingsData)
        {
            _buildingsData[buildingData.BuildingType] = buildingData;
        }

        foreach (ServiceData serviceData in MissionParameters.ServicesData)
        {
            _servicesData[serviceData.Name] = serviceData;
        }
    }

    public static ClientTypeData GetClientTypeData(EClientType clientType)
    {
        // Indexes directly, so an unknown client type throws KeyNotFoundException, whereas the
        // service lookup returns null.
        return _clientTypesData[clientType];
    }

    public static BuildingData GetBuildingData(EBuildingType buildingType)
    {
        return _buildingsData[buildingType];
    }

    public static ServiceData GetServiceData(EServiceName serviceType)
    {
        if (!_servicesData.ContainsKey(serviceType))
        {
            return null;
        }
        return _servicesData[serviceType];
    }

    public static bool HasService(EServiceName serviceType)
    {
        return _servicesData.ContainsKey(serviceType);
    }

    public static string GetIngredientDisplayName(EIngredientName ingredient)
    {
        foreach (IngredientDisplayName ingredientName in _instance._ingredientDisplayNames)
        {
            if (ingredient == ingredientName.Ingredient)
            {
                return ingredientName.DisplayName;
            }
        }
        // This fallback text is returned when no entry matches; when several match, the first one
        // wins.
        return "NO_NAME";
    }

    public static string GetArticleDisplayName(EArticleName article)
    {
        foreach (ArticleDisplayName articleName in _instance._articleDisplayNames)
        {
            if (article == articleName.Article)
            {
                return articleName.DisplayName;
            }
        }
        return "NO_NAME";
    }
}
