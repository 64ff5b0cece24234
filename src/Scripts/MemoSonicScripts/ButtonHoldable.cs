using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Ein Knopf, der gedrückt gehalten werden kann: buttonPressed ist wahr, solange der Zeiger darauf gedrückt ist
/// </summary>
public class ButtonHoldable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool buttonPressed;

    public void OnPointerDown(PointerEventData eventData)
    {
        buttonPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        buttonPressed = false;
    }
}
