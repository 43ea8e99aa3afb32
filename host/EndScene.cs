using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds EndScene: the closing dialogue, then the credits with rising lightbugs.
/// </summary>
public static class EndScene
{
    public static void Build()
    {
        MenuScene.Add<Camera>("Main Camera");
        MenuScene.SceneManagers();
        // The music object carries its own AudioSource, set to loop.
        MenuScene.Add<EndMenuMusicManager>("EndMenuMusicManager").gameObject.AddComponent<AudioSource>().loop = true;
        Dialogue(null);

        EndMenuManager end = MenuScene.Add<EndMenuManager>("End");
        GameAssets.Set(end, "_dialogue", new[]
        {
            new DialogueInfo { Emotion = ETanukiEmotion.Waving, Text = "The street is finished. Thank you for playing." },
        });
        Animator animator = end.gameObject.AddComponent<Animator>();
        GameAssets.Set(end, "_animator", animator);
        GameObject credits = MenuScene.Child(end.transform, "Credits");
        MenuScene.Text(credits.transform, "Title", "Credits");
        MenuScene.Text(credits.transform, "Text", "Press Escape to return to the menu.");
        MenuScene.Views.Add(animator, credits);
        // The credits start hidden.
        credits.SetActive(false);

        GameObject holder = MenuScene.Child(credits.transform, "Lightbugs");
        holder.AddComponent<RectTransform>();
        GameAssets.Set(end, "_lightbugsHolder", holder.transform);
        GameObject lightbug = GameObject.CreatePrefab("Lightbug");
        // The RectTransform handed to the EndMenuLightbug is on the lightbug's own object.
        GameAssets.Set(lightbug.AddComponent<EndMenuLightbug>(), "_rectTransform", lightbug.AddComponent<RectTransform>());
        lightbug.AddComponent<Image>();
        // A single lightbug prefab.
        GameAssets.Set(end, "_lightbugsPrefabs", new[] { lightbug });

        // Runs after every Set on the lightbug, so the references set above are in place before
        // it.
        Placeholders.Fill(lightbug);
    }

    /// <summary>
    /// The dialogue box: its animator's clips end on the events the dialogue waits for (the delay
    /// before it opens, and its closing), and show the box only while it is open.
    /// </summary>
    public static DialogueManager Dialogue(Transform parent)
    {
        DialogueManager dialogue = MenuScene.Add<DialogueManager>("Dialogue", parent);
        Animator animator = dialogue.gameObject.AddComponent<Animator>();
        // The Delay clip's event fires at 1 s and the Close clip's at 0.5 s; each calls the
        // DialogueManager method it names.
        animator.AddEvent("Delay", 1f, nameof(DialogueManager.OnAnimatorDelayEnd));
        animator.AddEvent("Close", 0.5f, nameof(DialogueManager.OnAnimatorCloseEnd));
        GameObject box = MenuScene.Child(dialogue.transform, "Open");
        // The box is the open view and the "Close" child the closed one.
        MenuScene.Views.Add(animator, box, MenuScene.Child(dialogue.transform, "Close"));
        // The box starts hidden.
        box.SetActive(false);
        GameAssets.Set(dialogue, "_animator", animator);
        GameAssets.Set(dialogue, "_tanuki", MenuScene.Add<Image>("Tanuki", box.transform));
        GameAssets.Set(dialogue, "_contentText", MenuScene.Text(box.transform, "Text", ""));
        GameAssets.Set(dialogue, "_arrow", MenuScene.Child(box.transform, "Arrow"));
        // One sprite for every ETanukiEmotion value, named "Tanuki" plus the value, so Waving gets
        // "TanukiWaving"; no emotion is left without a sprite.
        GameAssets.Set(dialogue, "_tanukiEmotionSprites", Enum.GetValues<ETanukiEmotion>()
            .Select(e => new TanukiEmotionSprite { Emotion = e, Sprite = new Sprite { name = "Tanuki" + e } }).ToArray());
        return dialogue;
    }
}
