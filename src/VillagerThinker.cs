/*
 * Chooses and shows a villager's thought bubble. RefreshThought rebuilds a list of candidate lines
 * from where the villager has been or is going, and from street satisfaction, mission and service
 * state. It then picks one line at random, may show a small themed preview icon, may record shop
 * thoughts in daily stats, and updates the bubble text and save button. FirstTimeInitialize must
 * run first because it sets the name every thought carries. The preview and bubble exclude each
 * other: StartThought hides the preview, and StartPreview does nothing while the bubble is shown.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VillagerThinker : MonoBehaviour
{
    [Header("Thoughts")]
    [SerializeField] private GameObject _thoughtBubble = null;
    [SerializeField] private Image _clientTypeIcon = null;
    [SerializeField] private TooltipOnHover _clientTypeTooltip = null;
    [SerializeField] private TMP_Text _nameText = null;
    [SerializeField] private TMP_Text _thoughtText = null;
    [SerializeField] private ThoughtSaveButton _saveButton = null;
    [Header("Preview")]
    [SerializeField] private GameObject _thoughtPreview = null;
    [SerializeField] private Image _thoughtPreviewIcon = null;
    [Header("Inner References")]
    [SerializeField] private Villager _villager = null;

    #region INITIALIZATIONS
    /// <summary>
    /// Picks a random name once from the client type data and shows it with the type icon and
    /// tooltip. Every later thought reuses this name, so calling RefreshThought before this leaves
    /// thoughts carrying a null name.
    /// </summary>
    public void FirstTimeInitialize()
    {
        ClientTypeData clientTypeData = _villager.ClientTypeData;
        _name = clientTypeData.GetRandomName();
        _nameText.text = _name;
        _clientTypeIcon.sprite = clientTypeData.Icon;
        _clientTypeTooltip.Refresh(clientTypeData.IconTooltip);
    }

    /// <summary>
    /// Hides both bubble and preview without choosing a thought; a new one comes from the next
    /// RefreshThought.
    /// </summary>
    public void DailyInitialize()
    {
        _thoughtBubble.SetActive(false);
        _thoughtPreview.SetActive(false);
    }
    #endregion

    #region THOUGHT
    /// <summary>
    /// Shows the full bubble in place of the preview. It reads _thought, so RefreshThought must
    /// have run at least once beforehand.
    /// </summary>
    public void StartThought()
    {
        StopPreview();
        _thoughtBubble.SetActive(true);
        RefreshThoughtUI();
    }

    /// <summary>
    /// Pushes the current thought to the save button and bubble text. It runs both when the bubble
    /// opens and after each new pick, so an open bubble updates in place.
    /// </summary>
    private void RefreshThoughtUI()
    {
        _saveButton.Refresh(_thought);
        _thoughtText.text = _thought.Text;
    }

    public void StopThought()
    {
        _thoughtBubble.SetActive(false);
    }

    /// <summary>
    /// Wraps the text in a Thought stamped with this villager's name and client type. shopId
    /// defaults to empty, which keeps the thought out of the saving step in RefreshThought.
    /// </summary>
    private void AddPossibleThought(string text, EThoughtPreviewTheme theme, string shopId = "")
    {
        _possibleThoughts.Add(new Thought(text, theme, _name, _villager.ClientType, shopId));
    }

    /// <summary>
    /// Rebuilds the candidate list from scratch on every call. Shop lines are used only when the
    /// previous interaction point was a shop; otherwise the villager reflects on the street, its
    /// mood and the missions.
    /// </summary>
    public void RefreshThought()
    {
        _possibleThoughts.Clear();

        if (_villager.PreviousInteractionPoint is ShopPoint previousShopPoint)
        {
            Shop shop = previousShopPoint.Shop;
            if (shop is ShopRecipe recipeShop)
            {
                // Yokai give only generic praise at recipe shops, never ingredient feedback.
                if (_villager.ClientType == EClientType.Yokai)
                {
                    AddPossibleThought($"I love <color=#{UIParameters.HexaEmphasis}>{shop.DisplayName}</color>.", recipeShop.Data.ThoughtRecipeTheme, recipeShop.UniqueId);
                    AddPossibleThought($"I just went to <color=#{UIParameters.HexaEmphasis}>{shop.DisplayName}</color>.\n What a great place!", recipeShop.Data.ThoughtRecipeTheme, recipeShop.UniqueId);
                }
                else
                {
                    // Adds one complaint for each ingredient whose amount differs from what this
                    // client type wants. For example, if 3 is wanted, a shop using 2 yields a
                    // "more" line, 4 yields a "less" line, and 3 yields nothing.
                    foreach ((EIngredientName ingredientName, int quantity) in recipeShop.IngredientsQuantity)
                    {
                        int recipeQuantity = recipeShop.GetRecipeIngredientCorrectAmount(_villager.ClientType, ingredientName);
                        if (quantity != recipeQuantity)
                        {
                            string opinionText = $"I just went to <color=#{UIParameters.HexaEmphasis}>{shop.DisplayName}</color>.\n";
                            if (quantity < recipeQuantity) opinionText += $"I would like <color=#{UIParameters.HexaEmphasis}>more {GameData.GetIngredientDisplayName(ingredientName)}</color> in their {recipeShop.Data.ProductName}.";
                            else if (quantity > recipeQuantity) opinionText += $"I would like <color=#{UIParameters.HexaEmphasis}>less {GameData.GetIngredientDisplayName(ingredientName)}</color> in their {recipeShop.Data.ProductName}.";
                            AddPossibleThought(opinionText, recipeShop.Data.ThoughtRecipeTheme, recipeShop.UniqueId);
                        }
                    }
                    // The list was cleared at the start, so a count of zero here means every
                    // ingredient matched, and the recipe is praised instead.
                    if (_possibleThoughts.Count == 0) AddPossibleThought($"The {recipeShop.Data.ProductName} at <color=#{UIParameters.HexaEmphasis}>{shop.DisplayName}</color> has the <color=#{UIParameters.HexaPositive}>perfect</color> recipe for me!", recipeShop.Data.ThoughtRecipeTheme, recipeShop.UniqueId);
                }

                string priceText;
                // Profit at or below the cheap max reads low, at or above the expensive min reads
                // expensive, and anything between reads fair. The cheap test comes first, so if
                // the two thresholds overlap, the low wording wins.
                if (recipeShop.ProductProfit <= _villager.ClientTypeData.RecipeProfitCheapMax) priceText = $"The price of the {recipeShop.Data.ProductName} at <color=#{UIParameters.HexaEmphasis}>{shop.DisplayName}</color> feels <color=#{UIParameters.HexaEmphasis}>low</color>. {_villager.ClientTypeData.CheapThought}";
                else if (recipeShop.ProductProfit >= _villager.ClientTypeData.RecipeProfitExpensiveMin) priceText = $"The price of the {recipeShop.Data.ProductName} at <color=#{UIParameters.HexaEmphasis}>{shop.DisplayName}</color> feels <color=#{UIParameters.HexaEmphasis}>expensive</color>. {_villager.ClientTypeData.ExpensiveThought}";
                else priceText = $"The price of the {recipeShop.Data.ProductName} at <color=#{UIParameters.HexaEmphasis}>{shop.DisplayName}</color> feels <color=#{UIParameters.HexaEmphasis}>fair</color>. {_villager.ClientTypeData.FairThought}";
                // Random.value lies between 0 and 1, so the price line is offered only about 45%
                // of the time.
                if (Random.value <= 0.45f) AddPossibleThought(priceText, EThoughtPreviewTheme.Price, recipeShop.UniqueId);
            }
            else if (shop is ShopSelection selectionShop)
            {
                // The liked count picks one of three wordings: 0 gives a "nothing liked" line,
                // exactly 3 gives "perfect", and any other count just reports the number.
                int boughtLiked = selectionShop.ComputeLikedCount(_villager.ClientTypeData.Name);
                string opinionText = $"I just went to <color=#{UIParameters.HexaEmphasis}>{shop.DisplayName}</color>.\n";
                if (boughtLiked == 0) opinionText += $"I found <color=#{UIParameters.HexaNegative}>nothing</color> I liked. I'll come back later!";
                else if (boughtLiked == 3) opinionText += $"I bought <color=#{UIParameters.HexaEmphasis}>{boughtLiked}</color> things I liked. this is <color=#{UIParameters.HexaPositive}>perfect</color>!";
                else opinionText += $"I bought <color=#{UIParameters.HexaEmphasis}>{boughtLiked}</color> things I liked!";
                AddPossibleThought(opinionText, selectionShop.Data.ThoughtRecipeTheme, selectionShop.UniqueId);

                // When this returns EArticleName.None, no article price line is added. Unlike the
                // recipe price line, this one has no random gate.
                EArticleName articleName = selectionShop.GetRandomBoughtArticle(_villager.ClientTypeData.Name);
                if (articleName != EArticleName.None)
                {
                    ArticleData articleData = selectionShop.Data.GetArticleData(articleName);
                    string priceText = $"I'm happy they have <color=#{UIParameters.HexaEmphasis}>{GameData.GetArticleDisplayName(articleData.Name)}</color> at <color=#{UIParameters.HexaEmphasis}>{shop.DisplayName}</color>! ";
                    // Uses the same low, expensive and fair banding as recipes, but with the
                    // client type's article thresholds, and it files the line under the shop's
                    // theme rather than Price.
                    if (selectionShop.GetArticleProfit(articleName) <= _villager.ClientTypeData.ArticleProfitCheapMax) priceText += $"Its price feels <color=#{UIParameters.HexaEmphasis}>low</color>. {_villager.ClientTypeData.CheapThought}";
                    else if (selectionShop.GetArticleProfit(articleName) >= _villager.ClientTypeData.ArticleProfitExpensiveMin) priceText += $"Its price  feels <color=#{UIParameters.HexaEmphasis}>expensive</color>. {_villager.ClientTypeData.ExpensiveThought}";
                    else priceText += $"Its price feels <color=#{UIParameters.HexaEmphasis}>fair</color>. {_villager.ClientTypeData.FairThought}";
                    AddPossibleThought(priceText, selectionShop.Data.ThoughtRecipeTheme, selectionShop.UniqueId);
                }
            }
        }
        else
        {
            // Outside a shop, the next destination adds a line only when it is a shop or the exit.
            if (_villager.NextInteractionPoint is ShopPoint nextShopPoint) AddPossibleThought($"I'm going to <color=#{UIParameters.HexaEmphasis}>{nextShopPoint.Shop.DisplayName}</color>!", EThoughtPreviewTheme.None);
            if (_villager.NextInteractionPoint is ExitPoint) AddPossibleThought("Time for me to go home.", EThoughtPreviewTheme.None);

            // Beauty checks compare against fractions of the maxima. For example, with a
            // per-client max of 10 and a raw max of 40, the relax line needs at most 3 per client,
            // and the street bands split at 15 (30%) and 40 (80%).
            if (SatisfactionManager.SatisfactionBeautyPerClient <= GameParameters.MaxSatisfactionBeautyPerClient * 0.3f) AddPossibleThought("I wish this street had more places to relax after a long day.", EThoughtPreviewTheme.Beauty);
            if (SatisfactionManager.SatisfactionBeauty <= (GameParameters.MaxSatisfactionBeautyRaw + GameParameters.MaxSatisfactionBeautyPerClient) * 0.3f) AddPossibleThought($"This street looks a bit <color=#{UIParameters.HexaNegative}>bland</color>...", EThoughtPreviewTheme.Beauty);
            else if (SatisfactionManager.SatisfactionBeauty <= (GameParameters.MaxSatisfactionBeautyRaw + GameParameters.MaxSatisfactionBeautyPerClient) * 0.8f) AddPossibleThought($"This street looks <color=#{UIParameters.HexaEmphasis}>pretty</color>. A little more decoration could make it perfect!", EThoughtPreviewTheme.Beauty);
            else AddPossibleThought($"This street is <color=#{UIParameters.HexaPositive}>gorgeous</color>. It's my favorite looking place in the city!", EThoughtPreviewTheme.Beauty);

            // Clamped satisfaction selects exactly one mood band: at most 20 is sad, up to 40 and
            // up to 60 are mid, and up to 80 and beyond are happy. Each band adds one or two
            // lines.
            if (SatisfactionManager.ClampedSatisfaction <= 20) AddPossibleThought("I wonder if I made the right choice moving here...", EThoughtPreviewTheme.Sad);
            else if (SatisfactionManager.ClampedSatisfaction <= 40) 
            {
                AddPossibleThought("Life isn't perfect here, but it's getting better!", EThoughtPreviewTheme.Mid);
                AddPossibleThought("I don't know who's in charge here, but this street still needs some work.", EThoughtPreviewTheme.Mid);
            }
            else if (SatisfactionManager.ClampedSatisfaction <= 60)
            {
                AddPossibleThought("This street is hip. All my friends hang out here.", EThoughtPreviewTheme.Mid);
                AddPossibleThought("Can't complain. Life is good here.", EThoughtPreviewTheme.Mid);
            }
            else if (SatisfactionManager.ClampedSatisfaction <= 80)
            {
                AddPossibleThought($"I feel <color=#{UIParameters.HexaPositive}>really good</color> in this neighborhood", EThoughtPreviewTheme.Happy);
                AddPossibleThought("I don't know who's in charge here, but they are doing a wonderful job!", EThoughtPreviewTheme.Happy);
            }
            else
            {
                AddPossibleThought($"I am so happy to live here! This street is <color=#{UIParameters.HexaPositive}>adorable</color>.", EThoughtPreviewTheme.Happy);
                AddPossibleThought("Moving here was the best decision of my life.", EThoughtPreviewTheme.Happy);
            }

            // The checks from here on stack independently, so several can add lines in the same
            // call.
            if (DaytimeManager.CurrentTrashCount >= 3) AddPossibleThought($"Someone forgot to pick the <color=#{UIParameters.HexaEmphasis}>trash</color> today...", EThoughtPreviewTheme.Sad);
            if (SatisfactionManager.SatisfactionShopDiversity <= GameParameters.MaxSatisfactionShopDiversity * 0.5f) AddPossibleThought("I can't wait for different shops and restaurants to open around here!", EThoughtPreviewTheme.Mid);
            // Hints at the tanuki only while today's open stats show no tanuki activity.
            if (DailyStatsManager.OpenStats.Activities.Tanuki == 0) AddPossibleThought($"I think I saw something out of place on my way here... Is there a <color=#{UIParameters.HexaEmphasis}>tanuki</color> somewhere?", EThoughtPreviewTheme.None);
            if (MissionParameters.IsCatActive) 
            {
                AddPossibleThought($"I can't help but pet these cute little street <color=#{UIParameters.HexaEmphasis}>cats</color>. You should try too!", EThoughtPreviewTheme.None);
                AddPossibleThought("Cats are so cute!", EThoughtPreviewTheme.None);
                if (SatisfactionManager.SatisfactionBeauty <= (GameParameters.MaxSatisfactionBeautyPerClient + GameParameters.MaxSatisfactionBeautyRaw) * 0.5f) AddPossibleThought("If this street was prettier, more cats would come.", EThoughtPreviewTheme.Beauty);
            }
            if (MissionParameters.IsBikeActive) AddPossibleThought($"A rumor says that greeting <color=#{UIParameters.HexaEmphasis}>cyclers</color> brings good luck & prosperity. I should try!", EThoughtPreviewTheme.None);
            if (_villager.ClientType == EClientType.Yokai)
            {
                AddPossibleThought("I usually don't trust humans, but here they feel different.", EThoughtPreviewTheme.None);
                AddPossibleThought("Humans are so cute!", EThoughtPreviewTheme.None);
                AddPossibleThought("I'm proud of the flowers I set on my treehouse.", EThoughtPreviewTheme.None);
            }
            if (MissionParameters.CurrentMissionName != EMissionName.Mission1) AddPossibleThought("Work was intense today. I need to unwind at the Onsen.", EThoughtPreviewTheme.None);
            if (MissionParameters.CurrentMissionName == EMissionName.Mission3 || MissionParameters.CurrentMissionName == EMissionName.Mission5)
            {
                AddPossibleThought("Should I get him flowers?", EThoughtPreviewTheme.None);
                AddPossibleThought("Should I get her flowers?", EThoughtPreviewTheme.None);
            }
            if (MissionParameters.CurrentMissionName == EMissionName.Mission1 || MissionParameters.CurrentMissionName == EMissionName.Mission4 || MissionParameters.CurrentMissionName == EMissionName.Mission5) AddPossibleThought("They say I can't spend my paycheck on Bobas... I sure can!", EThoughtPreviewTheme.None);

            // The filler pool is offered about 70% of the time. When present, its fifteen lines
            // make up a large share of the uniform pick below.
            if (Random.value <= 0.7f)
            {
                AddPossibleThought("My meeting today could have been an email.", EThoughtPreviewTheme.None);
                AddPossibleThought("Don't mind me, I'm just taking a walk for my mental health.", EThoughtPreviewTheme.None);
                AddPossibleThought("Maybe I should exercise more...", EThoughtPreviewTheme.None);
                AddPossibleThought("I hope my partner likes the gift I bought for them!", EThoughtPreviewTheme.None);
                AddPossibleThought("Eating is my favorite pastime!", EThoughtPreviewTheme.None);
                AddPossibleThought("If eating food was a sport, I'd be at the Olympics!", EThoughtPreviewTheme.None);
                AddPossibleThought("Saw my crush here the other day. Now I return every day.", EThoughtPreviewTheme.None);
                AddPossibleThought("My neighbors are so nice. I'm lucky!", EThoughtPreviewTheme.None);
                AddPossibleThought("Sometimes I feel lonely. I wonder if everyone does?", EThoughtPreviewTheme.Sad);
                AddPossibleThought("My friends say I have a great fashion sense. I agree.", EThoughtPreviewTheme.None);
                AddPossibleThought("Bird watching is so much fun! I saw two birds today.", EThoughtPreviewTheme.None);
                AddPossibleThought("I have a crush on my neighbor... They smell so good!", EThoughtPreviewTheme.None);
                AddPossibleThought("I love complaining about stuff! Venting is good for you.", EThoughtPreviewTheme.None);
                AddPossibleThought("I don't want to climb the corporate ladder. I just want to chill.", EThoughtPreviewTheme.None);
                AddPossibleThought("I think I overthink too much. I'll have to think about it...", EThoughtPreviewTheme.None);
            }
            if (Random.value <= 0.2f)
            {
                AddPossibleThought("I'm currently playing Froggy's Battle, I love this game!", EThoughtPreviewTheme.None);
            }
        }
        
        // Ensures the list is not empty so the random index is valid. This is reachable only when
        // the previous shop is neither a recipe nor a selection shop, since every other path adds
        // at least one line.
        if (_possibleThoughts.Count == 0) AddPossibleThought("Hi!", EThoughtPreviewTheme.None);

        // The integer Random.Range excludes its upper bound, so with 5 candidates the index runs
        // from 0 to 4, each equally likely.
        _thought = _possibleThoughts[Random.Range(0, _possibleThoughts.Count)];
        
        // Add preview
        if (_thought.Theme == EThoughtPreviewTheme.Price || _thought.Theme == EThoughtPreviewTheme.Ramen || _thought.Theme == EThoughtPreviewTheme.Boba || _thought.Theme == EThoughtPreviewTheme.Florist || _thought.Theme == EThoughtPreviewTheme.Konbini || _thought.Theme == EThoughtPreviewTheme.Bookstore || _thought.Theme == EThoughtPreviewTheme.Karaoke)
        {
            // Only Price and the shop themes show the preview icon; mood, beauty and None thoughts
            // show nothing until the bubble opens. StartPreview also skips itself while the bubble
            // is visible.
            StartPreview();
        }
        
        // Save shop thoughts if the recipe service is active
        if (ServicesManager.IsServiceActive(EServiceName.Recipe) && !string.IsNullOrEmpty(_thought.ShopId) && !DailyStatsManager.IsThoughtSaved(_thought))
        {
            // A shop thought is stored only while the Recipe service is active and only if it is
            // not already saved. An empty ShopId means the thought is not about a shop.
            DailyStatsManager.SaveThought(_thought);
        }

        // Refreshes the bubble even when it is hidden, so an open bubble shows the new thought at
        // once.
        RefreshThoughtUI();
    }
    #endregion

    #region THOUGHT PREVIEW
    public void StartPreview()
    {
        // When the bubble is active the preview stays hidden, so this path never shows both at the
        // same time.
        if (_thoughtBubble.activeInHierarchy) return;
        
        _thoughtPreview.SetActive(true);
        RefreshPreviewUI();
    }

    public void StopPreview()
    {
        _thoughtPreview.SetActive(false);
    }

    /// <summary>
    /// The icon comes from the chosen thought's theme, so a thought must already have been picked
    /// by RefreshThought.
    /// </summary>
    public void RefreshPreviewUI()
    {
        _thoughtPreviewIcon.sprite = UIParameters.GetThoughtPreviewIcon(_thought.Theme);
    }

    #endregion

    #region PRIVATE VARIABLES
    private string _name;
    /// <summary>
    /// A scratch list reused by every RefreshThought call; it is cleared at the start of each call
    /// rather than reallocated.
    /// </summary>
    private readonly System.Collections.Generic.List<Thought> _possibleThoughts = new();
    /// <summary>
    /// The thought currently shown by the bubble, the save button and the preview icon.
    /// </summary>
    private Thought _thought;
    #endregion
}
