/*
 * Builds chapter settings in createChapters from parallel tables indexed by chapter id, and holds
 * per-chapter counts of how often each game (by scene name) has paid out fuel or a ship part.
 * isTreibstoffAllowed and isRaumschiffAllowed compare the count in the current chapter,
 * GlobaleStates.Instance.chapters[currentChapterId], with that game's limit; incrementValue raises
 * the counts. The counts reach XML through wrapper properties that convert to and from SpielAnzahl
 * arrays. The limits are private, are filled only by createChapters, and are not restored from
 * XML.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Ein Kapitel: ab welchem Level es beginnt, welche Geschwindigkeiten es mindestens verlangt
/// und wie oft ein Sieg in einem Spiel darin Treibstoff und Raumschiffteile bringt
/// </summary>
[System.Serializable]
public class Chapter
{
    public int id;

    public int levelHoerenMin;

    public int levelGebenMin;

    public int zeichengeschwindigkeit;

    public int effektivgeschwindigkeit;

    public int gebenGeschwindigkeit;

    // wie oft jedes Spiel (sceneName) in diesem Kapitel schon Treibstoff / ein Raumschiffteil geholt hat
    [XmlIgnore]
    public List<KeyValuePair<string, int>> treibstoffGeholt = new List<KeyValuePair<string, int>>();

    [XmlIgnore]
    public List<KeyValuePair<string, int>> raumschiffGeholt = new List<KeyValuePair<string, int>>();

    // KeyValuePair übersteht den XmlSerializer nicht, deshalb werden die Listen so gespeichert
    [XmlArray("treibstoffGeholt")]
    [XmlArrayItem("spiel")]
    public SpielAnzahl[] treibstoffGeholtXml
    {
        // The getter builds a new array on every read, so editing the returned entries does not
        // change the list; the setter replaces the whole list.
        get { return SpielAnzahl.ausListe(treibstoffGeholt); }
        set { treibstoffGeholt = SpielAnzahl.zuListe(value); }
    }

    [XmlArray("raumschiffGeholt")]
    [XmlArrayItem("spiel")]
    public SpielAnzahl[] raumschiffGeholtXml
    {
        get { return SpielAnzahl.ausListe(raumschiffGeholt); }
        set { raumschiffGeholt = SpielAnzahl.zuListe(value); }
    }

    // wie oft ein Spiel in diesem Kapitel höchstens Treibstoff / ein Raumschiffteil bringt (wird nicht gespeichert)
    private Dictionary<string, int> treibstoffLimit = new Dictionary<string, int>();
    private Dictionary<string, int> raumschiffLimit = new Dictionary<string, int>();

    // Spiele, die ab dem jeweiligen Kapitel belohnt werden
    private static readonly string[][] SPIELE_AB_KAPITEL = {
        new string[] { "Buchstabenraten", "PruefungHoeren", "PruefungGeben", "SpaceInvaders" },
        new string[] { "GebenUebung", "Moorsumpf", "FuenfergruppenHoeren", "FuenfergruppenGeben", "Fallschirme" },
        new string[] { "Tunnel" },
        new string[] { "Bojen", "Mustererkennung", "EmptyGame" },
        new string[] { },
        new string[] { "Schiffeversenken" },
    };

    /// <summary>
    /// LEVEL_MIN.Length sets the number of chapters, so every other table, including
    /// SPIELE_AB_KAPITEL, must have at least that many rows; row 4 of SPIELE_AB_KAPITEL is empty,
    /// so chapter 4 adds no game.
    /// </summary>
    private static readonly int[] LEVEL_MIN = { 0, 5, 9, 14, 20, 27 };
    private static readonly int[] ZEICHENGESCHWINDIGKEIT = { 15, 15, 16, 17, 18, 20 };
    private static readonly int[] EFFEKTIVGESCHWINDIGKEIT = { 5, 6, 7, 8, 9, 10 };
    private static readonly int[] GEBENGESCHWINDIGKEIT = { 5, 6, 7, 8, 9, 10 };
    private static readonly int[] TREIBSTOFF_PRO_SPIEL = { 3, 2, 2, 2, 2, 2 };
    private static readonly int[] RAUMSCHIFFTEILE_PRO_SPIEL = { 2, 1, 1, 1, 1, 1 };

    public static Chapter[] createChapters()
    {
        Chapter[] chapters = new Chapter[LEVEL_MIN.Length];
        for (int i = 0; i < chapters.Length; i++)
        {
            Chapter chapter = new Chapter();
            chapter.id = i;
            chapter.levelHoerenMin = LEVEL_MIN[i];
            chapter.levelGebenMin = LEVEL_MIN[i];
            chapter.zeichengeschwindigkeit = ZEICHENGESCHWINDIGKEIT[i];
            chapter.effektivgeschwindigkeit = EFFEKTIVGESCHWINDIGKEIT[i];
            chapter.gebenGeschwindigkeit = GEBENGESCHWINDIGKEIT[i];
            // Games accumulate, and chapter i covers all games from rows 0 to i at chapter i's own
            // limits. Example: chapter 2 covers 4+5+1 = 10 games, each with a limit of 2 fuel and
            // 1 part; a game listed only in a later row has no entry and so a limit of 0.
            for (int k = 0; k <= i; k++)
            {
                foreach (string sceneName in SPIELE_AB_KAPITEL[k])
                {
                    chapter.treibstoffLimit[sceneName] = TREIBSTOFF_PRO_SPIEL[i];
                    chapter.raumschiffLimit[sceneName] = RAUMSCHIFFTEILE_PRO_SPIEL[i];
                }
            }
            chapters[i] = chapter;
        }
        return chapters;
    }

    /// <summary>
    /// ob ein Sieg in diesem Spiel im aktuellen Kapitel noch Treibstoff bringt
    /// </summary>
    public static bool isTreibstoffAllowed(string sceneName)
    {
        Chapter chapter = currentChapter();
        // The comparison is strict. With a limit of 2, wins at counts 0 and 1 pay and the third
        // win does not; an unlisted game has a limit of 0 and never pays.
        return limit(chapter.treibstoffLimit, sceneName) > getValue(chapter.treibstoffGeholt, sceneName);
    }

    /// <summary>
    /// ob ein Sieg in diesem Spiel im aktuellen Kapitel noch ein Raumschiffteil bringt
    /// </summary>
    public static bool isRaumschiffAllowed(string sceneName)
    {
        Chapter chapter = currentChapter();
        return limit(chapter.raumschiffLimit, sceneName) > getValue(chapter.raumschiffGeholt, sceneName);
    }

    /// <summary>
    /// Linear scan by key; the list has no index, so each lookup visits entries in order.
    /// </summary>
    public static bool containsKey(List<KeyValuePair<string, int>> list, string key)
    {
        foreach (KeyValuePair<string, int> pair in list)
        {
            if (pair.Key == key)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// KeyValuePair is immutable, so a match is replaced by a new pair at the same position; a
    /// missing key is appended with amount as its first value.
    /// </summary>
    public static void incrementValue(List<KeyValuePair<string, int>> list, string key, int amount)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Key == key)
            {
                list[i] = new KeyValuePair<string, int>(key, list[i].Value + amount);
                return;
            }
        }
        list.Add(new KeyValuePair<string, int>(key, amount));
    }

    private static Chapter currentChapter()
    {
        // Requires GlobaleStates.Instance.chapters to be set and currentChapterId to be a valid
        // index, otherwise this throws.
        return GlobaleStates.Instance.chapters[GlobaleStates.Instance.currentChapterId];
    }

    private static int limit(Dictionary<string, int> limits, string sceneName)
    {
        int wert;
        return limits.TryGetValue(sceneName, out wert) ? wert : 0;
    }

    /// <summary>
    /// Returns the value of the first pair with the key, and 0 when the key is absent.
    /// </summary>
    private static int getValue(List<KeyValuePair<string, int>> list, string key)
    {
        foreach (KeyValuePair<string, int> pair in list)
        {
            if (pair.Key == key)
            {
                return pair.Value;
            }
        }
        return 0;
    }
}

/// <summary>
/// Ein Eintrag aus Chapter.treibstoffGeholt / raumschiffGeholt, so wie er in States.xml steht
/// </summary>
public class SpielAnzahl
{
    [XmlAttribute("sceneName")]
    public string sceneName;

    [XmlAttribute("anzahl")]
    public int anzahl;

    /// <summary>
    /// Keeps list order, so a save and reload round trip reproduces the list as it was.
    /// </summary>
    public static SpielAnzahl[] ausListe(List<KeyValuePair<string, int>> list)
    {
        SpielAnzahl[] eintraege = new SpielAnzahl[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            eintraege[i] = new SpielAnzahl();
            eintraege[i].sceneName = list[i].Key;
            eintraege[i].anzahl = list[i].Value;
        }
        return eintraege;
    }

    /// <summary>
    /// Duplicate scene names are not merged; getValue would then read only the first.
    /// </summary>
    public static List<KeyValuePair<string, int>> zuListe(SpielAnzahl[] eintraege)
    {
        List<KeyValuePair<string, int>> list = new List<KeyValuePair<string, int>>();
        foreach (SpielAnzahl eintrag in eintraege)
        {
            list.Add(new KeyValuePair<string, int>(eintrag.sceneName, eintrag.anzahl));
        }
        return list;
    }
}
