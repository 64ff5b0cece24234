using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Übersetzungen aus Resources/lang/&lt;code&gt;.txt: Zeilen "key=value", "\n" im Wert ist ein Zeilenumbruch,
/// leere Zeilen und Zeilen mit # am Anfang werden übersprungen
/// </summary>
public class Lang
{
    private Dictionary<string, string> texte = new Dictionary<string, string>();

    public Lang(string code)
    {
        setLanguage(code);
    }

    public void setLanguage(string code)
    {
        texte.Clear();
        TextAsset datei = Resources.Load<TextAsset>("lang/" + code);
        if (datei == null)
        {
            Debug.LogWarning("Die Sprache " + code + " wurde nicht gefunden");
            return;
        }
        foreach (string roheZeile in datei.text.Split('\n'))
        {
            string zeile = roheZeile.Trim();
            if (zeile.Length == 0 || zeile.StartsWith("#"))
            {
                continue;
            }
            int gleich = zeile.IndexOf('=');
            if (gleich <= 0)
            {
                continue;
            }
            string key = zeile.Substring(0, gleich).Trim();
            string wert = zeile.Substring(gleich + 1).Trim().Replace("\\n", "\n");
            texte[key] = wert;
        }
    }

    /// <summary>
    /// der Text zu key in der eingestellten Sprache, key selbst wenn es keinen gibt
    /// </summary>
    public string gs(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return key;
        }
        string wert;
        if (texte.TryGetValue(key, out wert))
        {
            return wert;
        }
        return key;
    }
}
