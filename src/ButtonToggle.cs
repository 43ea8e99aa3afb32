/*
 * Copies the Toggle's on state into the Animator's "Toggled" bool every frame so the animation
 * always follows the toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonToggle : MonoBehaviour
{
    private const string ANIMATOR_BOOL_TOGGLED = "Toggled";

    [SerializeField] private Toggle _toggle;
    [SerializeField] private Animator _animator;

    private void Update()
    {
        _animator.SetBool(ANIMATOR_BOOL_TOGGLED, _toggle.isOn);
    }
}
