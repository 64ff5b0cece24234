/*
 * Passes pointer down and up events on as flags on the MorseDecoder, whose Update reads them.
 */
using UnityEngine;

public class Morsetaste : MonoBehaviour
{
    public MorseDecoder morse;

    private void OnPointerDown()
    {
        print("Down");
        morse.morseButtonDown = true;
    }

    private void OnPointerUp()
    {
        print("Up");
        morse.morseButtonUp = true;
    }

    private void OnClick()
    {
        print("Click");
    }
}
