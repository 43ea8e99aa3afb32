/*
 * Presses the assigned button when Escape is pressed, but only while this object is active and the
 * button is interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonCloseKeyboardShortcut : MonoBehaviour
{
    [SerializeField] private Button _button;

    // Update is called once per frame
    void Update()
    {
        if (gameObject.activeInHierarchy && _button.interactable && Input.GetKeyDown(KeyCode.Escape))
        {
            _button.onClick?.Invoke();
        }
    }
}
