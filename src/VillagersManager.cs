/*
 * Spawns and recycles villagers using one queue per client type. Spawning reuses a pooled villager
 * of that type when one is available, or else instantiates one, then places it at a random exit
 * point, parents it under the daily holder and gives it a random exit to reach. Deactivating moves
 * a villager back into its pool. Initialize also sums the client types' new-people weights that
 * StreetManager.AddPeople draws from.
 */
using Steamworks;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VillagersManager : Singleton<VillagersManager>
{
    // STATIC ---
    private static readonly Dictionary<EClientType, Queue<Villager>> _villagerPools = new Dictionary<EClientType, Queue<Villager>>();

    /// <summary>
    /// Counts only the appeared villagers among the daily holder's children, while
    /// RemainingVillagersCount counts every child, appeared or not.
    /// </summary>
    public static int CurrentVillagersCount => _instance._dailyVillagersHolder.GetComponentsInChildren<Villager>().Count(x => x.HasAppeared);
    public static int RemainingVillagersCount => _instance._dailyVillagersHolder.childCount;

    public static float TotalRandomNewPeopleWeight => _totalRandomNewPeopleWeight;
    private static float _totalRandomNewPeopleWeight;

    [Header("Holders")]
    [SerializeField] private Transform _dailyVillagersHolder;
    [SerializeField] private Transform _pooledVillagersHolder;

    public static void Initialize()
    {
        _villagerPools.Clear();
        _totalRandomNewPeopleWeight = 0;
        foreach(ClientTypeData clientTypeData in MissionParameters.ClientTypesData)
        {
            _villagerPools[clientTypeData.Name] = new Queue<Villager>();
            _totalRandomNewPeopleWeight += clientTypeData.RandomNewPeopleWeight;
        }
    }

    public static Villager SpawnVillager(EClientType type)
    {
        // Entry and exit are drawn independently, so they can be the same point, and the exit list
        // must not be empty.
        ExitPoint entryPoint = StreetManager.ExitPoints[Random.Range(0, StreetManager.ExitPoints.Count)];
        ExitPoint exitPoint = StreetManager.ExitPoints[Random.Range(0, StreetManager.ExitPoints.Count)];

        Villager villager;
        if(_villagerPools[type].Count > 0)
        {
            villager = _villagerPools[type].Dequeue();
            villager.transform.position = entryPoint.transform.position;
            villager.gameObject.SetActive(true);
        }
        else
        {
            villager = Instantiate(GameData.GetClientTypeData(type).Prefab, entryPoint.transform.position, Quaternion.identity);
            // FirstTimeInitialize runs only for new instances, while DailyInitialize below runs on
            // every spawn, pooled or new.
            villager.FirstTimeInitialize();
        }
        villager.DailyInitialize();
        villager.transform.SetParent(_instance._dailyVillagersHolder);
        villager.AddInteraction(exitPoint);

        return villager;
    }

    public static void DeactivateVillager(Villager villager)
    {
        villager.gameObject.SetActive(false);
        villager.transform.SetParent(_instance._pooledVillagersHolder);
        _villagerPools[villager.ClientType].Enqueue(villager);
    }
}
