/*
 * Lists flag values CustomizableBuilding requires or rejects to show this part.
 */
using UnityEngine;

public class BuildingPart : MonoBehaviour
{
    public CustomizationFlagIndex[] Flags;
    public CustomizationFlagIndex[] RejectedFlags;
}
