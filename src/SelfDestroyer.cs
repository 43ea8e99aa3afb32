/*
 * Destroys the whole GameObject carrying this component, not just the component itself.
 */
using UnityEngine;

public class SelfDestroyer : MonoBehaviour
{
    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
