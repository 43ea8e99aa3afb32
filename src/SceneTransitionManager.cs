/*
 * Runs a scene change behind a transition animation. LoadScene picks a random hint, sets normal
 * time speed, fades out the music of the menu or end scene if that is the active one, and starts a
 * coroutine. The coroutine plays the quit animation, saves global data, loads the scene
 * asynchronously, resets time and plays the arrive animation. A loading flag makes any call during
 * a running transition only log a warning.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransitionManager : SingletonMultiScene<SceneTransitionManager>
{
    public const string SCENE_MENU = "MenuScene";
    public const string SCENE_MENU_END = "EndScene";
    public const string SCENE_GAME = "GameScene";

    private const string ANIMATOR_TRANSITION_QUIT = "Quit";
    private const string ANIMATOR_TRANSITION_ARRIVE = "Arrive";

    [SerializeField] private Animator _transitionAnimator;
    [SerializeField] private float _transitionAnimTime = 1f;
    [SerializeField] private float _transitionBufferTime = 0.2f;

    [Header("Scene Transition Hints")] [SerializeField]
    private TMP_Text _hintText;

    [TextArea(1, 2)] [SerializeField] private string[] _hints;

    private bool _isLoading;

    public static void LoadScene(string sceneName)
    {
        if (!_instance._isLoading)
        {
            // Random.Range with int arguments excludes its maximum, so every index of _hints can
            // come up; an empty array makes this indexing throw.
            _instance._hintText.text = _instance._hints[Random.Range(0, _instance._hints.Length)];
            TimeManager.ChangeTimeSpeed(EdaytimeSpeedName.Normal);
            // StartCoroutine runs the coroutine up to its first yield immediately, so _isLoading
            // is already true when this call returns and a second LoadScene in the same frame is
            // refused.
            _instance.StartCoroutine(_instance.TransitionAndLoad(sceneName));

            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName(SCENE_MENU))
            {
                MenuMusicManager menuMusicManager = FindObjectOfType<MenuMusicManager>();
                if (menuMusicManager != null) menuMusicManager.FadeOut();
            }

            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName(SCENE_MENU_END))
            {
                EndMenuMusicManager endMenuMusicManager = FindObjectOfType<EndMenuMusicManager>();
                if (endMenuMusicManager != null) endMenuMusicManager.FadeOut();
            }
        }
        else
        {
            Debug.LogWarning("SceneTransitionManager is already loading");
        }
    }

    private IEnumerator TransitionAndLoad(string sceneName)
    {
        _isLoading = true;
        _transitionAnimator.SetTrigger(ANIMATOR_TRANSITION_QUIT);
        // Realtime waits ignore Time.timeScale, so the transition keeps the same length whether
        // the game is paused or sped up.
        yield return new WaitForSecondsRealtime(_transitionAnimTime);

        SaveManager.SaveGlobal();
        yield return new WaitForSecondsRealtime(_transitionBufferTime);


        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        // Polled once per frame until the new scene has finished loading, and only then is time
        // reset.
        while (!asyncLoad.isDone)
        {
            yield return null;
        }

        TimeManager.ResetTime();
        yield return new WaitForSecondsRealtime(_transitionBufferTime);

        _transitionAnimator.SetTrigger(ANIMATOR_TRANSITION_ARRIVE);
        _isLoading = false;
    }
}
