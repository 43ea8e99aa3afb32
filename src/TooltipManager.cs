/*
 * Keeps one tooltip that follows the mouse. The static methods set its text and show or hide it
 * through the shared _instance, and LateUpdate moves it each frame while it is active. The pivot
 * flips toward the side of the screen the mouse is on, so the tooltip grows toward the centre.
 * Between 40% and 60% of the screen the previous pivot is kept, so the tooltip does not flip back
 * and forth near the middle.
 */
using UnityEngine;
using TMPro;

public class TooltipManager : Singleton<TooltipManager>
{
    #region Serialized Fields
    [SerializeField] private float _tooltipOffset = 1.0f;
    [SerializeField] private GameObject _tooltipObject;
    [SerializeField] private RectTransform _tooltipTransform;
    [SerializeField] private TMP_Text _tooltipText;
    #endregion
    #region Instance Fields
    /// <summary>
    /// Kept between frames so the 40–60% band can reuse the last choice. It starts at (0,0), the
    /// bottom-left corner.
    /// </summary>
    private Vector2 _currentPivot;
    private Vector2 _currentOffset;
    #endregion
    #region MonoBehaviours
    private void Start()
    {
        // Hidden until ActivateTooltip is first called.
        _tooltipObject.SetActive(false);
    }
    private void LateUpdate()
    {
        if (_tooltipObject.activeInHierarchy)
        {

            // Example: mouse x 1200 on a 1920-wide screen gives 0.625, so pivot x becomes 1 and
            // the tooltip extends to the left of the cursor.
            float mousePositionPercentageX = Input.mousePosition.x / Screen.width;
            float mousePositionPercentageY = Input.mousePosition.y / Screen.height;
            if (mousePositionPercentageX >= 0.6f) _currentPivot.x = 1f;
            else if (mousePositionPercentageX <= 0.4f) _currentPivot.x = 0f;
            if (mousePositionPercentageY >= 0.6f)
            {
                _currentPivot.y = 1f;
            }
            else if (mousePositionPercentageY <= 0.4f)
            {
                _currentPivot.y = 0f;
            }
            // Only the top-left pivot hangs the tooltip below and right of the mouse, under the
            // cursor, so only it is offset, wherever the mouse is.
            _currentOffset = _currentPivot.x == 0f && _currentPivot.y == 1f ? new Vector2(_tooltipOffset, -_tooltipOffset) : Vector2.zero;
            _tooltipTransform.pivot = _currentPivot;
            _tooltipTransform.position = Input.mousePosition + (Vector3)_currentOffset;
        }
    }
    #endregion
    #region Static Methods
    public static void ActivateTooltip(string text)
    {
        RefreshTooltip(text);
        _instance._tooltipObject.SetActive(true);
    }
    /// <summary>
    /// Checks the instance first, so a call made when no manager exists does nothing.
    /// </summary>
    public static void DeactivateTooltip()
    {
        if (_instance != null)
        {
            _instance._tooltipObject.SetActive(false);
        }
    }
    public static void RefreshTooltip(string text)
    {
        _instance._tooltipText.text = text;
    }
    #endregion
}
