/*
 * One service tab. It is locked, meaning not interactable with the animator's Locked flag set,
 * whenever GameData reports the service unavailable, and when switched on it asks the window to
 * show its service.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServiceToggle : MonoBehaviour
{
    private const string ANIMATOR_BOOL_LOCKED = "Locked";

    [SerializeField]
    private EServiceName _service;
    [SerializeField]
    private Toggle _toggle;
    [SerializeField]
    private ServiceManagementWindow _window;
    [SerializeField]
    private Animator _animator;

    public EServiceName Service
    {
        get
        {
            return _service;
        }
    }

    public void RefreshInteractable()
    {
        _toggle.interactable = GameData.HasService(_service);
        _animator.SetBool(ANIMATOR_BOOL_LOCKED, !GameData.HasService(_service));
    }

    public void SetToggleOnWithoutNotify(bool status)
    {
        _toggle.SetIsOnWithoutNotify(status);
    }

    public void OnToggleClicked(bool status)
    {
        // Switch-off events are ignored, so only the newly selected tab reaches the window.
        if (status)
        {
            _window.ChangeService(_service);
        }
    }
}
