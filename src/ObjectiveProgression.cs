/// <summary>
/// Objective progress result with value and total texts, a float progression and a less-than flag;
/// unlike its neighbours it is not marked Serializable.
/// </summary>
public struct ObjectiveProgression
{
    public bool HasProgression;
    public string ValueText;
    public string TotalText;
    public float Progression;
    public bool IsLessThan;
}
