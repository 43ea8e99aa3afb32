using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Clicking on a button will plays a sound whatever clicks on it.
public class ClickedAudio : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private ESoundName _clickSound = ESoundName.ClicMid;
    
    public void OnPointerDown(PointerEventData eventData)
    {
        // A button that is not interactable stays silent; objects without a Button always play the
        // sound.
        if (GetComponent<Button>() != null && !GetComponent<Button>().interactable)
        {
            return;
        }
        
        SoundsManager.PlaySound(_clickSound);
    }
}
