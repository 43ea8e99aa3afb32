/*
 * Drives the game from typed text lines. Run splits a line into a command word and one argument,
 * then runs the command inside Execute. Execute gathers every printed line into a fresh buffer,
 * turns a thrown exception into an error line and copies the engine's quit request into Quit. It
 * then writes the text to the output and returns it. Game time moves only through Frame, in steps
 * of FrameTime: click and key run one frame after acting, and wait runs many. Start registers the
 * scene builders and loads the menu before the first frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The typed commands: click, key, wait, show, quit. Each command's output is returned and also
/// written to the output given (standard output by default).
/// </summary>
public class Commands
{
    public const float FrameTime = 1f / 30f;

    private readonly TextWriter _output;
    /// <summary>
    /// Execute replaces this buffer for each command. Print writes only here, so lines printed by
    /// Frame or Wait reach the output only when they run inside an Execute action.
    /// </summary>
    private StringWriter _buffer;

    /// <summary>
    /// Set by the quit command or by the engine's quit request. Once it is true, Frame does
    /// nothing.
    /// </summary>
    public bool Quit { get; private set; }

    public Commands(TextWriter output = null)
    {
        _output = output ?? Console.Out;
    }

    /// <summary>
    /// Registers the three scene builders, loads MenuScene and runs its first frame.
    /// </summary>
    public string Start()
    {
        SceneManager.RegisterScene(SceneTransitionManager.SCENE_MENU, MenuScene.Build);
        SceneManager.RegisterScene(SceneTransitionManager.SCENE_GAME, GameScene.Build);
        SceneManager.RegisterScene(SceneTransitionManager.SCENE_MENU_END, EndScene.Build);
        SceneManager.LoadSceneAsync(SceneTransitionManager.SCENE_MENU);
        return Execute(() => Frame());
    }

    public string Run(string line)
    {
        // Splits on any whitespace into at most two parts, so the whole rest of the line after the
        // command word is one argument; with no second word, arg stays null.
        string[] words = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # return an empty string without running Execute, so
        // nothing is written and no frame runs.
        if (words.Length == 0 || words[0].StartsWith("#")) return "";
        string arg = words.Length > 1 ? words[1].Trim() : null;
        return Execute(() =>
        {
            switch (words[0])
            {
                case "click": Click(arg); break;
                case "key": Key(arg); break;
                // Parsed with the invariant culture. A missing or malformed number throws, and
                // Execute prints it as an error line.
                case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "show": Show(); break;
                case "quit": Quit = true; break;
                default: Print("unknown command: " + line.Trim() + " (click, key, wait, show, quit)"); break;
            }
        });
    }

    private string Execute(Action action)
    {
        _buffer = new StringWriter();
        try
        {
            action();
        }
        catch (Exception e)
        {
            // Only the message is printed here, while Frame prints the whole exception. Lines
            // printed before the failure are still written and returned.
            Print("error: " + e.Message);
        }
        if (Engine.QuitRequested) Quit = true;
        string text = _buffer.ToString();
        _output.Write(text);
        _output.Flush();
        return text;
    }

    private void Print(string text)
    {
        _buffer.WriteLine(text);
    }

    /// <summary>
    /// One frame of 1/30 s; an exception thrown by the game is printed and the program goes on, as
    /// the engine logs it.
    /// </summary>
    public void Frame()
    {
        if (Quit) return;
        try
        {
            Engine.Frame(FrameTime);
        }
        catch (Exception e)
        {
            Print("exception: " + e);
        }
        if (Engine.QuitRequested) Quit = true;
    }

    public void Wait(float seconds)
    {
        // Rounds to the nearest whole frame and runs at least one: 2.5 s gives 75 frames, 0.1 s
        // gives 3, and 0 or a negative time gives 1. The loop stops early once Quit is set.
        int frames = Mathf.Max(1, (int)Math.Round(seconds / FrameTime));
        for (int i = 0; i < frames && !Quit; i++) Frame();
    }

    private void Key(string arg)
    {
        // The key name is matched ignoring case. An unknown or missing name throws into Execute's
        // error line.
        Input.PressKey(Enum.Parse<KeyCode>(arg, true));
        Frame();
    }

    /// <summary>
    /// click Type[#n].Method [arg]: the control tied to that handler on the n-th active component
    /// of that type, or the component itself when it is a pointer target.
    /// </summary>
    private void Click(string arg)
    {
        string[] parts = (arg ?? "").Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        // The split is made at the final dot, so everything before it is the type part. A missing
        // dot, or a dot in first place, gives the usage line.
        int dot = parts.Length > 0 ? parts[0].LastIndexOf('.') : -1;
        if (dot <= 0)
        {
            Print("usage: click Type[#n].Method [arg]");
            return;
        }
        string typeName = parts[0].Substring(0, dot);
        string method = parts[0].Substring(dot + 1);
        string value = parts.Length > 1 ? parts[1].Trim() : null;
        int index = 0;
        // An optional #n picks a match counted from 0: "Building#1.OnUpgradeButtonClicked" gives
        // type Building, index 1 and that method.
        int hash = typeName.IndexOf('#');
        if (hash >= 0)
        {
            index = int.Parse(typeName.Substring(hash + 1));
            typeName = typeName.Substring(0, hash);
        }

        // Matches the exact runtime class name, not base classes, among active components only, in
        // the depth-first order of All.
        List<MonoBehaviour> targets = All<MonoBehaviour>()
            .Where(c => c.GetType().Name == typeName && c.isActiveAndEnabled).ToList();
        if (index >= targets.Count)
        {
            Print($"no active {typeName}#{index} ({targets.Count} active)");
            return;
        }
        MonoBehaviour target = targets[index];

        List<Selectable> controls = All<Selectable>().Where(s => Placeholders.IsTied(s, target, method)).ToList();
        Selectable control = controls.FirstOrDefault(s => s.isActiveAndEnabled);
        // Pointer handlers are tried only when no control at all is tied to the method. If the
        // target lacks that handler, the messages below report nothing tied.
        if (control == null && controls.Count == 0 && Point(target, method))
        {
            Frame();
            return;
        }
        if (control == null)
        {
            Print(controls.Count > 0 ? $"not shown: {typeName}.{method}" : $"nothing tied to {typeName}.{method}");
            return;
        }
        // A refused click runs no frame.
        if (!control.interactable)
        {
            Print($"refused: {Path(control.transform)} is not interactable");
            return;
        }

        switch (control)
        {
            case Button button:
                button.onClick.Invoke();
                break;
            case Toggle toggle:
                // With no value the toggle flips. Otherwise "on" or "true", in any letter case,
                // turns it on, and any other word turns it off.
                toggle.isOn = value == null ? !toggle.isOn : value.ToLowerInvariant() is "on" or "true";
                break;
            case TMP_Dropdown dropdown:
                // The value is an option index; no value selects 0, and a non-number throws.
                dropdown.value = int.Parse(value ?? "0");
                break;
            case TMP_InputField input:
                // onEndEdit is raised after setting the text, so listeners see a finished edit.
                input.text = value ?? "";
                input.onEndEdit.Invoke(input.text);
                break;
        }
        Frame();
    }

    private static bool Point(MonoBehaviour target, string method)
    {
        PointerEventData data = new PointerEventData();
        // Returns false for any other method name, or when the target lacks the matching
        // interface.
        if (method == "OnPointerDown" && target is IPointerDownHandler down) down.OnPointerDown(data);
        else if (method == "OnPointerEnter" && target is IPointerEnterHandler enter) enter.OnPointerEnter(data);
        else if (method == "OnPointerExit" && target is IPointerExitHandler exit) exit.OnPointerExit(data);
        else return false;
        return true;
    }

    /// <summary>
    /// The active scene, then every active non-empty text with its object path.
    /// </summary>
    private void Show()
    {
        Print("Scene: " + SceneManager.GetActiveScene().name);
        foreach (TMP_Text text in All<TMP_Text>())
        {
            if (text.isActiveAndEnabled && !string.IsNullOrEmpty(text.text))
                Print(Path(text.transform) + ": " + text.text.Replace("\n", "\\n"));
        }
    }

    private static string Path(Transform transform)
    {
        return transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;
    }

    /// <summary>
    /// Components of type T in the live hierarchy, depth-first in creation order, active or not.
    /// </summary>
    public static IEnumerable<T> All<T>() where T : Component
    {
        // The root list is copied first, while children are walked lazily as the caller iterates.
        foreach (GameObject root in Engine.RootGameObjects.ToList())
            foreach (T component in Walk<T>(root.transform))
                yield return component;
    }

    public static IEnumerable<T> Walk<T>(Transform transform) where T : Component
    {
        foreach (T component in transform.gameObject.GetComponents<T>())
            yield return component;
        for (int i = 0; i < transform.childCount; i++)
            foreach (T component in Walk<T>(transform.GetChild(i)))
                yield return component;
    }
}
