using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started as the start does: a fresh engine, its own save folder and a seeded Random.
/// </summary>
public class TestGame
{
    public readonly Commands Commands = new Commands(TextWriter.Null);
    public readonly string DataPath;

    public TestGame(string dataPath = null, int seed = 1)
    {
        Engine.Reset();
        ResetStatics();
        SteamUserStats.ResetAllStats(true);
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("towntest").FullName;
        Application.persistentDataPath = DataPath;
        Random.InitState(seed);
        Commands.Start();
        Run("wait 1");
    }

    private static Dictionary<FieldInfo, object> _statics;

    /// <summary>
    /// The game's static fields back to what a fresh process has (as first read), static tables
    /// emptied: a start or restart keeps nothing in memory from the last one.
    /// </summary>
    private static void ResetStatics()
    {
        _statics ??= typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral).ToDictionary(f => f, f => f.GetValue(null));
        foreach (var (field, value) in _statics)
        {
            if (!field.IsInitOnly) field.SetValue(null, value);
            if (value is not System.Array && value is System.Collections.IEnumerable and not string)
                value.GetType().GetMethod("Clear", System.Type.EmptyTypes)?.Invoke(value, null);
        }
    }

    /// <summary>Runs typed commands and returns what they printed.</summary>
    public string Run(params string[] lines) => string.Concat(lines.Select(Commands.Run));

    public string Show() => Commands.Run("show");

    /// <summary>The first active component of that type.</summary>
    public static T Find<T>() where T : Component =>
        Commands.All<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy);

    /// <summary>The same save folder, started anew as a restart of the program would.</summary>
    public TestGame Restart() => new TestGame(DataPath);

    /// <summary>From the menu into Mission 1, through its intro, to the first management phase.</summary>
    public TestGame StartMission1()
    {
        Run("click MenuPanelMain.OnContinueButtonClicked", "wait 4");
        return PastIntro();
    }

    /// <summary>From the builder sandbox's button in the menu to its first management phase.</summary>
    public TestGame StartSandbox()
    {
        Run("click MenuPanelMain.OnSandboxPanelButtonClicked", "wait 1", "click MenuPanelSandbox.OnSandboxBuilderStartButtonClicked", "wait 4");
        return PastIntro();
    }

    /// <summary>Through the intro dialogue and panel, and the popups that follow.</summary>
    private TestGame PastIntro()
    {
        SkipDialogue();
        Run("click IntroOutroManager.OnStartButtonClicked", "wait 2");
        ClosePopups();
        return this;
    }

    /// <summary>Confirms the popups shown, one after the other.</summary>
    public void ClosePopups()
    {
        for (int i = 0; i < 5 && Run("click PopupManager.OnConfirmButtonClicked").Length == 0; i++)
            Run("wait 1");
    }

    /// <summary>Clicks through an open dialogue, a line at a time.</summary>
    public void SkipDialogue()
    {
        for (int i = 0; i < 20 && DialogueManager.IsShowingDialogue; i++)
            Run("key Mouse0", "key Mouse0", "wait 1");
    }
}
