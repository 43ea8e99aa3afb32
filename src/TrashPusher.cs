/*
 * Hands out its fallback positions in round-robin order, so with three transforms successive calls
 * return 0, 1, 2, 0, and so on.
 */
using UnityEngine;

public class TrashPusher : MonoBehaviour
{
    [SerializeField] private Transform[] _fallbackPositions;

    private int _nextIndex;
        
    public Vector3 GetNewPosition()
    {
        Vector3 position = _fallbackPositions[_nextIndex].position;

        _nextIndex++;
        if (_nextIndex >= _fallbackPositions.Length) _nextIndex = 0;

        return position;
    }
}
