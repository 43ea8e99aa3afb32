/*
 * Draws a custom cursor object at the mouse position each frame and hides the system cursor while
 * the application has focus. It sets the hover animation whenever a 2D physics collider lies under
 * the mouse. Static methods let other code play a pet animation, toggle the cursor object and
 * apply the big or normal scale chosen in settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CursorManager : SingletonMultiScene<CursorManager>
{
    const string ANIMATOR_BOOL_HOVERING = "IsHovering";
    const string ANIMATOR_TRIGGER_PETCAT = "PetCat";

    [SerializeField] GameObject _cursorObject = null;
    [SerializeField] Animator _animator = null;
    [SerializeField] float _petAnimationTime = 1f;

    [SerializeField] Vector3 _normalScale = new Vector3(1, 1, 1);
    [SerializeField] Vector3 _bigScale = new Vector3(2.5f, 2.5f, 2.5f);

    /// <summary>
    /// A shared hit buffer reused each frame; only whether any hit was found matters, and at most
    /// 20 hits are stored.
    /// </summary>
    static RaycastHit2D[] _raycastHits = new RaycastHit2D[20];

    void Start()
    {
        Cursor.visible = false;
    }

    void OnApplicationFocus(bool hasFocus)
    {
        Cursor.visible = !hasFocus;
        _cursorObject.SetActive(hasFocus);
    }

    void Update()
    {
        _cursorObject.transform.position = Input.mousePosition;

        bool isHovering = Physics2D.RaycastNonAlloc(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, _raycastHits) > 0;
        _animator.SetBool(ANIMATOR_BOOL_HOVERING, isHovering);
    }

    public static void PetCat()
    {
        // Stopping the running coroutines first restarts the pet wait instead of stacking several.
        _instance.StopAllCoroutines();
        _instance.StartCoroutine(PetCatCoroutine());
    }

    public static IEnumerator PetCatCoroutine()
    {
        _instance._animator.SetTrigger(ANIMATOR_TRIGGER_PETCAT);
        yield return new WaitForSecondsRealtime(_instance._petAnimationTime);
    }

    public static void SetCursorObjectActive(bool status)
    {
        _instance._cursorObject.SetActive(status);
    }

    public static void RefreshCursorSize()
    {
        _instance._cursorObject.transform.localScale = SettingsManager.IsBigCursor ? _instance._bigScale : _instance._normalScale;
    }
}
