/*
 * Base menu panel: opening makes its buttons interactable and fires the panel's own animator
 * trigger, and closing disables them and fires a shared trigger. The back button closes the panel
 * and asks the menu manager to open the main panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : MonoBehaviour
{
    private const string ANIMATOR_TRIGGER_CLOSE = "Main";

    [SerializeField] protected Button[] _buttons;

    [Header("Animation")]
    [SerializeField] protected Animator _animator;
    [SerializeField] private string _animationTrigger;

    public virtual void Open()
    {
        SetButtonsInteractable(true);
        _animator.SetTrigger(_animationTrigger);
    }

    public virtual void Close()
    {
        SetButtonsInteractable(false);
        _animator.SetTrigger(ANIMATOR_TRIGGER_CLOSE);
    }

    protected void SetButtonsInteractable(bool status)
    {
        foreach (Button button in _buttons)
            button.interactable = status;
    }

    public void OnButtonBackToMainClicked()
    {
        Close();
        MainMenuManager.OpenPanelMain();
    }
}
