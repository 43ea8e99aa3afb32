using System.IO;
using System.Linq;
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
        SteamUserStats.ResetAllStats(true);
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("towntest").FullName;
        Application.persistentDataPath = DataPath;
        Random.InitState(seed);
        Commands.Start();
        Run("wait 1");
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
        SkipDialogue();
        Run("click IntroOutroManager.OnStartButtonClicked", "wait 2");
        for (int i = 0; i < 5 && Run("click PopupManager.OnConfirmButtonClicked").Length == 0; i++)
            Run("wait 1");
        return this;
    }

    /// <summary>Clicks through an open dialogue, a line at a time.</summary>
    public void SkipDialogue()
    {
        for (int i = 0; i < 20 && DialogueManager.IsShowingDialogue; i++)
            Run("key Mouse0", "key Mouse0", "wait 1");
    }
}
