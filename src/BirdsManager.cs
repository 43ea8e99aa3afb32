/*
 * Spawns birds at random intervals, each flying a diagonal path through a randomly chosen
 * registered perch point. Perch points live in a static list that other code fills through
 * AddBirdPoint and RemoveBirdPoint. Initialize clears that list and zeroes the timer, so a spawn
 * is attempted on the next Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class BirdsManager : Singleton<BirdsManager>
{
    [SerializeField] private Bird[] _birdPrefabs;
    [SerializeField] private float _birdTimeMin = 5f;
    [SerializeField] private float _birdTimeMax = 30f;

    private static readonly List<Transform> _birdPoints = new();
    private float _timer;

    public static void Initialize()
    {
        _birdPoints.Clear();
        _instance._timer = 0f;
    }
    
    public static void AddBirdPoint(Transform birdPoint)
    {
        _birdPoints.Add(birdPoint);
    }

    public static void RemoveBirdPoint(Transform birdPoint)
    {
        _birdPoints.Remove(birdPoint);
    }

    private void Update()
    {
        _timer -= Time.deltaTime;
        if (_timer <= 0f)
        {
            SpawnBird();
            _timer = Random.Range(_birdTimeMin, _birdTimeMax);
        }
    }

    private void SpawnBird()
    {
        // With no perch points no bird is made, but Update still restarts the timer.
        if (_birdPoints.Count == 0) return;
        
        Vector3 pausePoint = _birdPoints[Random.Range(0, _birdPoints.Count)].position;
        Vector3 startPoint = new();
        startPoint.x = StreetManager.NextBuildingPosition.x - 30f;
        // Start and end lie on a 30-degree line through the perch (slope 1/√3). For example, a
        // start 10 units left of the perch sits 10/√3 ≈ 5.77 below it.
        startPoint.y = pausePoint.y - (pausePoint.x - startPoint.x) / Mathf.Sqrt(3f);
        Vector3 endPoint = new();
        endPoint.x = 20f;
        endPoint.y = pausePoint.y + (endPoint.x - pausePoint.x) / Mathf.Sqrt(3f);
        
        Bird bird = Instantiate(_birdPrefabs[Random.Range(0, _birdPrefabs.Length)], transform);
        bird.transform.position = startPoint;
        bird.Initialize(pausePoint, endPoint);
    }
}
