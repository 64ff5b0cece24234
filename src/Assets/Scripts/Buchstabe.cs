/*
 * Keeps one Morse character's statistics for listening (hoeren) and sending (geben): the
 * Richtig/Falsch methods update the counters and the summed reaction times, the quote methods turn
 * those counters into hit rates, and the rates drive the weighted random picks and the
 * red-yellow-green colour. findByBuchstabe reads the shared list
 * GlobaleStates.Instance.alleBuchstaben, and isValidBuchstabe asks MorseDictionary.dictionary,
 * which is null until a MorseDictionary has been constructed.
 */
using System;
using UnityEngine;

/// <summary>
/// Ein Morsezeichen mit der Statistik des Spielers (wird in States.xml gespeichert)
/// </summary>
[Serializable]
public class Buchstabe
{
    public string buchstabe;

    // für die eigene Buchstabenauswahl (customLetters) gewählt
    public bool hoeren;
    public bool geben;

    // wie oft der Buchstabe abgefragt wurde, wie oft davon richtig und die Summe der Reaktionszeiten (richtige Antworten)
    public int hoerenDranGewesen;
    public int hoerenRichtigGehabt;
    public float hoerenReaktionszeit;

    public int gebenDranGewesen;
    public int gebenRichtigGehabt;
    public float gebenReaktionszeit;

    public Buchstabe()
    {
        hoeren = true;
        geben = true;
    }

    public Buchstabe(string buchstabe) : this()
    {
        this.buchstabe = buchstabe;
    }

    public void hoerenRichtig(float time)
    {
        hoerenDranGewesen++;
        hoerenRichtigGehabt++;
        hoerenReaktionszeit += time;
    }

    public void hoerenFalsch()
    {
        hoerenDranGewesen++;
    }

    public void gebenRichtig(float time)
    {
        gebenDranGewesen++;
        gebenRichtigGehabt++;
        gebenReaktionszeit += time;
    }

    public void gebenFalsch()
    {
        gebenDranGewesen++;
    }

    public float quoteHoeren()
    {
        // With no attempts the rate is 0 rather than a division by zero, so an unplayed letter
        // gets the largest quote term in gewicht and shows red in getFarbe.
        if (hoerenDranGewesen == 0)
        {
            return 0;
        }
        return (float)hoerenRichtigGehabt / hoerenDranGewesen;
    }

    public float quoteGeben()
    {
        if (gebenDranGewesen == 0)
        {
            return 0;
        }
        return (float)gebenRichtigGehabt / gebenDranGewesen;
    }

    /// <summary>
    /// Linear search that returns the first entry with an equal string, or null if there is none;
    /// the comparison is case-sensitive, so "A" does not find "a".
    /// </summary>
    public static Buchstabe findByBuchstabe(string buchstabe)
    {
        foreach (Buchstabe b in GlobaleStates.Instance.alleBuchstaben)
        {
            if (b.buchstabe == buchstabe)
            {
                return b;
            }
        }
        return null;
    }

    /// <summary>
    /// genau ein kleingeschriebenes Zeichen, das einen Morsecode hat
    /// </summary>
    public static bool isValidBuchstabe(string buchstabe)
    {
        // Rejects null, anything not exactly one character, the space (which GetCode maps to "/"),
        // and any character that changes when lowercased, such as "A"; a lowercase character
        // without a code, such as "ä", then fails at GetCode.
        if (buchstabe == null || buchstabe.Length != 1 || buchstabe == " " || buchstabe != buchstabe.ToLower())
        {
            return false;
        }
        return MorseDictionary.dictionary.GetCode(buchstabe) != null;
    }

    public static Buchstabe getWeightedBuchstabeHoeren(Buchstabe[] buchstaben)
    {
        float[] gewichte = new float[buchstaben.Length];
        for (int i = 0; i < buchstaben.Length; i++)
        {
            gewichte[i] = gewicht(buchstaben[i].quoteHoeren(), buchstaben[i].hoerenDranGewesen);
        }
        return buchstaben[gewichteteAuswahl(gewichte)];
    }

    public static Buchstabe getWeightedBuchstabeGeben(Buchstabe[] buchstaben)
    {
        float[] gewichte = new float[buchstaben.Length];
        for (int i = 0; i < buchstaben.Length; i++)
        {
            gewichte[i] = gewicht(buchstaben[i].quoteGeben(), buchstaben[i].gebenDranGewesen);
        }
        return buchstaben[gewichteteAuswahl(gewichte)];
    }

    public static Buchstabe getRandomZeichen(Buchstabe[] buchstaben)
    {
        // The integer Random.Range excludes its upper bound, so each index from 0 to Length-1 is
        // equally likely.
        return buchstaben[UnityEngine.Random.Range(0, buchstaben.Length)];
    }

    /// <summary>
    /// Farbe für eine Quote: 0 rot, 0.5 gelb, 1 grün
    /// </summary>
    public static Color getFarbe(float quote)
    {
        // Example: quote 0.25 lerps red to yellow at 0.5, giving orange; quote 0.75 lerps yellow
        // to green at 0.5.
        quote = Mathf.Clamp01(quote);
        if (quote < 0.5f)
        {
            return Color.Lerp(Color.red, Color.yellow, quote * 2);
        }
        return Color.Lerp(Color.yellow, Color.green, (quote - 0.5f) * 2);
    }

    // schwache Buchstaben (niedrige Quote, wenig abgefragt) kommen öfter dran, jeder behält mindestens das Gewicht 1
    private static float gewicht(float quote, int dranGewesen)
    {
        // Worked values: an unplayed letter (quote 0, 0 attempts) gets 1+2+2 = 5; a perfect letter
        // after 9 attempts gets 1+0+0.2 = 1.2. The weight therefore lies in (1, 5].
        return 1 + 2 * (1 - quote) + 2f / (1 + dranGewesen);
    }

    private static int gewichteteAuswahl(float[] gewichte)
    {
        float summe = 0;
        foreach (float g in gewichte)
        {
            summe += g;
        }
        // Walks the cumulative sums. Example: weights {5, 1.2} sum to 6.2; a draw of 5.5 leaves
        // 0.5 after the first weight and -0.7 after the second, so index 1 is chosen. The float
        // Range can return summe itself, which never goes below zero, hence the fallback to the
        // last index.
        float zufall = UnityEngine.Random.Range(0f, summe);
        for (int i = 0; i < gewichte.Length; i++)
        {
            zufall -= gewichte[i];
            if (zufall < 0)
            {
                return i;
            }
        }
        return gewichte.Length - 1;
    }
}
