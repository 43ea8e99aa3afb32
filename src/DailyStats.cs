/*
 * Holds one day's statistics as a serializable value: satisfaction, people, money, activity and
 * shop figures, plus a hint string and a saved-thoughts list that is created on first save.
 */
using System.Collections.Generic;

[System.Serializable]
public struct DailyStats
{
    public SatisfactionStats Satisfaction;
    public PeopleStats People;
    public MoneyStats Money;
    public ActivitiesStats Activities;
    public ShopsStats Shops;
    public string DailyHint;
    public List<Thought> SavedThoughts;

    public bool IsThoughtSaved(Thought thought)
    {
        if (SavedThoughts == null)
            return false;

        foreach (var savedThought in SavedThoughts)
        {
            // A thought counts as saved only when shop id, text and client type all match; any
            // other Thought fields are ignored.
            if (savedThought.ShopId == thought.ShopId && savedThought.Text == thought.Text && savedThought.ClientType == thought.ClientType)
                return true;
        }

        return false;
    }

    /// <summary>
    /// No duplicate check is made here, and since DailyStats is a struct, the list created below is
    /// only seen by the copy this method runs on.
    /// </summary>
    public void SaveThought(Thought thought)
    {
        if (SavedThoughts == null)
            SavedThoughts = new List<Thought>();

        SavedThoughts.Add(thought);
    }

    public List<Thought> GetSavedThoughts(string shopId)
    {
        // Returns a fresh empty list rather than null, so callers can iterate without checking.
        if (SavedThoughts == null)
            return new List<Thought>();

        List<Thought> shopSavedThoughts = new List<Thought>();
        foreach (var savedThought in SavedThoughts)
        {
            if (savedThought.ShopId == shopId)
                shopSavedThoughts.Add(savedThought);
        }

        return shopSavedThoughts;
    }
}
