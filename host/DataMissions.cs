/*
 * Builds the seven missions, five story missions and two sandboxes, as MissionData assets filled
 * through Set. Create first builds the daily events into a static array, and every mission then
 * picks from it by index, so Mission and Sandbox work only after that step. Mission derives
 * several flags and numbers from the mission's enum value. It takes client types, buildings and
 * services from shared arrays by enum value, and asks DefaultSave for the starting state:
 * buildings, residents, beauty and money on day one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static GameAssets;

/// <summary>
/// The seven missions: texts, dialogues, objectives, content, events, street look and default save.
/// </summary>
public static class DataMissions
{
    /// <summary>
    /// Filled by Create before any mission is built. Each mission stores the picked events
    /// themselves, not their indexes.
    /// </summary>
    private static DailyEventData[] _events;

    /// <summary>
    /// Event choices widen mission by mission: none in the first, 0 to 4 in the second, 0 to 7 in
    /// the third, and all fourteen from the fourth on. In each story mission the third objective is
    /// optional and the last is a DaysLessThan constraint. The first mission starts with $60 and
    /// one young house holding 4 young people.
    /// </summary>
    public static NamedMissionData[] Create()
    {
        _events = CreateDailyEvents();
        // These arrays hold every value of their enum; the later missions and the sandboxes unlock
        // everything through them.
        EBuildingType[] all = Enum.GetValues<EBuildingType>();
        EClientType[] allClients = Enum.GetValues<EClientType>();
        // Each call passes, in order: name, title, menu text, main goal, optional goal, then
        // intro, outro and tutorial dialogue. Next come objectives, client types, buildings,
        // services, event indexes, hints and unlock popups. It ends with pavement, trees,
        // decoration, money and the starting street tuples.
        return new[]
        {
            Mission(EMissionName.Mission1, "A New Street", "An empty street waits for its first shops.",
                "Reach 10 people and build a ramen shop.", "Clean 3 pieces of trash.",
                Lines((ETanukiEmotion.Waving, "Hello! Welcome to your new street."), (ETanukiEmotion.Excited, "Let's make it a place where people love to live."),
                    (ETanukiEmotion.Neutral, "Build a shop first, so people have somewhere to go.")),
                Lines((ETanukiEmotion.Excited, "Well done! The street is alive now.")),
                Lines((ETanukiEmotion.Thinking, "People walk to the shops during the day."), (ETanukiEmotion.Neutral, "Click on people to read what they think.")),
                new[] { Objective(EObjectiveType.PeopleMoreThan, 10, "Reach 10 people."),
                    Objective(EObjectiveType.ShopTypeCountMoreThan, 1, "Build a ramen shop.", building: EBuildingType.ShopRamen),
                    Objective(EObjectiveType.TrashClickedMoreThan, 3, "Clean 3 pieces of trash.", optional: true),
                    Objective(EObjectiveType.DaysLessThan, 10, "Finish within 10 days.", constraint: true) },
                new[] { EClientType.Young },
                new[] { EBuildingType.HouseYoung, EBuildingType.Park, EBuildingType.ShopRamen, EBuildingType.ShopBoba },
                Array.Empty<EServiceName>(), Array.Empty<int>(),
                new[] { "Houses bring new people to the street.", "A shop's recipe decides how many people come." },
                new[] { Popup("Houses", "Each house brings new people to the street."), Popup("Shops", "Build a shop and set its recipe and price.") },
                EStreetPavementColor.Grey, EStreetTreeColor.LightGreen, EStreeDecorationType.Bushes,
                60, (EBuildingType.HouseYoung, EClientType.Young, 4)),
            Mission(EMissionName.Mission2, "Old Friends", "Elderly people want to move in.",
                "Reach 6 elderly people and earn $60 in a day.", "Pet 2 cats.",
                Lines((ETanukiEmotion.Waving, "Welcome back!"), (ETanukiEmotion.Neutral, "Elderly people would like to live here too.")),
                Lines((ETanukiEmotion.Excited, "Young and old live happily together now.")),
                Array.Empty<DialogueInfo>(),
                new[] { Objective(EObjectiveType.ClientTypeMoreThan, 6, "Reach 6 elderly people.", client: EClientType.Old),
                    Objective(EObjectiveType.DailyMoneyMoreThan, 60, "Earn $60 in a day."),
                    Objective(EObjectiveType.CatsPetTotalMoreThan, 2, "Pet 2 cats.", optional: true),
                    Objective(EObjectiveType.DaysLessThan, 12, "Finish within 12 days.", constraint: true) },
                new[] { EClientType.Young, EClientType.Old },
                new[] { EBuildingType.HouseYoung, EBuildingType.HouseOld, EBuildingType.Park, EBuildingType.ShopRamen, EBuildingType.ShopBoba,
                    EBuildingType.ShopKonbini, EBuildingType.ServiceBuilding },
                Enum.GetValues<EServiceName>(), new[] { 0, 1, 2, 3, 4 },
                new[] { "Elderly people like quiet streets.", "A konbini sells the articles you choose." },
                new[] { Popup("Elderly people", "They have their own tastes."), Popup("Services", "Build a tanuki office to hire services.") },
                EStreetPavementColor.Brown, EStreetTreeColor.DarkGreen, EStreeDecorationType.BushesAndOther,
                80, (EBuildingType.HouseYoung, EClientType.Young, 4), (EBuildingType.HouseOld, EClientType.Old, 4), (EBuildingType.ShopRamen, null, 0)),
            Mission(EMissionName.Mission3, "A Busy Street", "More people, more bikes, more shops.",
                "Reach 25 people and earn $500 in total.", "Repaint 2 buildings.",
                Lines((ETanukiEmotion.Excited, "The street is getting busy!"), (ETanukiEmotion.Thinking, "Bikers ride by. Click them to ring their bell.")),
                Lines((ETanukiEmotion.Excited, "What a busy street!")),
                Array.Empty<DialogueInfo>(),
                new[] { Objective(EObjectiveType.PeopleMoreThan, 25, "Reach 25 people."),
                    Objective(EObjectiveType.TotalMoney, 500, "Earn $500 in total."),
                    Objective(EObjectiveType.RepaintMoreThan, 2, "Repaint 2 buildings.", optional: true),
                    Objective(EObjectiveType.DaysLessThan, 15, "Finish within 15 days.", constraint: true) },
                new[] { EClientType.Young, EClientType.Old },
                new[] { EBuildingType.HouseYoung, EBuildingType.HouseOld, EBuildingType.Park, EBuildingType.Onsen, EBuildingType.ShopRamen,
                    EBuildingType.ShopBoba, EBuildingType.ShopFlowers, EBuildingType.ShopKonbini, EBuildingType.ServiceBuilding },
                Enum.GetValues<EServiceName>(), new[] { 0, 1, 2, 3, 4, 5, 6, 7 },
                new[] { "Bikers pay when you ring their bell.", "An onsen makes the whole street nicer." },
                new[] { Popup("Bikes", "Click on bikers as they ride by."), Popup("Florist", "A new shop with its own recipe.") },
                EStreetPavementColor.Light, EStreetTreeColor.Yellow, EStreeDecorationType.Bushes,
                100, (EBuildingType.HouseYoung, EClientType.Young, 4), (EBuildingType.HouseOld, EClientType.Old, 4), (EBuildingType.ShopBoba, null, 0)),
            Mission(EMissionName.Mission4, "Strange Neighbours", "Yokai are looking for a home.",
                "Reach 3 yokai and build a bookstore.", "Miss no trash for 3 days.",
                Lines((ETanukiEmotion.Thinking, "Some strange neighbours want to move in."), (ETanukiEmotion.Neutral, "Build a shrine for the yokai.")),
                Lines((ETanukiEmotion.Excited, "The yokai feel at home here.")),
                Array.Empty<DialogueInfo>(),
                new[] { Objective(EObjectiveType.ClientTypeMoreThan, 3, "Reach 3 yokai.", client: EClientType.Yokai),
                    Objective(EObjectiveType.ShopTypeCountMoreThan, 1, "Build a bookstore.", building: EBuildingType.ShopBookstore),
                    Objective(EObjectiveType.NoMissedTrashForDaysMoreThan, 3, "Miss no trash for 3 days.", optional: true),
                    Objective(EObjectiveType.DaysLessThan, 15, "Finish within 15 days.", constraint: true) },
                allClients,
                new[] { EBuildingType.HouseYoung, EBuildingType.HouseOld, EBuildingType.HouseYokai, EBuildingType.Park, EBuildingType.Onsen,
                    EBuildingType.ShopRamen, EBuildingType.ShopBoba, EBuildingType.ShopKonbini, EBuildingType.ShopBookstore, EBuildingType.ServiceBuilding },
                Enum.GetValues<EServiceName>(), Enumerable.Range(0, _events.Length).ToArray(),
                new[] { "Yokai like every shop.", "Cats come to beautiful streets." },
                new[] { Popup("Yokai", "Yokai like everything you sell."), Popup("Cats", "Click on cats to pet them.") },
                EStreetPavementColor.Rose, EStreetTreeColor.Pink, EStreeDecorationType.OtherOnly,
                120, (EBuildingType.HouseYoung, EClientType.Young, 4), (EBuildingType.HouseOld, EClientType.Old, 4),
                (EBuildingType.ShopRamen, null, 0), (EBuildingType.Park, null, 0)),
            Mission(EMissionName.Mission5, "The Best Street", "Make the best street in town.",
                "Reach 40 people and 70% satisfaction.", "Build every kind of building.",
                Lines((ETanukiEmotion.Excited, "This is the last street."), (ETanukiEmotion.Neutral, "Use everything you have learned.")),
                Lines((ETanukiEmotion.Waving, "This is the best street in town. Thank you!")),
                Array.Empty<DialogueInfo>(),
                new[] { Objective(EObjectiveType.PeopleMoreThan, 40, "Reach 40 people."),
                    Objective(EObjectiveType.SatisfactionMoreThan, 70, "Reach 70% satisfaction."),
                    Objective(EObjectiveType.AllBuildings, 0, "Build every kind of building.", optional: true),
                    Objective(EObjectiveType.DaysLessThan, 20, "Finish within 20 days.", constraint: true) },
                allClients, all, Enum.GetValues<EServiceName>(), Enumerable.Range(0, _events.Length).ToArray(),
                new[] { "Save thoughts to read them again in the shop.", "Every shop type adds to satisfaction." },
                new[] { Popup("Music shop", "Sell the albums your clients like."), Popup("Saved thoughts", "Save what people think of a shop.") },
                EStreetPavementColor.Grey, EStreetTreeColor.DarkGreen, EStreeDecorationType.BushesAndOther,
                150, (EBuildingType.HouseYoung, EClientType.Young, 4), (EBuildingType.HouseOld, EClientType.Old, 4),
                (EBuildingType.ShopKonbini, null, 0)),
            Sandbox(EMissionName.SandboxBuilder, "Builder", "Build as much as you like.", 1000),
            Sandbox(EMissionName.SandboxPlanner, "Planner", "Plan a street with a budget.", 300),
        };
    }

    /// <summary>
    /// Reuses the description as the mission line, with no optional goal and a single FakeSandbox
    /// objective, and unlocks everything. The starting street lists a young house and an old house
    /// twice each, with 4 residents in each. Money is 1000 for Builder and 300 for Planner.
    /// </summary>
    private static NamedMissionData Sandbox(EMissionName name, string title, string description, int money)
    {
        NamedMissionData mission = Mission(name, title, description, description, "",
            Lines((ETanukiEmotion.Waving, "A street all of your own. Have fun!")), Array.Empty<DialogueInfo>(), Array.Empty<DialogueInfo>(),
            new[] { Objective(EObjectiveType.FakeSandbox, 0, "Build the street you like.") },
            Enum.GetValues<EClientType>(), Enum.GetValues<EBuildingType>(), Enum.GetValues<EServiceName>(), Enumerable.Range(0, _events.Length).ToArray(),
            new[] { "There is no limit in the sandbox." }, Array.Empty<PopupUnlockData>(),
            EStreetPavementColor.Light, EStreetTreeColor.LightGreen, EStreeDecorationType.BushesAndOther,
            money, (EBuildingType.HouseYoung, EClientType.Young, 4), (EBuildingType.HouseOld, EClientType.Old, 4),
            (EBuildingType.HouseYoung, EClientType.Young, 4), (EBuildingType.HouseOld, EClientType.Old, 4));
        // Set after Mission, so thought saving is on in both sandboxes whatever Mission derived
        // from the name.
        Set(mission.Data, "_isThoughtSaveActive", true);
        return mission;
    }

    private static NamedMissionData Mission(EMissionName name, string title, string description, string mission, string optional,
        DialogueInfo[] intro, DialogueInfo[] outro, DialogueInfo[] tuto, ObjectiveData[] objectives, EClientType[] clients,
        EBuildingType[] buildings, EServiceName[] services, int[] events, string[] hints, PopupUnlockData[] popups,
        EStreetPavementColor pavement, EStreetTreeColor trees, EStreeDecorationType decoration,
        int money, params (EBuildingType type, EClientType? client, int people)[] street)
    {
        MissionData data = Asset<MissionData>(name.ToString());
        // Sprite names add a suffix to the mission name, such as Mission1Locked, Mission1Start and
        // Mission1End.
        Set(data, "_imageLocked", Sprite(name + "Locked"));
        Set(data, "_menuDescription", description);
        Set(data, "_introDialogue", intro);
        Set(data, "_outroDialogue", outro);
        Set(data, "_tutoDialogue", tuto);
        Set(data, "_imageStart", Sprite(name + "Start"));
        Set(data, "_imageEnd", Sprite(name + "End"));
        Set(data, "_introName", title);
        Set(data, "_introMission", mission);
        Set(data, "_introOptional", optional);
        // Trash per villager grows by 0.05 per step of the enum value and stops after four steps:
        // a value of 1 gives 0.2, 3 gives 0.3, and 5 or more gives 0.4.
        Set(data, "_trashPerVillager", 0.2f + 0.05f * Math.Min((int)name - 1, 4));
        // Bikes, cats and thought saving switch on from Mission3, Mission2 and Mission5 onward, so
        // these flags depend on the declared order of EMissionName.
        Set(data, "_isBikeActive", name >= EMissionName.Mission3);
        Set(data, "_isCatActive", name >= EMissionName.Mission2);
        Set(data, "_isThoughtSaveActive", name >= EMissionName.Mission5);
        // Full diversity needs as many shops as the enum value plus one, capped at 6: a value of 2
        // needs 3.
        Set(data, "_maxShopsForFullDiversitySatisfaction", Math.Min((int)name + 1, 6));
        Set(data, "_objectives", objectives);
        // Indexes into the events Create built; an index past the end throws.
        Set(data, "_dailyEvents", events.Select(i => _events[i]).ToArray());
        // No event is pinned to a fixed day.
        Set(data, "_dailyEventsFixedDays", Array.Empty<DailyEventsFixedDayData>());
        // The shared arrays are indexed by enum value, so they must list entries in the declared
        // order of EClientType, EBuildingType and EServiceName.
        Set(data, "_clientTypesData", clients.Select(c => ClientTypes[(int)c]).ToArray());
        Set(data, "_buildingsData", buildings.Select(b => Buildings[(int)b]).ToArray());
        Set(data, "_servicesData", services.Select(s => Services[(int)s]).ToArray());
        Set(data, "_dailyHints", hints);
        Set(data, "_unlockPopups", popups);
        // Every mission gets one track per EMusicName, each with a new clip named after it.
        Set(data, "_musicTracks", Enum.GetValues<EMusicName>().Select(m => new MusicTrack { Name = m, Clip = new AudioClip { name = m.ToString() } }).ToArray());
        Set(data, "_pavementColor", pavement);
        Set(data, "_treeColor", trees);
        Set(data, "_decorationType", decoration);
        // The default save is built last, from the money and from street tuples of building type,
        // resident type (or null) and resident count.
        Set(data, "_defaultSaveData", DefaultSave(name, money, street));
        return new NamedMissionData { Name = name, Data = data };
    }

    /// <summary>
    /// Day one with the given money and street; a shop starts with one of each ingredient, or no
    /// article, and the name and id the street would give it.
    /// </summary>
    private static MissionDefaultSave DefaultSave(EMissionName name, int money, (EBuildingType type, EClientType? client, int people)[] street)
    {
        List<BuildingSaveData> buildings = new();
        Dictionary<EClientType, int> people = new();
        int beauty = 0;
        foreach (var (type, client, count) in street)
        {
            BuildingData data = Buildings[(int)type];
            // A building's number is one more than the entries of its type before the first tuple
            // equal to it. In the second mission's street the ramen shop gets 1, so its id is
            // ShopRamen_1. Identical tuples stop at the same first match, so the sandbox's
            // repeated young houses both get 1.
            int number = street.TakeWhile(b => b != (type, client, count)).Count(b => b.type == type) + 1;
            // Every building starts with empty people, flags and both kinds of shop save, so
            // non-shops carry empty lists rather than nulls.
            BuildingSaveData building = new()
            {
                BuildingType = type,
                Beauty = data.Beauty,
                People = new List<PeopleSaveData>(),
                CustomizableBuildingSaveData = new CustomizableBuildingSaveData { Flags = new List<CustomizationFlagSaveData>() },
                ShopRecipeSaveData = new ShopRecipeSaveData { IngredientsQuantity = new List<IngredientQuantitySaveData>() },
                ShopSelectionSaveData = new ShopSelectionSaveData { SelectedArticles = new List<EArticleName>(), ArticlePrices = new List<ArticlePriceSaveData>() },
            };
            if (data is ShopRecipeData recipe)
            {
                // Replaces the empty recipe save. Ingredient quantities start at each ingredient's
                // starting quantity, and the profit at the shop's starting profit.
                building.ShopRecipeSaveData = new ShopRecipeSaveData
                {
                    EfficiencyLevel = recipe.EfficiencyLevel, DisplayName = $"{recipe.DefaultDisplayName} {number}", UniqueId = $"{type}_{number}",
                    IngredientsQuantity = recipe.Ingredients.Select(i => new IngredientQuantitySaveData { IngredientName = i.Name, Quantity = i.StartingQuantity }).ToList(),
                    ProductProfit = recipe.StartingProfit,
                };
            }
            else if (data is ShopSelectionData selection)
            {
                // No article is selected at first. Each article's price is its cost plus the
                // starting profit: an article costing 2, with a starting profit of 2, is priced 4.
                building.ShopSelectionSaveData = new ShopSelectionSaveData
                {
                    EfficiencyLevel = selection.EfficiencyLevel, DisplayName = $"{selection.DefaultDisplayName} {number}", UniqueId = $"{type}_{number}",
                    SelectedArticles = new List<EArticleName>(),
                    ArticlePrices = selection.Articles.Select(a => new ArticlePriceSaveData { Article = a.Name, Price = a.Cost + selection.StartingProfit }).ToList(),
                };
            }
            // Residents are added both to their building and to the street's total for that type.
            // The second mission's street gives 4 young and 4 elderly.
            if (client != null)
            {
                building.People.Add(new PeopleSaveData { ClientType = client.Value, People = count });
                people[client.Value] = people.GetValueOrDefault(client.Value) + count;
            }
            // Street beauty starts as the sum of every building's base beauty.
            beauty += data.Beauty;
            buildings.Add(building);
        }

        MissionDefaultSave save = Asset<MissionDefaultSave>(name + "DefaultSave");
        // The save starts on day 1 with the given money and with empty lists of perfect recipes,
        // perfect selections and service statuses.
        Set(save, "_saveData", new MissionSaveData
        {
            MissionName = name,
            GameManagerSaveData = new GameManagerSaveData { Day = 1 },
            StreetManagerSaveData = new StreetManagerSaveData
            {
                Beauty = beauty,
                People = people.Select(p => new PeopleSaveData { ClientType = p.Key, People = p.Value }).ToList(),
                Buildings = buildings,
            },
            MoneyManagerSaveData = new MoneyManagerSaveData { Money = money },
            ShopsManagerSaveData = new ShopsManagerSaveData { PerfectRecipes = new List<PerfectRecipeSaveData>(), PerfectSelections = new List<PerfectSelectionSaveData>() },
            ServicesManagerSaveData = new ServicesManagerSaveData { ServicesStatus = new List<ServiceStatusSaveData>() },
        });
        return save;
    }

    /// <summary>
    /// Turns emotion and text pairs into dialogue lines, keeping their order.
    /// </summary>
    private static DialogueInfo[] Lines(params (ETanukiEmotion emotion, string text)[] lines)
        => lines.Select(l => new DialogueInfo { Emotion = l.emotion, Text = l.text }).ToArray();

    /// <summary>
    /// The sprite name is Unlock plus the title with spaces kept, for example UnlockElderly people.
    /// </summary>
    private static PopupUnlockData Popup(string title, string description)
        => new PopupUnlockData { Sprite = Sprite("Unlock" + title), Title = title, Description = description };

    /// <summary>
    /// Building and client default to each enum's zero value when not passed. Constraint and
    /// optional are separate flags.
    /// </summary>
    private static ObjectiveData Objective(EObjectiveType type, int value, string description, EBuildingType building = default,
        EClientType client = default, bool constraint = false, bool optional = false)
    {
        ObjectiveData data = Asset<ObjectiveData>(type.ToString());
        Set(data, "_type", type);
        Set(data, "_intParameter", value);
        Set(data, "_buildingTypeParameter", building);
        Set(data, "_clientTypeParameter", client);
        Set(data, "_isConstraint", constraint);
        Set(data, "_isOptional", optional);
        Set(data, "_description", description);
        return data;
    }

    /// <summary>
    /// One event of each kind; the missions draw from the first ones, and later missions from more.
    /// </summary>
    private static DailyEventData[] CreateDailyEvents()
    {
        // Fourteen events in this order. Missions refer to them by position, so reordering changes
        // which events the early missions get.
        return new[]
        {
            Event(EDailyEventType.MoneyChange, 30, "A gift from the town", "The town gives the street $30."),
            Event(EDailyEventType.ClientsBonusPercentage, 25, "Holiday", "25% more clients in every shop today."),
            Event(EDailyEventType.TrashBonusPercentage, 50, "Picnic day", "People drop 50% more trash today."),
            Event(EDailyEventType.BuildingsPriceBonusPercentage, -20, "Builders' sale", "Buildings cost 20% less today."),
            Event(EDailyEventType.UpgradesPriceBonusPercentage, -25, "Upgrade sale", "Upgrades cost 25% less today."),
            Event(EDailyEventType.TasteChangeInAllShopsForClientType, 0, "New trend", "Young people changed their tastes.", client: EClientType.Young),
            Event(EDailyEventType.CatsBonusPercentage, 100, "Cat day", "Twice as many cats today."),
            Event(EDailyEventType.ClientsOfClientTypeBonusPercentage, 30, "Elderly outing", "30% more elderly clients today.", client: EClientType.Old),
            Event(EDailyEventType.BikesBonusPercentage, 100, "Bike race", "Twice as many bikes today."),
            Event(EDailyEventType.ProfitShiftForClientTypeValue, -2, "Pay day", "Prices feel $2 cheaper to young people today.", client: EClientType.Young),
            Event(EDailyEventType.YoungBecomesOld, 0, "Birthday", "A young resident is now elderly."),
            Event(EDailyEventType.BuildingTypePriceBonusPercentage, -30, "Boba sale", "Boba shops cost 30% less today.", building: EBuildingType.ShopBoba),
            Event(EDailyEventType.ClientsInShopTypeBonusPercentage, 30, "Ramen day", "30% more clients at ramen shops today.", building: EBuildingType.ShopRamen),
            Event(EDailyEventType.TasteChangeInShopTypeForClientType, 0, "New ramen taste", "Elderly people want a new ramen recipe.",
                building: EBuildingType.ShopRamen, client: EClientType.Old),
        };
    }

    /// <summary>
    /// Following the descriptions above, the int parameter is a percentage for the bonus events, a
    /// dollar amount for MoneyChange and the profit shift, and 0 where the type uses none.
    /// </summary>
    private static DailyEventData Event(EDailyEventType type, int value, string title, string description,
        EBuildingType building = default, EClientType client = default)
    {
        DailyEventData data = Asset<DailyEventData>(type.ToString());
        Set(data, "_type", type);
        Set(data, "_intParameter", value);
        Set(data, "_buildingTypeParameter", building);
        Set(data, "_clientTypeParameter", client);
        Set(data, "_title", title);
        Set(data, "_description", description);
        // Every event's button reads OK.
        Set(data, "_buttonText", "OK");
        return data;
    }
}
