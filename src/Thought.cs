/*
 * Serializable value pairing a villager's thought text with its preview theme, client type and
 * shop id.
 */
using System;

[Serializable]
public struct Thought
{
    public string VillagerName;
    public string Text;
    public EThoughtPreviewTheme Theme;
    public EClientType ClientType;
    public string ShopId;

    /// <summary>
    /// Text comes first here, unlike the field order, so positional callers must follow this
    /// parameter order.
    /// </summary>
    public Thought(
        string text, 
        EThoughtPreviewTheme theme, 
        string villagerName,
        EClientType clientType,
        string shopId)
    {
        VillagerName = villagerName;
        Text = text;
        Theme = theme;
        ClientType = clientType;
        ShopId = shopId;
    }
}
