/*
 * MonoBehaviour with an empty Update, so it does nothing per frame.
 */
using UnityEngine;

public class DebugManager : MonoBehaviour
{
    private void Update()
    {
    }
}
