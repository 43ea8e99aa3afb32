/// <summary>
/// Client categories; Young, as 0, is the default value of an unset field of this type.
/// </summary>
public enum EClientType
{
    Young,
    Old,
    Yokai    
}
