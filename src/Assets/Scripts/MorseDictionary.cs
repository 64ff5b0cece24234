/*
 * Keeps two dictionaries in step through hinzufuegen, one from character to ITU code and one from
 * code back to character, and fills them in the constructor. The constructor also stores the new
 * instance in the static field dictionary, so static callers such as Buchstabe.isValidBuchstabe
 * use whichever instance was built last. Entries written directly, rather than through
 * hinzufuegen, exist in one direction only.
 */
using System.Collections.Generic;

/// <summary>
/// Übersetzt Zeichen (Kleinbuchstaben, Ziffern, Satzzeichen) in Morsecode und zurück (ITU-Codes)
/// </summary>
public class MorseDictionary
{
    /// <summary>
    /// Assigned only by the constructor; it stays null until the first MorseDictionary is created.
    /// </summary>
    public static MorseDictionary dictionary;

    /// <summary>
    /// The eight-dot error sign is decode-only: GetLetter(IRRUNG_CODE) gives "HH", but
    /// GetCode("HH") gives null.
    /// </summary>
    private const string IRRUNG = "HH";
    private const string IRRUNG_CODE = "........";

    private Dictionary<string, string> codes = new Dictionary<string, string>();
    private Dictionary<string, string> buchstaben = new Dictionary<string, string>();

    public MorseDictionary()
    {
        hinzufuegen("a", ".-");
        hinzufuegen("b", "-...");
        hinzufuegen("c", "-.-.");
        hinzufuegen("d", "-..");
        hinzufuegen("e", ".");
        hinzufuegen("f", "..-.");
        hinzufuegen("g", "--.");
        hinzufuegen("h", "....");
        hinzufuegen("i", "..");
        hinzufuegen("j", ".---");
        hinzufuegen("k", "-.-");
        hinzufuegen("l", ".-..");
        hinzufuegen("m", "--");
        hinzufuegen("n", "-.");
        hinzufuegen("o", "---");
        hinzufuegen("p", ".--.");
        hinzufuegen("q", "--.-");
        hinzufuegen("r", ".-.");
        hinzufuegen("s", "...");
        hinzufuegen("t", "-");
        hinzufuegen("u", "..-");
        hinzufuegen("v", "...-");
        hinzufuegen("w", ".--");
        hinzufuegen("x", "-..-");
        hinzufuegen("y", "-.--");
        hinzufuegen("z", "--..");
        hinzufuegen("0", "-----");
        hinzufuegen("1", ".----");
        hinzufuegen("2", "..---");
        hinzufuegen("3", "...--");
        hinzufuegen("4", "....-");
        hinzufuegen("5", ".....");
        hinzufuegen("6", "-....");
        hinzufuegen("7", "--...");
        hinzufuegen("8", "---..");
        hinzufuegen("9", "----.");
        hinzufuegen(".", ".-.-.-");
        hinzufuegen(",", "--..--");
        hinzufuegen("?", "..--..");
        hinzufuegen("/", "-..-.");
        hinzufuegen("=", "-...-");

        // The space encodes only one way: GetLetter("/") gives null, not " ", and "/" as a
        // character keeps its own code "-..-.".
        codes[" "] = "/";
        // Decoding an empty code yields an empty string instead of null.
        buchstaben[string.Empty] = string.Empty;
        buchstaben[IRRUNG_CODE] = IRRUNG;
        dictionary = this;
    }

    /// <summary>
    /// A repeated call overwrites both entries; because every code in the table is distinct, each
    /// map is the exact inverse of the other for these pairs.
    /// </summary>
    private void hinzufuegen(string buchstabe, string code)
    {
        codes[buchstabe] = code;
        buchstaben[code] = buchstabe;
    }

    /// <summary>
    /// Morsecode eines Zeichens; " " gibt "/" (Wortpause), ein unbekanntes Zeichen null
    /// </summary>
    public string GetCode(string letter)
    {
        string code;
        // Dictionary.TryGetValue throws ArgumentNullException for a null key, so callers must pass
        // a non-null string, as isValidBuchstabe does.
        return codes.TryGetValue(letter, out code) ? code : null;
    }

    /// <summary>
    /// Zeichen zu einem Morsecode; "" gibt "", acht Punkte die Irrung "HH", ein unbekannter Code null
    /// </summary>
    public string GetLetter(string code)
    {
        string buchstabe;
        return buchstaben.TryGetValue(code, out buchstabe) ? buchstabe : null;
    }
}
