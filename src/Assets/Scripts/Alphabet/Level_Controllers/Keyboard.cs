using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bildschirmtastatur: jede Taste ist ein Kind-Objekt mit einem Button, benannt nach dem Zeichen, das sie sendet
/// ("k", "5", ".", "space" für " ", "↑" "↓" "←" "→"), dazu eine Taste "backspace".
/// Ein Klick geht an keyboardInput bzw. keyboardBackspace des LevelControllers der Szene.
/// </summary>
public class Keyboard : MonoBehaviour
{
    private const string SONDERZEICHEN = ".,?/=";

    private List<Button> tasten;

    private void Awake()
    {
        tastenSuchen();
    }

    // sucht die Tasten (auch ausgeblendete) und verbindet ihre Buttons, nur einmal
    private void tastenSuchen()
    {
        // Awake does not run while the keyboard is inactive, so the public methods search too.
        // This guard keeps each button from getting a second listener.
        if (tasten != null)
        {
            return;
        }
        tasten = new List<Button>();
        // Passing true includes hidden keys, so they work once shown. The keyboard's own Button is
        // skipped.
        foreach (Button button in gameObject.GetComponentsInChildren<Button>(true))
        {
            if (button.gameObject == gameObject)
            {
                continue;
            }
            tasten.Add(button);
            // A fresh local per key means each listener sends its own name.
            string zeichen = button.gameObject.name;
            button.onClick.AddListener(() => tasteGedrueckt(zeichen));
        }
    }

    private void tasteGedrueckt(string zeichen)
    {
        // The controller is looked up on every press, so the key follows whatever LevelController
        // the scene has at that moment.
        LevelController levelController = FindObjectOfType<LevelController>();
        if (zeichen == "backspace")
        {
            levelController.keyboardBackspace();
        }
        else if (zeichen == "space")
        {
            levelController.keyboardInput(" ");
        }
        else
        {
            levelController.keyboardInput(zeichen);
        }
    }

    /// <summary>
    /// Buchstaben immer sichtbar, Ziffern nur mit zahlen, . , ? / = nur mit sonderzeichen; Pfeile, Leertaste und Backspace bleiben wie sie sind
    /// </summary>
    public void makeKeysVisible(bool zahlen, bool sonderzeichen)
    {
        tastenSuchen();
        foreach (Button taste in tasten)
        {
            string zeichen = taste.gameObject.name;
            if (istBuchstabe(zeichen))
            {
                taste.gameObject.SetActive(true);
            }
            else if (istZiffer(zeichen))
            {
                taste.gameObject.SetActive(zahlen);
            }
            else if (istSonderzeichen(zeichen))
            {
                taste.gameObject.SetActive(sonderzeichen);
            }
        }
    }

    /// <summary>
    /// blendet jede Zeichentaste aus, deren Zeichen nicht zu den Hören-Buchstaben gehört
    /// </summary>
    public void makeUnusedKeysInvisibleHoeren()
    {
        tastenSuchen();
        foreach (Button taste in tasten)
        {
            string zeichen = taste.gameObject.name;
            // Only one-character keys are hidden; arrows, space and backspace stay. This method
            // only hides, so call it after makeKeysVisible.
            if ((istBuchstabe(zeichen) || istZiffer(zeichen) || istSonderzeichen(zeichen)) && !istHoerenBuchstabe(zeichen))
            {
                taste.gameObject.SetActive(false);
            }
        }
    }

    private bool istHoerenBuchstabe(string zeichen)
    {
        foreach (Buchstabe b in GlobaleStates.Instance.hoerenBuchstaben)
        {
            if (b.buchstabe == zeichen)
            {
                return true;
            }
        }
        return false;
    }

    private static bool istBuchstabe(string zeichen)
    {
        // Only lowercase a–z counts. A key named "A" falls in none of the groups and is left
        // alone.
        return zeichen.Length == 1 && zeichen[0] >= 'a' && zeichen[0] <= 'z';
    }

    private static bool istZiffer(string zeichen)
    {
        return zeichen.Length == 1 && zeichen[0] >= '0' && zeichen[0] <= '9';
    }

    private static bool istSonderzeichen(string zeichen)
    {
        return zeichen.Length == 1 && SONDERZEICHEN.IndexOf(zeichen[0]) >= 0;
    }
}
