/*
 * Empty component; Building only tests whether one is assigned.
 */
using UnityEngine;

public class ServiceBuilding : MonoBehaviour
{
    
}
