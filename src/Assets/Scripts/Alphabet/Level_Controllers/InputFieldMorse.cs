using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Eingabefeld für die Fünfergruppen: Text mit Schreibmarke, getippt über Tastatur oder Bildschirmtastatur.
/// text.text enthält immer genau den getippten Text.
/// </summary>
public class InputFieldMorse : MonoBehaviour
{
    public Text text;
    public bool active;

    private string inhalt = string.Empty;
    private int caret;

    public void reset()
    {
        inhalt = string.Empty;
        caret = 0;
        anzeigen();
    }

    /// <summary>
    /// fügt die Zeichen an der Schreibmarke ein, Leerraum (Leertaste, Enter) als " "
    /// </summary>
    public void keyboardInput(string key)
    {
        foreach (char zeichen in key)
        {
            if (char.IsWhiteSpace(zeichen))
            {
                einfuegen(' ');
            }
            else if (!char.IsControl(zeichen))
            {
                einfuegen(zeichen);
            }
        }
        anzeigen();
    }

    public void keyboardBackspace()
    {
        if (caret > 0)
        {
            inhalt = inhalt.Remove(caret - 1, 1);
            caret--;
        }
        anzeigen();
    }

    public void keyboardDelete()
    {
        if (caret < inhalt.Length)
        {
            inhalt = inhalt.Remove(caret, 1);
        }
        anzeigen();
    }

    public void caretBackward()
    {
        if (caret > 0)
        {
            caret--;
        }
    }

    public void caretForward()
    {
        if (caret < inhalt.Length)
        {
            caret++;
        }
    }

    private void einfuegen(char zeichen)
    {
        inhalt = inhalt.Insert(caret, zeichen.ToString());
        caret++;
    }

    private void anzeigen()
    {
        text.text = inhalt;
    }
}
