/*
 * Tracks which of the mission's services are switched on, in a static dictionary saved with the
 * mission data. Initialize has to run before LoadSave: it clears the dictionary and turns every
 * service listed in MissionParameters off, and LoadSave then overwrites only the services found in
 * the save.
 */
using System.Collections.Generic;

public class ServicesManager : Singleton<ServicesManager>
{
    private static readonly Dictionary<EServiceName, bool> _isServiceActive = new Dictionary<EServiceName, bool>();

    public static void Initialize()
    {
        _isServiceActive.Clear();

        foreach (ServiceData service in MissionParameters.ServicesData) _isServiceActive[service.Name] = false;
    }

    public static void LoadSave()
    {
        ServicesManagerSaveData servicesManagerSaveData = SaveManager.MissionSaveData.ServicesManagerSaveData;

        // A save without a status list leaves every service at the value Initialize gave it.
        if (servicesManagerSaveData.ServicesStatus != null)
            foreach (ServiceStatusSaveData serviceStatusSaveData in servicesManagerSaveData.ServicesStatus)
                _isServiceActive[serviceStatusSaveData.Service] = serviceStatusSaveData.Status;
    }

    public static ServicesManagerSaveData PrepareSaveData()
    {
        ServicesManagerSaveData servicesManagerSaveData = new ServicesManagerSaveData
        {
            ServicesStatus = new List<ServiceStatusSaveData>()
        };

        foreach (KeyValuePair<EServiceName, bool> service in _isServiceActive)
        {
            ServiceStatusSaveData serviceStatusSaveData = new ServiceStatusSaveData
            {
                Service = service.Key,
                Status = service.Value
            };
            servicesManagerSaveData.ServicesStatus.Add(serviceStatusSaveData);
        }

        return servicesManagerSaveData;
    }

    public static void SetServiceStatus(EServiceName service, bool status)
    {
        // The indexer adds a service that is not yet present, so a service outside
        // MissionParameters.ServicesData is also saved from then on.
        _isServiceActive[service] = status;
    }

    public static bool IsServiceActive(EServiceName service)
    {
        // A service with no entry counts as inactive.
        return _isServiceActive.ContainsKey(service) && _isServiceActive[service];
    }
}
