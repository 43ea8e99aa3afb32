/*
 * A mission objective asset holding a type, an amount, a building type, a client type, constraint
 * and optional flags and a description, all exposed through read-only properties.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "Mission/Objective Data")]
public class ObjectiveData : ScriptableObject
{
    [SerializeField] EObjectiveType _type;
    [SerializeField] int _intParameter;
    [SerializeField] EBuildingType _buildingTypeParameter;
    [SerializeField] EClientType _clientTypeParameter;
    [SerializeField] bool _isConstraint = false;
    [SerializeField] bool _isOptional = false;
    [SerializeField][TextArea(1, 3)] string _description;

    public EObjectiveType Type => _type;
    public int IntParameter => _intParameter;
    public EBuildingType BuildingTypeParameter => _buildingTypeParameter;
    public EClientType ClientTypeParameter => _clientTypeParameter;
    public bool IsConstraint => _isConstraint;
    public bool IsOptional => _isOptional;
    public string Description => _description;
}
