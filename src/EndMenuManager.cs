/*
 * Runs the end screen: on start it plays a dialogue, and once that dialogue completes it fades the
 * music in, triggers the credits animation and arms a timer that keeps spawning random lightbug
 * prefabs at random horizontal positions. Pressing Escape at any time loads the main menu.
 */
using UnityEngine;

public class EndMenuManager : Singleton<EndMenuManager>
{
    [SerializeField] private DialogueInfo[] _dialogue;
    [SerializeField] private Animator _animator;

    [Header("Lightbugs")]
    [SerializeField] private GameObject[] _lightbugsPrefabs;
    [SerializeField] private Transform _lightbugsHolder;
    [SerializeField] private float _lightbugsFrequencyMin = 1;
    [SerializeField] private float _lightbugsFrequencyMax = 2;

    private float _lightbugsTimer;

    private void Start()
    {
        SoundsManager.Initialize();

        DialogueManager.Initialize();
        // StartPostDialogue is passed as the completion callback, so the credits and lightbugs
        // begin only after the dialogue ends.
        DialogueManager.StartDialogue(_dialogue, StartPostDialogue, true);
    }

    public static void StartPostDialogue()
    {
        EndMenuMusicManager endMenuMusicManagerScript = FindObjectOfType<EndMenuMusicManager>();
        if (endMenuMusicManagerScript != null)
            endMenuMusicManagerScript.FadeIn();

        _instance._animator.SetTrigger("Credits");
        // Arming the timer is what starts spawning; until then it is zero and UpdateLightbugs does
        // nothing.
        _instance._lightbugsTimer = Random.Range(_instance._lightbugsFrequencyMin, _instance._lightbugsFrequencyMax);
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
            SceneTransitionManager.LoadScene(SceneTransitionManager.SCENE_MENU);

        UpdateLightbugs();
    }

    private void UpdateLightbugs()
    {
        if (_lightbugsTimer > 0)
        {
            // Unscaled time keeps lightbugs spawning even when the time scale is zero.
            _lightbugsTimer -= Time.unscaledDeltaTime;
            if (_lightbugsTimer <= 0)
            {
                // Each spawn picks a random prefab and an x offset in [-980, 980] inside the
                // holder, then re-arms the timer with a fresh delay between min and max, e.g. 1 to
                // 2 seconds with the defaults.
                GameObject lightbugGameObject = Instantiate(_lightbugsPrefabs[Random.Range(0, _lightbugsPrefabs.Length)], _lightbugsHolder);
                Vector2 position = (lightbugGameObject.transform as RectTransform).anchoredPosition;
                position.x = Random.Range(-980f, 980f);
                (lightbugGameObject.transform as RectTransform).anchoredPosition = position;
                _lightbugsTimer = Random.Range(_lightbugsFrequencyMin, _lightbugsFrequencyMax);
            }
        }
    }
}
