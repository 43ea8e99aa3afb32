/// <summary>
/// Service identifiers, with Waste as the default value 0.
/// </summary>
public enum EServiceName
{
    Waste,
    Recipe,
    Custo,
    Recycling
}
