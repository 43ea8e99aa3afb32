/*
 * Static helpers that create the money or recycle effect prefab as a child of the configured
 * canvas transform and place it at the given position. The Vector2 becomes a Vector3 with z of 0
 * when assigned to transform.position.
 */
using UnityEngine;

public class FXManager : Singleton<FXManager>
{
    [Header("References")]
    [SerializeField] private Transform _canvasTransform;

    [Header("Prefabs")]
    [SerializeField] private GameObject _moneyFXPrefab;
    [SerializeField] private GameObject _recycleFXPrefab;

    public static void SpawnMoneyFX(Vector2 position)
    {
        GameObject newFX = Instantiate(Instance._moneyFXPrefab, Instance._canvasTransform);
        newFX.transform.position = position;
    }

    public static void SpawnRecycleFX(Vector2 position)
    {
        GameObject newFX = Instantiate(Instance._recycleFXPrefab, Instance._canvasTransform);
        newFX.transform.position = position;
    }
}
