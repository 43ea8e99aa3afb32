/*
 * Builds the game's static data in code: the client types with their villager prefabs, the
 * building data assets with prefabs assembled from child objects, and four services. Each asset
 * comes from Asset and is filled field by field through Set, using private field names as strings.
 * Recipe and selection shops take their ingredients, articles and themes from two tables, picked
 * by position. Later, while building the prefab, the same tables are searched by theme to find the
 * animation trigger villagers play at the shop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static GameAssets;

/// <summary>
/// The client types with their villagers, the twelve buildings with their prefabs, and the services.
/// </summary>
public static class DataBuildings
{
    /// <summary>
    /// Built on first use by the property below and then kept, so every shop prefab gets this same
    /// worker prefab.
    /// </summary>
    private static StreetStuffSpriteOrderer _tanukiWorker;

    /// <summary>
    /// The tanuki that shows up to work at a shop or to clean trash, then leaves.
    /// </summary>
    public static StreetStuffSpriteOrderer TanukiWorker => _tanukiWorker ??= CreateTanukiWorker();

    /// <summary>
    /// Puts a space before each capital letter that is not the first character: "HouseYoung"
    /// becomes "House Young", and consecutive capitals are all split, so "ABC" becomes "A B C".
    /// </summary>
    public static string Words(string name) => Regex.Replace(name, "(?<=.)([A-Z])", " $1");

    #region Client types

    /// <summary>
    /// Entries are listed as Young, Old, Yokai. The fourth argument is the weight for random new
    /// people, so yokai, with 0, get no share of them.
    /// </summary>
    public static ClientTypeData[] CreateClientTypes()
    {
        return new[]
        {
            ClientType(EClientType.Young, "Young people", "Aiko\nHaru\nKenji\nMika\nSora\nYuki\nRen\nNao\nEmi\nTaka", 1, ESoundName.VillagerHello),
            ClientType(EClientType.Old, "Elderly people", "Mr. Sato\nMrs. Sato\nMr. Ito\nMrs. Kato\nMr. Abe\nMrs. Ueda\nMr. Mori\nMrs. Ono", 1, ESoundName.VillagerHelloOld),
            ClientType(EClientType.Yokai, "Yokai", "Kappa\nTengu\nKitsune\nOni\nYuki-onna\nBakeneko", 0, ESoundName.VillagerHelloYokai),
        };
    }

    /// <summary>
    /// The names go in as one text asset with one name per line, named after the type, for example
    /// NamesOld.
    /// </summary>
    private static ClientTypeData ClientType(EClientType type, string tooltip, string names, float weight, ESoundName hello)
    {
        ClientTypeData data = Asset<ClientTypeData>(type.ToString());
        Set(data, "_name", type);
        Set(data, "_icon", Sprite("Icon" + type));
        Set(data, "_iconTooltip", tooltip);
        Set(data, "_prefab", CreateVillager(type));
        // Grade 0 brings few clients, grade 10 brings many; a higher profit brings fewer and
        // pleases less.
        Set(data, "_gradeClientsMultiplierCurve", Curve(0, 0.2f, 5, 0.7f, 10, 1.5f));
        Set(data, "_recipeProfitSatisfactionCurve", Curve(0, 1, 5, 0.8f, 10, 0.4f, 19, 0));
        // Article profits reach zero satisfaction at 10, while recipe profits do so only at 19, so
        // an article's margin lowers satisfaction much sooner.
        Set(data, "_articleProfitSatisfactionCurve", Curve(0, 1, 2, 0.8f, 5, 0.4f, 10, 0));
        Set(data, "_recipeProfitClientsMultiplierCurve", Curve(0, 1.5f, 5, 1.1f, 10, 0.8f, 19, 0.3f));
        Set(data, "_articleProfitClientsMultiplierCurve", Curve(0, 1.5f, 2, 1.1f, 5, 0.8f, 10, 0.3f));
        Set(data, "_namesFile", new TextAsset(names) { name = "Names" + type });
        Set(data, "_randomNewPeopleWeight", weight);
        return data;
    }

    /// <summary>
    /// A villager: a visual with two skins of body and hair, a thought bubble and a preview icon.
    /// </summary>
    private static Villager CreateVillager(EClientType type)
    {
        GameObject root = GameObject.CreatePrefab("Villager" + type);
        Villager villager = root.AddComponent<Villager>();
        VillagerSkinner skinner = root.AddComponent<VillagerSkinner>();
        VillagerThinker thinker = root.AddComponent<VillagerThinker>();
        VillagerSpritesOrderer orderer = root.AddComponent<VillagerSpritesOrderer>();
        Animator animator = root.AddComponent<Animator>();

        GameObject direction = Child(root, "Direction");
        GameObject visual = Child(direction, "Visual");
        // SkinReference is found by name in the game's assembly and built through reflection. This
        // lets arrays of that exact element type be stored in the skinner's fields.
        Type skinType = typeof(VillagerSkinner).Assembly.GetType("SkinReference");
        foreach (string part in new[] { "Body", "Hair" })
        {
            // There are two skins per part, each holding one sprite object. For example, child
            // Body1 shows sprite BodyYoung1. Only skin 0 stays active at first.
            Array skins = Array.CreateInstance(skinType, 2);
            for (int i = 0; i < 2; i++)
            {
                SpriteRenderer sprite = Child<SpriteRenderer>(visual, part + i);
                sprite.sprite = Sprite(part + type + i);
                // Hair sorts at 2, above the body at 1.
                sprite.sortingOrder = part == "Body" ? 1 : 2;
                object skin = Activator.CreateInstance(skinType);
                skinType.GetField("SkinObjects").SetValue(skin, new[] { sprite.gameObject });
                skins.SetValue(skin, i);
                if (i > 0)
                    sprite.gameObject.SetActive(false);
            }
            Set(skinner, part == "Body" ? "_bodySkins" : "_hairSkins", skins);
        }
        // Clothes get an empty array of the same element type rather than no array.
        Set(skinner, "_clothesSkins", Array.CreateInstance(skinType, 0));
        Set(skinner, "_spritesOrderer", orderer);

        // The bubble holds the client type icon, tooltip, name, thought text and save button. The
        // preview, at 1.2 instead of 1.5, holds just an icon.
        GameObject bubble = Child(root, "ThoughtBubble", 0, 1.5f);
        Set(thinker, "_thoughtBubble", bubble);
        Set(thinker, "_clientTypeIcon", Child<Image>(bubble, "ClientTypeIcon"));
        Set(thinker, "_clientTypeTooltip", Child<TooltipOnHover>(bubble, "ClientTypeTooltip"));
        Set(thinker, "_nameText", Child<TextMeshProUGUI>(bubble, "Name"));
        Set(thinker, "_thoughtText", Child<TextMeshProUGUI>(bubble, "Thought"));
        GameObject save = Child(bubble, "SaveThought");
        ThoughtSaveButton saveButton = save.AddComponent<ThoughtSaveButton>();
        // The save button is wired by method name to its own component's click handler.
        Set(saveButton, "_button", Button(save, "Button", saveButton, nameof(ThoughtSaveButton.OnSaveButtonClicked)));
        Set(saveButton, "_savedIcon", Child(save, "Saved"));
        Set(thinker, "_saveButton", saveButton);
        GameObject preview = Child(root, "ThoughtPreview", 0, 1.2f);
        Set(thinker, "_thoughtPreview", preview);
        Set(thinker, "_thoughtPreviewIcon", Child<Image>(preview, "Icon"));
        Set(thinker, "_villager", villager);

        Set(villager, "_clientType", type);
        Set(villager, "_visual", visual);
        Set(villager, "_directionHolder", direction.transform);
        Set(villager, "_animator", animator);
        Set(villager, "_skinner", skinner);
        Set(villager, "_thinker", thinker);
        Set(villager, "_spritesOrderer", orderer);
        return villager;
    }

    #endregion

    #region Buildings

    /// <summary>
    /// One row per recipe shop, picked by index in RecipeShop: 0 boba, 1 ramen, 2 florist. Costs
    /// pair with ingredients by position, so both arrays need the same length. Themes must differ
    /// between rows, because CreateBuildingPrefab finds a row's trigger by its theme.
    /// </summary>
    private static readonly (EIngredientName[] ingredients, int[] costs, string product, EThoughtPreviewTheme theme, EVillagerInteractionAnimTrigger trigger)[] _recipeShops =
    {
        (new[] { EIngredientName.Tea, EIngredientName.Sugar, EIngredientName.Tapioca, EIngredientName.Cream }, new[] { 1, 1, 2, 2 }, "bubble tea", EThoughtPreviewTheme.Boba, EVillagerInteractionAnimTrigger.Boba),
        (new[] { EIngredientName.Noodle, EIngredientName.Pork, EIngredientName.Egg, EIngredientName.Shrimp }, new[] { 1, 3, 1, 2 }, "ramen", EThoughtPreviewTheme.Ramen, EVillagerInteractionAnimTrigger.Ramen),
        (new[] { EIngredientName.Rose, EIngredientName.Acacia, EIngredientName.Daisy, EIngredientName.Tulip }, new[] { 3, 2, 1, 2 }, "bouquet", EThoughtPreviewTheme.Florist, EVillagerInteractionAnimTrigger.Florist),
    };

    /// <summary>
    /// Each row names the first of six consecutive EArticleName values that the shop sells. It also
    /// gives the theme used later to find the row again.
    /// </summary>
    private static readonly (EArticleName first, EThoughtPreviewTheme theme, EVillagerInteractionAnimTrigger trigger)[] _selectionShops =
    {
        (EArticleName.Cafe, EThoughtPreviewTheme.Konbini, EVillagerInteractionAnimTrigger.Konbini),
        (EArticleName.BookA, EThoughtPreviewTheme.Bookstore, EVillagerInteractionAnimTrigger.BookStore),
        (EArticleName.AlbumA, EThoughtPreviewTheme.Karaoke, EVillagerInteractionAnimTrigger.Karaoke),
    };

    /// <summary>
    /// Make's numbers are slot width, cost, beauty, people, preferred client type, then the people
    /// and satisfaction requirements. For example, the shrine is 2 wide, costs 40, gives beauty 2
    /// and 3 people, prefers yokai and requires 20 people. The park's single upgrade is repeatable,
    /// which makes CreateBuildingPrefab add three upgrade parts for it.
    /// </summary>
    public static BuildingData[] CreateBuildings()
    {
        return new BuildingData[]
        {
            Make(Asset<BuildingData>("HouseYoung"), EBuildingType.HouseYoung, "House", "A home for young people.", 2, 20, 1, 4, EClientType.Young, 0, 0,
                Upgrade(20, "Add a floor.", people: 2), Upgrade(15, "Add a garden.", beauty: 2)),
            Make(Asset<BuildingData>("HouseOld"), EBuildingType.HouseOld, "Old House", "A quiet home for elderly people.", 2, 25, 1, 4, EClientType.Old, 0, 0,
                Upgrade(20, "Add a floor.", people: 2), Upgrade(15, "Add a garden.", beauty: 2)),
            Make(Asset<BuildingData>("HouseYokai"), EBuildingType.HouseYokai, "Shrine", "A home for yokai.", 2, 40, 2, 3, EClientType.Yokai, 20, 0,
                Upgrade(30, "Add a torii.", people: 2)),
            Make(Asset<BuildingData>("Park"), EBuildingType.Park, "Park", "Trees and benches make the street nicer.", 2, 25, 6, 0, null, 0, 0,
                Upgrade(10, "Plant more flowers.", beauty: 2, repeatable: true)),
            Make(Asset<BuildingData>("Onsen"), EBuildingType.Onsen, "Onsen", "Hot baths for the whole street.", 3, 60, 10, 2, null, 0, 40,
                Upgrade(40, "A garden for every building.", beauty: 1, perBuilding: true), Upgrade(30, "Add rooms.", people: 2)),
            RecipeShop(EBuildingType.ShopBoba, "Boba", 0, 30, 8),
            RecipeShop(EBuildingType.ShopRamen, "Ramen", 1, 30, 0),
            RecipeShop(EBuildingType.ShopFlowers, "Florist", 2, 35, 12),
            SelectionShop(EBuildingType.ShopKonbini, "Konbini", 0, 35, 10),
            SelectionShop(EBuildingType.ShopBookstore, "Bookstore", 1, 40, 15),
            SelectionShop(EBuildingType.ShopMusic, "Music Shop", 2, 45, 20),
            Make(Asset<BuildingData>("ServiceBuilding"), EBuildingType.ServiceBuilding, "Tanuki Office", "Hire services for the street.", 2, 50, 1, 0, null, 0, 0,
                Upgrade(20, "Paint the front.", beauty: 3)),
        };
    }

    /// <summary>
    /// Every upgrade uses the same Upgrade sprite. shopLevel becomes NewShopLevel, and a zero means
    /// the upgrade sets no new level.
    /// </summary>
    private static UpgradeData Upgrade(int price, string details, int beauty = 0, int people = 0, int shopLevel = 0, bool repeatable = false, bool perBuilding = false)
        => new UpgradeData { UISprite = Sprite("Upgrade"), Price = price, Details = details, Beauty = beauty, People = people,
            NewShopLevel = shopLevel, IsRepeatable = repeatable, IsMultipliedByBuildingCount = perBuilding };

    /// <summary>
    /// Generic so that RecipeShop and SelectionShop get back their own data type after the shared
    /// fields are set.
    /// </summary>
    private static T Make<T>(T data, EBuildingType type, string name, string description, float width, int cost, int beauty, int people,
        EClientType? preferred, int requiredPeople, int requiredSatisfaction, params UpgradeData[] upgrades) where T : BuildingData
    {
        Set(data, "_buildingType", type);
        Set(data, "_defaultDisplayName", name);
        Set(data, "_description", description);
        Set(data, "_slotWidth", width);
        Set(data, "_cost", cost);
        Set(data, "_beauty", beauty);
        Set(data, "_people", people);
        // With no preferred type the flag is false, and Young only fills the field.
        Set(data, "_hasPreferredClientType", preferred != null);
        Set(data, "_preferredClientType", preferred ?? EClientType.Young);
        Set(data, "_requirementPeople", requiredPeople);
        Set(data, "_requirementSatisfaction", requiredSatisfaction);
        Set(data, "_upgrades", upgrades);
        // The prefab is built last because CreateBuildingPrefab reads the type, width, upgrades
        // and, for shops, the theme stored above.
        Set(data, "_prefab", CreateBuildingPrefab(data));
        return data;
    }

    private static ShopRecipeData RecipeShop(EBuildingType type, string name, int index, int cost, int requiredPeople)
    {
        // For a client type with enum value c, ingredient i's perfect quantity runs from (i + c) %
        // 3 to one more. With c = 1, the four ingredients get 1–2, 2–3, 0–1 and 1–2.
        var shop = _recipeShops[index];
        ShopRecipeData data = Asset<ShopRecipeData>(type.ToString());
        Set(data, "_thoughtRecipeTheme", shop.theme);
        Set(data, "_shopSprite", Sprite("Shop" + type));
        // Every ingredient starts unlocked, with a quantity of one and its cost from the table
        // row.
        Set(data, "_ingredients", shop.ingredients.Select((ingredient, i) => new IngredientData
            { Name = ingredient, Cost = shop.costs[i], StartingQuantity = 1, UnlockedAtStart = true }).ToArray());
        // Each client type has its own taste: the perfect quantity of each ingredient lies in a
        // small range.
        Set(data, "_recipes", Enum.GetValues<EClientType>().Select(client => new RecipeData
        {
            ClientType = client,
            RecipeIngredients = shop.ingredients.Select((ingredient, i) => new RecipeIngredientData
                { Name = ingredient, PerfectMin = (i + (int)client) % 3, PerfectMax = (i + (int)client) % 3 + 1 }).ToArray()
        }).ToArray());
        Set(data, "_recipeVisual", CreateRecipeVisual(type, shop.ingredients));
        Set(data, "_productName", shop.product);
        // Recipe shops start with a profit of 5, and selection shops with 2.
        Set(data, "_startingProfit", 5);
        // All recipe shops share width 2.5, beauty 1 and no people. Each has one upgrade to shop
        // level 2 and one that adds beauty 3.
        return Make(data, type, name, $"Sells {shop.product}. Find the recipe your clients like.", 2.5f, cost, 1, 0, null, requiredPeople, 0,
            Upgrade(40, "A bigger kitchen.", shopLevel: 2), Upgrade(20, "A nicer front.", beauty: 3));
    }

    private static ShopSelectionData SelectionShop(EBuildingType type, string name, int index, int cost, int requiredPeople)
    {
        var shop = _selectionShops[index];
        ShopSelectionData data = Asset<ShopSelectionData>(type.ToString());
        Set(data, "_thoughtRecipeTheme", shop.theme);
        Set(data, "_shopSprite", Sprite("Shop" + type));
        // Six articles, starting from the row's first. Each cost is 1 plus the article's enum
        // value mod 3, so costs cycle over consecutive values: values 7 to 12 cost 2, 3, 1, 2, 3,
        // 1.
        Set(data, "_articles", Enumerable.Range((int)shop.first, 6).Select(i => new ArticleData
            { Name = (EArticleName)i, Sprite = Sprite(((EArticleName)i).ToString()), Cost = 1 + i % 3, UnlockedAtStart = true }).ToArray());
        Set(data, "_startingProfit", 2);
        return Make(data, type, name, "Choose the articles your clients like.", 2.5f, cost, 1, 0, null, requiredPeople, 0,
            Upgrade(40, "More shelves.", shopLevel: 2), Upgrade(20, "A nicer front.", beauty: 3));
    }

    private static RecipeVisual CreateRecipeVisual(EBuildingType type, EIngredientName[] ingredients)
    {
        GameObject root = GameObject.CreatePrefab("RecipeVisual" + type);
        RecipeVisual visual = root.AddComponent<RecipeVisual>();
        List<RecipeIngredientVisual> parts = new();
        foreach (EIngredientName ingredient in ingredients)
        {
            // Three visuals per ingredient, indexed from 1 and named like Tea1 to Tea3, so four
            // ingredients give twelve parts.
            for (int i = 1; i <= 3; i++)
            {
                RecipeIngredientVisual part = Child<RecipeIngredientVisual>(root, ingredient.ToString() + i);
                part.Ingredient = ingredient;
                part.Index = i;
                parts.Add(part);
            }
        }
        Set(visual, "_ingredientVisuals", parts.ToArray());
        return visual;
    }

    /// <summary>
    /// A building laid from its position down the street's diagonal over its slot width: its parts,
    /// its signs, the door villagers come and go by, two hidden-object spots, a bird perch, and for
    /// a shop two shop points and a worker's spot.
    /// </summary>
    private static Building CreateBuildingPrefab(BuildingData data)
    {
        EBuildingType type = data.BuildingType;
        // For example, slot width 2 gives cx = -1 and cy ≈ -0.577, and width 2.5 gives -1.25 and ≈
        // -0.722. The positions below are offsets from this middle.
        float w = data.SlotWidth;
        // The middle of the slot, along the street's diagonal.
        float cx = -w / 2, cy = -w / 2 * 0.57735026f;

        GameObject root = GameObject.CreatePrefab("Building" + type);
        Building building = root.AddComponent<Building>();
        CustomizableBuilding customizable = root.AddComponent<CustomizableBuilding>();
        UpgradableBuilding upgradable = root.AddComponent<UpgradableBuilding>();
        SpritesOrderer orderer = root.AddComponent<SpritesOrderer>();
        Animator animator = root.AddComponent<Animator>();

        // Parts shown by the customization and upgrade flags.
        GameObject visual = Child(root, "Visual", cx, cy);
        // Sorting orders are 0 for the base and walls, 1 for roofs and 2 for upgrade parts.
        // Roof0–Roof2 and Walls0–Walls2 carry flag indexes 0 to 2, one for each of the three
        // colors listed below.
        List<BuildingPart> parts = new() { Part(visual, "Base", 0) };
        for (int i = 0; i < 3; i++)
        {
            parts.Add(Part(visual, "Roof" + i, 1, (ECustomizationFlag.Roof, i)));
            parts.Add(Part(visual, "Walls" + i, 0, (ECustomizationFlag.ColorBase, i)));
        }
        // One part per upgrade, or three when the first upgrade is repeatable. The park's single
        // repeatable upgrade gives Upgrade1 to Upgrade3, while the onsen's two upgrades give
        // Upgrade1 and Upgrade2. Upgrades needs at least one entry, because the condition reads
        // Upgrades[0] once i passes the count.
        for (int i = 1; i <= data.Upgrades.Length || (data.Upgrades[0].IsRepeatable && i <= 3); i++)
            parts.Add(Part(visual, "Upgrade" + i, 2, (ECustomizationFlag.Upgrade, i)));
        Set(customizable, "_building", building);
        Set(customizable, "_buildingParts", parts);
        Set(customizable, "_customizationParts", new List<CustomizationPart>
        {
            new() { Name = "Roof", Flag = ECustomizationFlag.Roof, OptionColors = new() { ECustomizationColor.Red, ECustomizationColor.Blue, ECustomizationColor.Green } },
            new() { Name = "Walls", Flag = ECustomizationFlag.ColorBase, OptionColors = new() { ECustomizationColor.Beige, ECustomizationColor.Pink, ECustomizationColor.LightBlue } },
        });
        Set(upgradable, "_building", building);

        // The signs sit on a canvas 2.5 above the middle.
        Canvas canvas = Child<Canvas>(root, "Canvas", cx, cy + 2.5f);
        Set(building, "_canvas", canvas);
        Set(building, "_upgradeSign", Button(canvas.gameObject, "UpgradeSign", building, nameof(global::Building.OnUpgradeButtonClicked)).gameObject);
        // The tanuki office's settings sign calls the service handler. Every other building,
        // houses and park included, is wired to the shop handler.
        Set(building, "_settingsSign", Button(canvas.gameObject, "SettingsSign", building, type == EBuildingType.ServiceBuilding
            ? nameof(global::Building.OnServiceButtonClicked) : nameof(global::Building.OnShopButtonClicked)).gameObject);
        Set(building, "_customizationSign", Button(canvas.gameObject, "CustomizationSign", building, nameof(global::Building.OnCustomizationButtonClicked)).gameObject);
        Set(building, "_demolishSign", Button(canvas.gameObject, "DemolishSign", building, nameof(global::Building.OnDemolishButtonClicked)).gameObject);

        // A single door, 0.3 below the middle, is the only exit point; the bird perch is 3 above
        // the middle.
        Set(building, "_exitPoints", new[] { Child<ExitPoint>(root, "Door", cx, cy - 0.3f) });
        Set(building, "_birdPoints", new[] { Child(root, "BirdPoint", cx, cy + 3).transform });
        // The two spots sit a quarter of the slot width left and right of the middle, at 0.5 and 2
        // above it.
        Set(building, "_hiddenObjectsSpots", new[]
        {
            new HiddenObjectSpot { Point = Child(root, "HiddenSpot1", cx - w / 4, cy + 0.5f).transform, SpriteOrder = 5 },
            new HiddenObjectSpot { Point = Child(root, "HiddenSpot2", cx + w / 4, cy + 2).transform, SpriteOrder = 5 },
        });
        // Buildings other than the park and onsen get an empty array, not null.
        InteractionPoint[] bonus = Array.Empty<InteractionPoint>();
        if (type == EBuildingType.Park || type == EBuildingType.Onsen)
        {
            InteractionPoint bench = Child<InteractionPoint>(root, "Bench", cx + 0.4f, cy - 0.5f);
            // Park benches use the Sit trigger and onsen benches the Onsen trigger, each with a
            // duration of 2.
            Set(bench, "_animTrigger", type == EBuildingType.Park ? EVillagerInteractionAnimTrigger.Sit : EVillagerInteractionAnimTrigger.Onsen);
            Set(bench, "_duration", 2f);
            bonus = new[] { bench };
        }
        Set(building, "_bonusInteractionPoints", bonus);

        Set(building, "_customizableBuilding", customizable);
        Set(building, "_upgradableBuilding", upgradable);
        Set(building, "_animator", animator);
        Set(building, "_spritesOrderer", orderer);

        if (data is ShopData shopData)
        {
            // The data class decides the shop component: recipe data gives ShopRecipe, and any
            // other shop data gives ShopSelection.
            Shop shop = data is ShopRecipeData ? root.AddComponent<ShopRecipe>() : root.AddComponent<ShopSelection>();
            // The trigger is found again through the theme stored by RecipeShop or SelectionShop,
            // taking the first row with that theme.
            EVillagerInteractionAnimTrigger trigger = data is ShopRecipeData
                ? _recipeShops.First(s => s.theme == shopData.ThoughtRecipeTheme).trigger
                : _selectionShops.First(s => s.theme == shopData.ThoughtRecipeTheme).trigger;
            GameObject holder = Child(root, "ShopPoints", cx, cy - 0.5f);
            ShopPoint[] points = new ShopPoint[2];
            for (int i = 0; i < points.Length; i++)
            {
                // Two points sit either side of the holder: point 0 at (-0.3, -0.175) and point 1
                // at (0.3, 0.175).
                points[i] = Child<ShopPoint>(holder, "ShopPoint" + i, (i - 0.5f) * 0.6f, (i - 0.5f) * 0.35f);
                Set(points[i], "_animTrigger", trigger);
            }
            Set(shop, "_shopPointsHolder", holder.transform);
            Set(shop, "_initialShopPoints", points);
            Set(shop, "_animator", animator);
            Set(shop, "_tanukiWorkerPoint", Child(root, "WorkerPoint", cx + 0.6f, cy - 0.2f).transform);
            Set(shop, "_tanukiWorkerPrefab", TanukiWorker);
            Set(building, "_shop", shop);
        }
        else if (type == EBuildingType.ServiceBuilding)
        {
            // Only the tanuki office gets a ServiceBuilding; houses and parks get neither a shop
            // nor a service.
            Set(building, "_serviceBuilding", root.AddComponent<ServiceBuilding>());
        }
        return building;
    }

    private static BuildingPart Part(GameObject parent, string name, int order, params (ECustomizationFlag flag, int index)[] flags)
    {
        // The sprite has the part's own name, such as Roof1, and the part rejects no flag.
        BuildingPart part = Child<BuildingPart>(parent, name);
        SpriteRenderer sprite = part.gameObject.AddComponent<SpriteRenderer>();
        sprite.sprite = Sprite(name);
        sprite.sortingOrder = order;
        part.Flags = flags.Select(f => new CustomizationFlagIndex { Flag = f.flag, Index = f.index }).ToArray();
        part.RejectedFlags = Array.Empty<CustomizationFlagIndex>();
        return part;
    }

    private static StreetStuffSpriteOrderer CreateTanukiWorker()
    {
        GameObject root = GameObject.CreatePrefab("TanukiWorker");
        Child<SpriteRenderer>(root, "Sprite").sprite = Sprite("TanukiWorker");
        StreetStuffSpriteOrderer orderer = root.AddComponent<StreetStuffSpriteOrderer>();
        root.AddComponent<SelfDestroyer>();
        // The worker's clip plays once on entry and removes it at its end.
        root.AddComponent<Animator>().AddEvent(null, 1.5f, nameof(SelfDestroyer.DestroySelf));
        return orderer;
    }

    #endregion

    /// <summary>
    /// Listed as waste, recipe, customization and recycling, with costs 40, 60, 30 and 30.
    /// </summary>
    public static ServiceData[] CreateServices()
    {
        return new[]
        {
            Service(EServiceName.Waste, "Waste Service", "Tanuki workers clean the trash that people drop.", 40),
            Service(EServiceName.Recipe, "Recipe Service", "Tanuki investigators find what your clients find perfect.", 60),
            Service(EServiceName.Custo, "Customization Service", "Repaint the buildings of the street.", 30),
            Service(EServiceName.Recycling, "Recycling Service", "Demolish buildings for half their cost.", 30),
        };
    }

    private static ServiceData Service(EServiceName name, string title, string description, int cost)
    {
        // The asset is named after the service, and the sprite is Service plus the name, for
        // example ServiceWaste.
        ServiceData data = Asset<ServiceData>(name.ToString());
        Set(data, "_name", name);
        Set(data, "_uISprite", Sprite("Service" + name));
        Set(data, "_uIName", title);
        Set(data, "_uIDescription", description);
        Set(data, "_cost", cost);
        return data;
    }
}
