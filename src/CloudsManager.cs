/*
 * Keeps clouds drifting across the sky. Start places one slow cloud at x = -15, and Update spawns
 * another every _cloudTimer seconds, 30 units left of the next building position. Each cloud gets
 * a random prefab, a uniform random scale and a random speed, then moves and removes itself.
 */
using UnityEngine;

public class CloudsManager : MonoBehaviour
{

    [SerializeField] private Cloud[] _cloudPrefabs;
    [SerializeField] private float _cloudTimer = 2f;
    [SerializeField] private float _cloudScaleMin = 0.5f;
    [SerializeField] private float _cloudScaleMax = 1f;
    [SerializeField] private float _cloudYMin;
    [SerializeField] private float _cloudYMax = 5f;
    [SerializeField] private float _cloudSpeedMin = 5f;
    [SerializeField] private float _cloudSpeedMax = 5f;
    
    private float _timer;
    
    private void Start()
    {
        Vector3 cloudScale = Random.Range(_cloudScaleMin, _cloudScaleMax) * Vector3.one;
        Cloud cloud = Instantiate(_cloudPrefabs[Random.Range(0, _cloudPrefabs.Length)], transform);
        cloud.transform.localScale = cloudScale;
        cloud.transform.position = new Vector3(-15f, 0, 0);
        cloud.Initialize(0.25f);
    }

    private void Update()
    {
        // _timer starts at 0, so the first spawn happens on the first frame.
        _timer -= Time.deltaTime;
        if (_timer <= 0f)
        {
            SpawnCloud();
            _timer = _cloudTimer;
        }
    }

    private void SpawnCloud()
    {
        Vector3 cloudScale = Random.Range(_cloudScaleMin, _cloudScaleMax) * Vector3.one;
        float cloudPosX = StreetManager.NextBuildingPosition.x - 30f;
        // The base height x/√3 puts spawn points on the same slope the clouds travel along, so the
        // random offset chooses which parallel lane a cloud follows. For example, x = -30 gives
        // about -17.3 plus an offset between _cloudYMin and _cloudYMax.
        float cloudPosY = cloudPosX / Mathf.Sqrt(3) + Random.Range(_cloudYMin, _cloudYMax);
        float cloudSpeed = Random.Range(_cloudSpeedMin, _cloudSpeedMax);
        
        Cloud cloud = Instantiate(_cloudPrefabs[Random.Range(0, _cloudPrefabs.Length)], transform);
        cloud.transform.localScale = cloudScale;
        cloud.transform.position = new Vector3(cloudPosX, cloudPosY, 0);
        cloud.Initialize(cloudSpeed);
    }
}
