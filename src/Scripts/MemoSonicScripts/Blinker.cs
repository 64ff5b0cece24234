using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lässt den SpriteRenderer oder das UI-Image des Objekts blinken (alle intervall Sekunden an/aus)
/// </summary>
public class Blinker : MonoBehaviour
{
    public float intervall = 0.5f;

    public void startBlink()
    {
        // Stopping first keeps a second call from running two toggling loops that would cancel
        // each other.
        StopAllCoroutines();
        StartCoroutine(blinken());
    }

    public void stopBlink(bool sichtbar)
    {
        StopAllCoroutines();
        setSichtbar(sichtbar);
    }

    private IEnumerator blinken()
    {
        bool sichtbar = true;
        // Starts visible at once, then toggles every intervall seconds.
        setSichtbar(sichtbar);
        while (true)
        {
            yield return new WaitForSeconds(intervall);
            sichtbar = !sichtbar;
            setSichtbar(sichtbar);
        }
    }

    private void setSichtbar(bool sichtbar)
    {
        // Either renderer may be missing, and whichever is present gets switched.
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer)
        {
            spriteRenderer.enabled = sichtbar;
        }
        Image image = GetComponent<Image>();
        if (image)
        {
            image.enabled = sichtbar;
        }
    }
}
