/// <summary>
/// Villager states; Invisible is 0, so an unset state field reads Invisible.
/// </summary>
public enum EVillagerState
{
    Invisible,
    Moving,
    Interacting,
    Discussing
}
