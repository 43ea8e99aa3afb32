/*
 * Payloads for the popup queue; PopupManager picks which content to show from each object's
 * runtime subclass.
 */
using UnityEngine;

public abstract class PopupData { }

public class PopupShopHintData : PopupData
{
    public ShopHintData ShopHintData;
}

public class PopupDailyNewsData : PopupData
{
    public DailyEventData DailyEventData;
}

[System.Serializable]
public class PopupUnlockData : PopupData
{
    public Sprite Sprite;
    public string Title;
    [TextArea(2, 3)]
    public string Description;
}
