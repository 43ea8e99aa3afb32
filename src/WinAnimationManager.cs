/*
 * Plays the win animation and, when the animator reports its end, starts the mission's outro
 * dialogue with the callback stored at start. IsPlayingAnimation is true between those two points.
 */
using UnityEngine;

public class WinAnimationManager : Singleton<WinAnimationManager>
{
    private const string ANIMATOR_TRIGGER_WIN = "Win";

    public static bool IsPlayingAnimation => _isPlayingAnimation;
    private static DialogueManager.DialogueCompletedCallback _callback;
    private static bool _isPlayingAnimation;

    [SerializeField] private Animator _animator;

    public static void StartAnimation(DialogueManager.DialogueCompletedCallback callback)
    {
        // Only one callback is held, so a second start before the end replaces the first.
        _callback = callback;
        _instance._animator.SetTrigger(ANIMATOR_TRIGGER_WIN);
        _isPlayingAnimation = true;
    }

    public void OnAnimatorAnimationEnd()
    {
        DialogueManager.StartDialogue(MissionParameters.OutroDialogue, _callback);
        _isPlayingAnimation = false;
    }

}
