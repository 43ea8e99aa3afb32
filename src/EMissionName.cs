/// <summary>
/// Mission identifiers: None, five numbered missions and two sandbox modes.
/// </summary>
public enum EMissionName
{
    None,
    Mission1,
    Mission2,
    Mission3,
    Mission4,
    Mission5,
    SandboxBuilder,
    SandboxPlanner
}
