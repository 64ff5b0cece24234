// The console host of MemoSonic: it does the engine's part. It boots the game as its first scene holds it, builds each
// scene (Szenen), runs the frames of the engine stand-in, turns typed commands into keys, pointer presses, clicks and
// settings, and prints what changed: the scene, texts, log lines and the Morse that sounded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Konsole
{
    /// <summary>
    /// Set by the Application.quitting handler. Laufen stops running frames once it is true, and
    /// Program's read loop ends.
    /// </summary>
    public static bool beendet;

    /// <summary>
    /// Collects scene changes, log lines and messages until Ausgabe drains it.
    /// </summary>
    private static readonly StringBuilder ausgabe = new StringBuilder();
    /// <summary>
    /// Dots, dashes, letter spaces and " / " word gaps heard since the last Ausgabe, built by
    /// Beobachten and Verstummt.
    /// </summary>
    private static readonly StringBuilder morse = new StringBuilder();
    /// <summary>
    /// Generators sounding right now, each with the Time.time its tone began.
    /// </summary>
    private static readonly Dictionary<MorseGenerator, float> tonSeit = new Dictionary<MorseGenerator, float>();
    /// <summary>
    /// The last reported text of each Text and TextMesh. Ausgabe prints only entries that differ
    /// from it, and the show command clears it so everything is printed again.
    /// </summary>
    private static Dictionary<UnityEngine.Object, string> texte = new Dictionary<UnityEngine.Object, string>();
    private static string szene = string.Empty;
    /// <summary>
    /// Time.time at which the last tone ended; Beobachten measures gaps from it.
    /// </summary>
    private static float stilleSeit;
    /// <summary>
    /// Starting values until the first tone recomputes them: 0.08 s is 1.2 / 15 wpm, and 0.4 is 5 ×
    /// 0.08.
    /// </summary>
    private static float kurz = 0.08f;
    private static float wortpause = 0.4f;

    // options: --demo, --platform NAME, --data DIR, a first scene name
    public static bool Starten(string[] args)
    {
        bool demo = false;
        string ersteSzene = null;
        // The default data directory sits next to the executable; --data replaces it.
        Application.dataPath = Path.Combine(AppContext.BaseDirectory, "MemoSonic_Data");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--demo")
            {
                demo = true;
            }
            else if (args[i] == "--platform" && i + 1 < args.Length)
            {
                RuntimePlatform plattform;
                // args[++i] consumes the value; the name is matched without regard to case.
                if (!Enum.TryParse(args[++i], true, out plattform))
                {
                    Console.Error.WriteLine("Die Plattform " + args[i] + " gibt es nicht.");
                    return false;
                }
                Application.platform = plattform;
            }
            else if (args[i] == "--data" && i + 1 < args.Length)
            {
                Application.dataPath = Path.GetFullPath(args[++i]);
            }
            else
            {
                // Any other argument becomes the first scene, including a trailing --platform or
                // --data without its value; the last one wins.
                ersteSzene = args[i];
            }
        }
        // Set after the loop, so a --data given anywhere on the line also moves these paths.
        Application.persistentDataPath = Application.dataPath;
        Application.streamingAssetsPath = Path.Combine(Application.dataPath, "StreamingAssets");
        // Every log message reaches the output prefixed with its type.
        Application.logMessageReceived += (text, stack, typ) => ausgabe.AppendLine(typ + ": " + text);
        Application.quitting += () => beendet = true;

        // With no scene given, --demo starts at MenuDemo and plain start at Menu.
        ersteSzene = ersteSzene ?? (demo ? "MenuDemo" : "Menu");
        if (!Szenen.Starten(ersteSzene, demo))
        {
            Console.Error.WriteLine("Die Szene " + ersteSzene + " gibt es nicht.");
            return false;
        }
        // Runs exactly one frame (schritt / schritt rounds to 1).
        Laufen(Laufzeit.schritt);
        return true;
    }

    // runs one typed command and gives what changed
    public static string Ausfuehren(string zeile)
    {
        string[] teile = zeile.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (teile.Length == 0)
        {
            return Ausgabe();
        }
        // A missing argument surfaces as IndexOutOfRangeException from teile[n]; a bad number
        // surfaces as FormatException from Zahl.
        try
        {
            switch (teile[0])
            {
                case "key":
                    Taste(teile[1], 0, Vector2.zero);
                    break;
                case "hold":
                    // The offset applies only when both DX and DY are given; "hold K 1 5" presses
                    // at the centre.
                    Taste(teile[1], Zahl(teile[2]), teile.Length > 4 ? new Vector2(Zahl(teile[3]), Zahl(teile[4])) : Vector2.zero);
                    break;
                case "wait":
                    Laufen(Zahl(teile[1]));
                    break;
                case "click":
                    Klicken(teile[1]);
                    break;
                case "set":
                    Setzen(teile[1], teile[2]);
                    break;
                case "show":
                    texte.Clear();
                    break;
                case "quit":
                    // Raises Application.quitting, which sets beendet and stops further frames.
                    Application.Quit();
                    break;
                default:
                    ausgabe.AppendLine("Befehle: key K, hold K SEKUNDEN [DX DY], wait SEKUNDEN, click NAME, set NAME WERT, show, quit");
                    break;
            }
        }
        catch (IndexOutOfRangeException)
        {
            ausgabe.AppendLine("Zu wenige Angaben: " + zeile);
        }
        catch (FormatException)
        {
            ausgabe.AppendLine("Keine Zahl: " + zeile);
        }
        return Ausgabe();
    }

    private static float Zahl(string text)
    {
        // Invariant culture, so "0.5" parses whatever the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // runs the frames for that many virtual seconds, at least one
    public static void Laufen(float sekunden)
    {
        // Rounds to whole frames and never fewer than one, so "wait 0" or a plain key press still
        // advances the game by a frame.
        int frames = Math.Max(1, (int)Math.Round(sekunden / Laufzeit.schritt));
        for (int i = 0; i < frames && !beendet; i++)
        {
            Laufzeit.Frame();
            Beobachten();
        }
    }

    // a key (a character or a KeyCode name), or an on-screen button by its GameObject name: pressed (a button at versatz
    // pixels from its centre), held, released
    private static void Taste(string name, float sekunden, Vector2 versatz)
    {
        KeyCode code;
        string zeichen;
        // A name that parses as a key never reaches the button lookup, so a button named "A" can
        // only be clicked.
        if (TasteFinden(name, out code, out zeichen))
        {
            // Press, keep it down for the given time, release, then one more frame so the release
            // is seen.
            Input.TasteDruecken(code, zeichen);
            Laufen(sekunden);
            Input.TasteLoslassen(code);
            Laufen(Laufzeit.schritt);
            return;
        }
        // GameObject.Find only finds active objects.
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            ausgabe.AppendLine("Keine Taste und kein sichtbarer Knopf: " + name);
            return;
        }
        // Pointer handlers are called directly rather than through an EventSystem, with the
        // button's position plus the offset.
        PointerEventData daten = new PointerEventData(null);
        daten.position = (Vector2)go.transform.position + versatz;
        Zeiger(go, daten, true);
        Laufen(sekunden);
        Zeiger(go, daten, false);
        Laufen(Laufzeit.schritt);
    }

    private static void Zeiger(GameObject go, PointerEventData daten, bool runter)
    {
        try
        {
            if (runter)
            {
                foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>())
                {
                    h.OnPointerDown(daten);
                }
            }
            else
            {
                foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>())
                {
                    h.OnPointerUp(daten);
                }
            }
        }
        catch (Exception e)
        {
            // A failing handler is logged, so the log line appears in the output and the command
            // carries on.
            Debug.LogException(e);
        }
    }

    private static bool TasteFinden(string name, out KeyCode code, out string zeichen)
    {
        zeichen = string.Empty;
        code = KeyCode.None;
        if (name.Length == 1)
        {
            char c = name[0];
            zeichen = name;
            // Parallel to sonderCodes: '/' is at index 2 and maps to KeyCode.Slash.
            string sonder = ".,/?=- ";
            KeyCode[] sonderCodes = { KeyCode.Period, KeyCode.Comma, KeyCode.Slash, KeyCode.Question, KeyCode.Equals, KeyCode.Minus, KeyCode.Space };
            if (char.IsLetter(c))
            {
                // 'a' becomes "A" and parses to KeyCode.A; a letter with no KeyCode of that name
                // returns false.
                return Enum.TryParse(char.ToUpperInvariant(c).ToString(), out code);
            }
            if (char.IsDigit(c))
            {
                // '7' maps to KeyCode.Alpha7.
                return Enum.TryParse("Alpha" + c, out code);
            }
            if (sonder.IndexOf(c) >= 0)
            {
                code = sonderCodes[sonder.IndexOf(c)];
                return true;
            }
            return false;
        }
        // KeyCode names match case-insensitively; numeric strings are refused because
        // Enum.TryParse would also accept them as values.
        if (!Enum.TryParse(name, true, out code) || int.TryParse(name, out int _))
        {
            return false;
        }
        // Only Space, Return and Backspace carry a typed character; other keys give an empty
        // string.
        zeichen = code == KeyCode.Space ? " " : code == KeyCode.Return ? "\n" : code == KeyCode.Backspace ? "\b" : string.Empty;
        return true;
    }

    // an active button by its GameObject name, else by its label
    private static void Klicken(string name)
    {
        // Matches by GameObject name first and by label only when no name matches; either way the
        // button must be enabled and interactable.
        foreach (Button knopf in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            if (knopf.name == name && knopf.enabled && knopf.interactable)
            {
                Druecken(knopf);
                return;
            }
        }
        foreach (Button knopf in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            // The label is the first Text found in the button or its children.
            Text beschriftung = knopf.GetComponentInChildren<Text>();
            if (beschriftung != null && beschriftung.text == name && knopf.enabled && knopf.interactable)
            {
                Druecken(knopf);
                return;
            }
        }
        ausgabe.AppendLine("Kein sichtbarer Knopf: " + name);
    }

    private static void Druecken(Button knopf)
    {
        try
        {
            knopf.onClick.Invoke();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        // One frame after the click, so its effects show in the output.
        Laufen(Laufzeit.schritt);
    }

    private static void Setzen(string name, string wert)
    {
        try
        {
            // Sliders are searched before toggles, by exact GameObject name.
            foreach (Slider regler in UnityEngine.Object.FindObjectsOfType<Slider>())
            {
                if (regler.name == name)
                {
                    regler.value = Zahl(wert);
                    Laufen(Laufzeit.schritt);
                    return;
                }
            }
            foreach (Toggle schalter in UnityEngine.Object.FindObjectsOfType<Toggle>())
            {
                if (schalter.name == name)
                {
                    // Any value other than true, on, an or 1 switches the toggle off.
                    schalter.isOn = wert == "true" || wert == "on" || wert == "an" || wert == "1";
                    Laufen(Laufzeit.schritt);
                    return;
                }
            }
        }
        catch (FormatException)
        {
            // Rethrown so Ausfuehren reports "Keine Zahl"; other failures are only logged and skip
            // the not-found message.
            throw;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return;
        }
        ausgabe.AppendLine("Kein sichtbarer Regler oder Schalter: " + name);
    }

    // each frame: the scene and the Morse the generators sound (the speaker is the screen here)
    private static void Beobachten()
    {
        string aktiv = SceneManager.GetActiveScene().name;
        // Reports each change of the active scene once.
        if (aktiv != szene)
        {
            szene = aktiv;
            ausgabe.AppendLine("Szene: " + szene);
        }
        float jetzt = Time.time;
        HashSet<MorseGenerator> gesehen = new HashSet<MorseGenerator>();
        foreach (MorseGenerator generator in UnityEngine.Object.FindObjectsOfType<MorseGenerator>())
        {
            gesehen.Add(generator);
            bool an = tonSeit.ContainsKey(generator);
            if (generator.gibtTonVonSich && !an)
            {
                // kurz must be set before Pausenzuschlag, which reads it.
                kurz = Punktlaenge(generator);
                // At 15 wpm with no extra pause, kurz is 0.08 and wortpause is 0.4. A silence of
                // at least wortpause adds " / ", one of at least two dots adds a letter space, and
                // the last-character check prevents a second space.
                wortpause = 5 * kurz + 4 * Pausenzuschlag(generator);
                float pause = jetzt - stilleSeit;
                if (morse.Length > 0 && pause >= wortpause)
                {
                    morse.Append(" / ");
                }
                else if (morse.Length > 0 && pause >= 2 * kurz && morse[morse.Length - 1] != ' ')
                {
                    morse.Append(' ');
                }
                tonSeit[generator] = jetzt;
            }
            else if (!generator.gibtTonVonSich && an)
            {
                Verstummt(generator, jetzt);
            }
        }
        // Iterates over a copy because Verstummt removes keys. A generator no longer found ends
        // its tone as if it went quiet.
        foreach (MorseGenerator generator in new List<MorseGenerator>(tonSeit.Keys))
        {
            if (!gesehen.Contains(generator))
            {
                Verstummt(generator, jetzt);
            }
        }
    }

    private static void Verstummt(MorseGenerator generator, float jetzt)
    {
        // A tone shorter than two dot lengths is a dot: at kurz 0.08, 0.1 s gives '.' and 0.24 s
        // gives '-'.
        morse.Append(jetzt - tonSeit[generator] < 2 * kurz ? '.' : '-');
        tonSeit.Remove(generator);
        stilleSeit = jetzt;
    }

    // the generator's own dot length; a Morse key's generator sounds at the sending speed of its decoder
    private static float Punktlaenge(MorseGenerator generator)
    {
        GlobaleEinstellungen einstellungen = SingletonSaver<GlobaleEinstellungen>.Instance;
        MorseDecoder decoder = generator.GetComponent<MorseDecoder>();
        int wpm;
        if (decoder != null)
        {
            // A generator with a decoder sounds at the sending speed, any other at the character
            // speed; globaleEinstellungen chooses the settings' value over the component's own.
            wpm = decoder.globaleEinstellungen ? einstellungen.gebenGeschwindigkeit : decoder.gebenGeschwindigkeit;
        }
        else
        {
            wpm = generator.globaleEinstellungen ? einstellungen.zeichengeschwindigkeit : generator.zeichengeschwindigkeit;
        }
        // The dot length is 1.2 s / wpm, with wpm at least 1: 20 wpm gives 0.06 s.
        return 1.2f / Math.Max(1, wpm);
    }

    // a sender's extra pause per gap unit at its effective speed, as MorseGenerator spaces letters (3 dots + 2 of them)
    // and words (7 dots + 6 of them); none for a Morse key's generator, whose pauses are the player's
    private static float Pausenzuschlag(MorseGenerator generator)
    {
        if (generator.GetComponent<MorseDecoder>() != null || generator.gibWpmMitPause() <= 0)
        {
            return 0;
        }
        // With an effective 10 wpm and kurz 0.06: (6 − 3) / 14 ≈ 0.214 s per unit, so wortpause is
        // 0.3 + 4 × 0.214 ≈ 1.16 s. If the effective speed is not below the dot speed, the result
        // is clamped to 0.
        return Math.Max(0, (60f / generator.gibWpmMitPause() - 50 * kurz) / 14);
    }

    // what changed since the last call: the scene, texts, log lines, Morse
    public static string Ausgabe()
    {
        // A fresh snapshot of every Text and TextMesh found. It replaces texte, so objects that
        // are gone drop out.
        Dictionary<UnityEngine.Object, string> jetzt = new Dictionary<UnityEngine.Object, string>();
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            jetzt[text] = TextMitFarbe(text.text, text.color, text.enabled);
        }
        foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
        {
            jetzt[text] = TextMitFarbe(text.text, text.color, true);
        }
        foreach (KeyValuePair<UnityEngine.Object, string> paar in jetzt)
        {
            // Prints only new or changed values; a text that turns empty or hidden becomes null
            // and is not printed.
            if (paar.Value != null && (!texte.TryGetValue(paar.Key, out string vorher) || vorher != paar.Value))
            {
                ausgabe.AppendLine(paar.Key.name + " = " + paar.Value);
            }
        }
        texte = jetzt;
        if (morse.Length > 0)
        {
            // Trim drops the letter space that may end the sequence.
            ausgabe.AppendLine("Morse: " + morse.ToString().Trim());
            morse.Clear();
        }
        string ergebnis = ausgabe.ToString();
        ausgabe.Clear();
        return ergebnis;
    }

    private static string TextMitFarbe(string text, Color farbe, bool sichtbar)
    {
        if (string.IsNullOrEmpty(text) || !sichtbar)
        {
            return null;
        }
        // Escapes newlines so each text stays on one output line.
        string inhalt = "\"" + text.Replace("\n", "\\n") + "\"";
        // Exact colour matches only; any other colour is printed without a tag.
        if (farbe == Color.green)
        {
            return inhalt + " (grün)";
        }
        if (farbe == Color.red)
        {
            return inhalt + " (rot)";
        }
        if (farbe == Color.gray)
        {
            return inhalt + " (grau)";
        }
        return inhalt;
    }
}
