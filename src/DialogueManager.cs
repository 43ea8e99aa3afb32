/*
 * Shows queued tanuki dialogue lines one at a time in a panel driven by animator triggers.
 * StartDialogue appends lines to a static queue and either opens at once or fires the Delay
 * trigger, after which OnAnimatorDelayEnd has to be called to open. Each left click, right click
 * or space either completes the line being typed or moves to the next one. When the queue is empty
 * the Close trigger fires and time is reset, and the stored callback runs in OnAnimatorCloseEnd.
 * Typing waits in real seconds, so it does not depend on Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : Singleton<DialogueManager>
{
    /// <summary>
    /// Runs once, after the dialogue's close animation ends.
    /// </summary>
    public delegate void DialogueCompletedCallback();

    private const string ANIMATOR_TRIGGER_TANUKIPOP = "TanukiPop";
    private const string ANIMATOR_TRIGGER_OPEN = "Open";
    private const string ANIMATOR_TRIGGER_CLOSE = "Close";
    private const string ANIMATOR_TRIGGER_DELAY = "Delay";

    [Header("Data")]
    [SerializeField] private TanukiEmotionSprite[] _tanukiEmotionSprites;
    [Header("Inner References")]
    [SerializeField] private Image _tanuki;
    [SerializeField] private TMP_Text _contentText;
    [SerializeField] private Animator _animator;
    [SerializeField] private GameObject _arrow;
    [Header("Settings")]
    [SerializeField] private int _dialogueSoundFrequency = 5;
    [SerializeField] private float _textSpeed = 10;

    /// <summary>
    /// The full text of the line on screen, written out whole when typing is skipped or finishes.
    /// </summary>
    private static string _currentLine;
    /// <summary>
    /// StartDialogue appends to this queue, so a dialogue started while another shows is queued
    /// behind it, and its callback replaces the earlier one.
    /// </summary>
    private static readonly List<DialogueInfo> _currentDialogue = new List<DialogueInfo>();
    private static bool _isShowingDialogue;
    /// <summary>
    /// Tells Update whether a press should finish the current line or move on to the next.
    /// </summary>
    private static bool _isTypingDialogue;
    private static DialogueCompletedCallback _currentCallback;

    public static bool IsShowingDialogue
    {
        get
        {
            return _isShowingDialogue;
        }
    }

    public static void Initialize()
    {
        _currentDialogue.Clear();
        _isShowingDialogue = false;
    }

    private void Update()
    {
        if (_isShowingDialogue)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Mouse1) || Input.GetKeyDown(KeyCode.Space))
            {
                if (_isTypingDialogue)
                {
                    ShowCompletedDialogue();
                }
                else
                {
                    ShowNextDialogue();
                }
            }
        }
    }

    public static void StartDialogue(DialogueInfo[] dialogue, DialogueCompletedCallback callback, bool shouldDelay = false, bool shouldPause = false)
    {
        // Stored before the empty check, so an empty or null dialogue runs its callback at once
        // through OnAnimatorCloseEnd, with no animation.
        _currentCallback = callback;

        if (dialogue == null || dialogue.Length == 0)
        {
            Instance.OnAnimatorCloseEnd();
            return;
        }

        _currentDialogue.AddRange(dialogue);

        // With a delay, nothing is shown until OnAnimatorDelayEnd is called.
        if (shouldDelay)
        {
            Instance._animator.SetTrigger(ANIMATOR_TRIGGER_DELAY);
        }
        else
        {
            Instance.OnAnimatorDelayEnd();
        }

        if (shouldPause)
        {
            // Time stays stopped until EndDialogue calls TimeManager.ResetTime.
            TimeManager.StopTime();
        }
    }

    private static void ShowNextDialogue()
    {
        if (_currentDialogue.Count == 0)
        {
            EndDialogue();
        }
        else
        {
            Instance._animator.SetTrigger(ANIMATOR_TRIGGER_TANUKIPOP);

            DialogueInfo dialogue = _currentDialogue[0];
            // Lines are taken from the front, in the order they were added.
            _currentDialogue.RemoveAt(0);

            ShowDialogue(dialogue);

            // Set only when a line is shown, so during a delay Update ignores input.
            _isShowingDialogue = true;
        }
    }

    private static void EndDialogue()
    {
        SoundsManager.PlaySound(ESoundName.ClicMid, 1, 1f);

        Instance._animator.SetTrigger(ANIMATOR_TRIGGER_CLOSE);
        // Time is reset whether or not this dialogue paused it.
        TimeManager.ResetTime();

        _isShowingDialogue = false;
    }

    private static void ShowDialogue(DialogueInfo dialogueInfo)
    {
        Instance._arrow.SetActive(false);


        Instance._tanuki.sprite = Instance.GetTanukiSprite(dialogueInfo.Emotion);

        _currentLine = dialogueInfo.Text;
        Instance.StartCoroutine(Instance.TypeDialogueLine());
    }

    private static void ShowCompletedDialogue()
    {
        // Stops the typing coroutine, and also any other coroutine running on this component.
        Instance.StopAllCoroutines();

        _isTypingDialogue = false;

        Instance._contentText.text = _currentLine;
        Instance._arrow.SetActive(true);
    }

    private IEnumerator TypeDialogueLine()
    {
        _isTypingDialogue = true;
        _contentText.text = "";

        // Tracks being inside a rich text tag between '<' and '>'. Characters within a tag are
        // appended with no wait or sound, so a tag such as <b> appears in one step.
        bool isInsideBalise = false;
        int charactersUntilSound = 0;
        foreach (char c in _currentLine.ToCharArray())
        {
            _contentText.text += c;

            if (c == '<')
            {
                isInsideBalise = true;
            }

            if (c == '>')
            {
                isInsideBalise = false;
            }

            if (!isInsideBalise)
            {
                // The counter starts at 0, so the first visible character plays a sound; after
                // that, a sound plays every _dialogueSoundFrequency characters (with 5: characters
                // 1, 6, 11).
                charactersUntilSound--;
                if (charactersUntilSound <= 0)
                {
                    SoundsManager.PlaySound(ESoundName.Dialogue, 1, Random.Range(0.9f, 1.1f));
                    charactersUntilSound = _dialogueSoundFrequency;
                }

                float delay;

                // With a text speed of 10, a normal character waits 0.1 s, a line break 0.5 s and
                // a period 1 s.
                switch (c)
                {
                    case '\n':
                        delay = 5f / _textSpeed;
                        break;
                    case '.':
                        delay = 10f / _textSpeed;
                        break;
                    default:
                        delay = 1f / _textSpeed;
                        break;
                }

                yield return new WaitForSecondsRealtime(delay);
            }
        }

        // Finishing naturally leaves the same state as skipping: full text, arrow shown, typing
        // flag cleared.
        ShowCompletedDialogue();
    }

    private Sprite GetTanukiSprite(ETanukiEmotion emotion)
    {
        foreach (TanukiEmotionSprite tanukiEmotionSprite in _tanukiEmotionSprites)
        {
            if (tanukiEmotionSprite.Emotion == emotion)
            {
                return tanukiEmotionSprite.Sprite;
            }
        }

        // Returns null when no sprite is set for the emotion.
        return null;
    }

    public void OnAnimatorCloseEnd()
    {
        if (_currentCallback != null)
        {
            DialogueCompletedCallback callback = _currentCallback;
            // Cleared before the call so a later close animation does not run it again, and a
            // dialogue that the callback starts keeps its own callback.
            _currentCallback = null;
            callback();
        }
    }

    public void OnAnimatorDelayEnd()
    {
        // Also called directly by StartDialogue when no delay is asked for.
        Instance._animator.SetTrigger(ANIMATOR_TRIGGER_OPEN);
        ShowNextDialogue();
    }

}
