/*
 * Turns presses of the space bar or the on-screen key into a dot-dash text: each press is judged
 * by its length, and each pause by its length, against a unit time taken from the words-per-minute
 * setting. hoerenStarten arms listening and resets the state, hoerenStoppen disarms it, and Update
 * does the per-frame timing while listening. The tone comes from the MorseGenerator on the same
 * object, through its gibtTonVonSich flag and the AudioSource volume. codeAuswerten turns the
 * collected text into words through MorseDictionary. morseEndeDelegate fires once the player has
 * been idle long enough after keying.
 */
using UnityEngine;
using UnityEngine.UI;

public class MorseDecoder : MonoBehaviour
{
    /// <summary>
    /// Button flags set by the Morsetaste component or by OnMorsetasteDown/Up are consumed in
    /// Update.
    /// </summary>
    public Button morsetaste;
    public int gebenGeschwindigkeit;
    public bool globaleEinstellungen;
    private int wpmOhnePause;
    /// <summary>
    /// Length of one dot in milliseconds, 1200 / wpm; at 20 wpm that gives 60 ms, so lang is 180
    /// ms.
    /// </summary>
    private int kurz;
    private int lang;
    /// <summary>
    /// Dots and dashes of the letter being keyed, reset whenever a separator or "?" is added.
    /// </summary>
    private string buchstabenCode = string.Empty;
    private string letzterBuchstabe = string.Empty;
    private string text = string.Empty;
    private bool hoeren;
    private float zeitVergangen;
    private float zeitstempelTaste;
    public GameObject blink;
    public Text buchstabeAnzeige;
    public Text punktStrichAnzeige;

    public bool morseButtonDown;
    public bool morseButtonUp;
    public bool morseButtonPressed;

    private AudioSource audioSource;
    private MorseGenerator morse;

    // die letzte Aktivität wurde vom Spieler ausgelöst, danach gilt die Eingabe als beendet und die Lösung kann ausgewertet werden
    private bool spielerMorsend;

    // wenn der Spieler eine gewisse Zeit lang (abhängig von seiner Geschwindigkeit) inaktiv ist, geht jeder Morsebuchstabe (nach der Dramatischen Pause) an ihn zurück,
    // auch wenn das letzte Zeichen nicht zum nächsten Buchstabe führte (also abgeschnitten ist)
    private float zeitBisEndeSenden;

    public VoidDelegateVoid morseEndeDelegate;

    public void OnMorsetasteDown()
    {
        // The tone and the button flag only start while listening, but the release handler below
        // always clears them.
        if (hoeren)
        {
            if (SingletonSaver<GlobaleEinstellungen>.Instance.morseMithoeren)
            {
                morse.gibtTonVonSich = true;
                audioSource.volume = 1;
            }
            morseButtonDown = true;
            spielerMorsend = true;
        }
    }

    public void OnMorsetasteUp()
    {
        morse.gibtTonVonSich = false;
        audioSource.volume = 0;
        morseButtonUp = true;
        spielerMorsend = true;
    }

    // Use this for initialization
    void Start()
    {
        if (globaleEinstellungen)
        {
            wpmOhnePause = SingletonSaver<GlobaleEinstellungen>.Instance.gebenGeschwindigkeit;
        }
        else
        {
            wpmOhnePause = gebenGeschwindigkeit;
        }

        // Zeit für ein kurzes Zeichen in ms nach Paris-Standard
        if (wpmOhnePause != 0) kurz = 1200 / wpmOhnePause;
        // 1.2 / wpm seconds is one dot, so the input counts as finished after 20 dots of
        // inactivity, e.g. 1.2 s at 20 wpm.
        lang = 3 * kurz;
        zeitBisEndeSenden = 1.2f / wpmOhnePause * 20;

        morse = GetComponent<MorseGenerator>();
        audioSource = GetComponent<AudioSource>();
        morse.volume = 1;
    }

    public void hoerenStarten()
    {
        if (globaleEinstellungen)
        {
            // Timing is recomputed only when the speed changed since the last call.
            if (wpmOhnePause != SingletonSaver<GlobaleEinstellungen>.Instance.gebenGeschwindigkeit)
            {
                wpmOhnePause = SingletonSaver<GlobaleEinstellungen>.Instance.gebenGeschwindigkeit;
                kurz = 1200 / wpmOhnePause;
                lang = 3 * kurz;
            }
        }
        else if (wpmOhnePause != gebenGeschwindigkeit)
        {
            wpmOhnePause = gebenGeschwindigkeit;
            kurz = 1200 / wpmOhnePause;
            lang = 3 * kurz;
        }
        zeitBisEndeSenden = 1.2f / wpmOhnePause * 20;

        hoeren = true;
        // The idle timer starts now, so a pause before the first press does not add a separator,
        // because text is empty.
        zeitstempelTaste = Time.time;
        text = string.Empty;
        letzterBuchstabe = string.Empty;
        morse.gibtTonVonSich = false;
        morseButtonDown = false;
        morseButtonUp = false;
        morseButtonPressed = false;
        spielerMorsend = false;
    }

    public void hoerenStoppen()
    {
        hoeren = false;
        morse.gibtTonVonSich = false;
        blink.SetActive(false);
        buchstabenCode = string.Empty;
        morseButtonDown = false;
        morseButtonUp = false;
        morseButtonPressed = false;
    }

    // Update is called once per frame
    private void Update()
    {
        if (morseButtonDown)
        {
            morseButtonPressed = true;
        }
        else if (morseButtonUp)
        {
            morseButtonPressed = false;
        }

        if (hoeren)
        {
            // A new press restarts the inactivity timer; for the keyboard the tone is switched on
            // here, while for the button it is switched on in OnMorsetasteDown.
            if (Input.GetKeyDown(KeyCode.Space) || morseButtonDown)
            {
                zeitstempelTaste = Time.time;
                spielerMorsend = true;
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    if (SingletonSaver<GlobaleEinstellungen>.Instance.morseMithoeren)
                    {
                        morse.gibtTonVonSich = true;
                        audioSource.volume = 1;
                    }
                }
                blink.SetActive(true);
            }
            else if (Input.GetKeyUp(KeyCode.Space) || morseButtonUp)
            {
                zeitVergangen = (Time.time - zeitstempelTaste) * 1000;
                // Press length in ms decides the symbol. At 20 wpm, under 90 ms is a dot, under
                // 360 ms a dash, and anything longer is "?", which ends the current letter without
                // a lookup.
                if (zeitVergangen < 1.5 * kurz)
                {
                    zeichenDazu(".");
                }
                else if (zeitVergangen < 2 * lang)
                {
                    zeichenDazu("-");
                }
                else
                {
                    zeichenDazu("?");
                }

                zeitstempelTaste = Time.time;

                if (Input.GetKeyUp(KeyCode.Space))
                {
                    morse.gibtTonVonSich = false;
                }
                blink.SetActive(false);
            }
            else if (!Input.GetKey(KeyCode.Space) && !morseButtonPressed)
            {
                zeitVergangen = (Time.time - zeitstempelTaste) * 1000;
                if (zeitVergangen >= lang)
                {
                    if (zeitVergangen < 7 * kurz)
                    {
                        // The checks against the last character keep a single separator per pause
                        // and add none before the first symbol.
                        if (text.Length > 0 && text[text.Length - 1] != ' ' && text[text.Length - 1] != '/')
                        {
                            zeichenDazu(" ");
                        }
                    }
                    else
                    {
                        // The space added earlier in the same pause is replaced by "/", so words
                        // are split by "/" alone.
                        if (text.Length > 0 && text[text.Length - 1] == ' ')
                        {
                            text = text.Substring(0, text.Length - 1);
                        }
                        if (text.Length > 0 && text[text.Length - 1] != '/')
                        {
                            zeichenDazu("/");
                        }
                    }
                }
            }

            // if the player is morsing, then after a certain time we assume that they are inactive and therefore the input is complete, so feedback to survey it can be given
            if (spielerMorsend)
            {
                // The delegate fires once per burst of keying; spielerMorsend is set again by the
                // next press or release.
                if (Time.time > zeitstempelTaste + zeitBisEndeSenden)
                {
                    if (morseEndeDelegate != null) morseEndeDelegate();
                    spielerMorsend = false;
                }
            }
        }
        // ein Loslassen im selben Frame wie das Drücken wird im nächsten Frame ausgewertet
        morseButtonUp = morseButtonDown && morseButtonUp;
        // If down and up both came in the same frame, Up stays true into the next frame while Down
        // is cleared, so that frame handles the press and the next one the release.
        morseButtonDown = false;
    }

    public string codeAuswerten()
    {
        string wort;
        string buchstabe;
        string tag = string.Empty;

        // Words are split on "/" and letters on " ". Unknown codes become "X". Each word is added
        // with a leading space, so a non-empty result starts with a space.
        string[] woerter = text.Split('/');
        foreach (string wortCode in woerter)
        {
            string[] buchstaben = wortCode.Split(' ');
            wort = string.Empty;
            foreach (string buchstabeCode in buchstaben)
            {
                buchstabe = MorseDictionary.dictionary.GetLetter(buchstabeCode);
                if (buchstabe == null) buchstabe = "X";
                wort += buchstabe;
                // A letter decoded as "HH" throws away the word built so far. If it is the first
                // letter of a word, the previous word is also removed: " AB" cut at its last space
                // becomes "".
                if (buchstabe == "HH")
                {
                    if (wort.Length == 2 && tag.Contains(" "))
                    {
                        tag = tag.Substring(0, tag.LastIndexOf(" "));
                    } 
                    wort = string.Empty;
                }
            }
            if (wort != string.Empty) tag += " " + wort;
        }

        return tag;
    }

    public string getLetzterBuchstabe()
    {
        return letzterBuchstabe;
    }

    public void letzterBuchstabeLoeschen()
    {
        letzterBuchstabe = string.Empty;
    }

    public void punktStrichTextLoeschen()
    {
        text = string.Empty;
    }

    public string getPunktStrichText()
    {
        return text;
    }

    public float getZeitstempelLetzteAktivitaet()
    {
        return zeitstempelTaste;
    }

    public bool spielerMorst()
    {
        return spielerMorsend;
    }

    private void zeichenDazu(string zeichen)
    {
        // Dots and dashes extend the pending code. A space looks up the finished letter for the
        // display, and "/" or "?" only clear the pending code.
        if (zeichen == "." || zeichen == "-")
        {
            buchstabenCode += zeichen;
        }
        else
        {
            if (zeichen == " ") letzterBuchstabe = MorseDictionary.dictionary.GetLetter(buchstabenCode);
            buchstabenCode = string.Empty;
        }
        text += zeichen;

        // Both UI texts are refreshed after every symbol, so the display follows the input live.
        buchstabeAnzeige.text = letzterBuchstabe;
        punktStrichAnzeige.text = text;
    }
}
