using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Bildschirm-Joystick: getInput() ist der Abstand des Zeigers von der Mitte, geteilt durch radius, höchstens Länge 1
/// </summary>
public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float radius;

    private Vector2 eingabe = Vector2.zero;

    public void OnPointerDown(PointerEventData eventData)
    {
        eingabeSetzen(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        eingabeSetzen(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        eingabe = Vector2.zero;
    }

    public Vector2 getInput()
    {
        return eingabe;
    }

    private void eingabeSetzen(PointerEventData eventData)
    {
        eingabe = Vector2.ClampMagnitude((eventData.position - (Vector2)transform.position) / radius, 1);
    }
}
