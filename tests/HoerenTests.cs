// Listening games played through the host's scenes: Buchstabenraten, PruefungHoeren, FuenfergruppenHoeren, Moorsumpf,
// Bojen, Mustererkennung. The player's ear is the host's Morse printout.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test starts with Umgebung.Zuruecksetzen, directly or through Spiel. All but the tutorial
/// test seed Unity's random generator, so the letters, fields and buoys drawn repeat from run to
/// run.
/// </summary>
public class HoerenTests
{
    /// <summary>
    /// Returns the host's printout for the command. The tests search it for shown texts such as
    /// AnzeigeBuchstabe = "...", for scene changes (Szene: ...) and for Morse lines.
    /// </summary>
    private static string Befehl(string zeile)
    {
        return Umgebung.Befehl(zeile);
    }

    // the letters that sounded during a command, as the host printed their Morse
    private static string Gehoert(string ausgabe)
    {
        string buchstaben = string.Empty;
        // Only lines beginning with "Morse: " are sound; other printout lines, such as changed
        // texts, are skipped.
        foreach (string zeile in ausgabe.Split('\n').Where(z => z.StartsWith("Morse: ")))
        {
            // Substring(7) drops the "Morse: " prefix, and the rest is split on spaces and
            // slashes. So "Morse: -.- / --" yields the two codes -.- and --, each turned into its
            // letter.
            foreach (string code in zeile.Substring(7).Trim().Split(new[] { ' ', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                buchstaben += MorseDictionary.dictionary.GetLetter(code);
            }
        }
        return buchstaben;
    }

    /// <summary>
    /// The seed is set before the scene loads, so whatever the level draws at Start repeats for a
    /// given seed. Start is clicked here, so the returned controller belongs to a level already
    /// started.
    /// </summary>
    private static LevelController Spiel(string szene, int zufall)
    {
        Umgebung.Zuruecksetzen();
        UnityEngine.Random.InitState(zufall);
        Umgebung.Laden(szene);
        Befehl("click Start");
        return Umgebung.Finde<LevelController>();
    }

    [Fact]
    public void BuchstabenratenGewinnenSchaltetFuenfergruppenFrei()
    {
        LevelController spiel = Spiel("Buchstabenraten", 1);
        // Four seconds are enough for the first letter to sound; its printed Morse is turned back
        // into the letter.
        string buchstabe = Gehoert(Befehl("wait 4"));
        // A wrong answer that surely differs from the heard letter.
        string falsch = buchstabe == "k" ? "m" : "k";
        // A wrong key shows the typed letter in red.
        Assert.Contains("AnzeigeBuchstabe = \"" + falsch.ToUpper() + "\" (rot)", Befehl("key " + falsch));
        // Tab is no letter, so no display changes.
        Assert.DoesNotContain("AnzeigeBuchstabe", Befehl("key Tab"));
        Assert.Contains("AnzeigeBuchstabe = \"" + buchstabe.ToUpper() + "\" (grün)", Befehl("key " + buchstabe));
        // After the wrong try the letter counts once as asked but not as answered right, though
        // the second key was correct.
        Assert.Equal(1, Buchstabe.findByBuchstabe(buchstabe).hoerenDranGewesen);
        Assert.Equal(0, Buchstabe.findByBuchstabe(buchstabe).hoerenRichtigGehabt);
        Assert.False(GlobaleStates.Instance.findGame("FuenfergruppenHoeren").freigeschaltet);
        // buchstaben starts at 1 for the letter already answered and rises once per further
        // letter, so after the loop it equals the number of letters asked. The limit of 40 caps
        // the loop if the game never ends.
        int buchstaben = 1;
        for (; buchstaben < 40 && spiel.state == State.running; buchstaben++)
        {
            Befehl("key " + Gehoert(Befehl("wait 3")));
        }
        Assert.Equal(State.succeeded, spiel.state);
        // Each letter asked adds one to some letter's hoerenDranGewesen, so the sum over all
        // listening letters equals that count.
        Assert.Equal(buchstaben, GlobaleStates.Instance.hoerenBuchstaben.Sum(b => b.hoerenDranGewesen));
        Assert.Equal("Gewonnen!", Umgebung.Finde<LevelController_Buchstabenraten>().anzeigeBuchstabe.text);
        // Winning Buchstabenraten unlocks FuenfergruppenHoeren.
        Assert.True(GlobaleStates.Instance.findGame("FuenfergruppenHoeren").freigeschaltet);
    }

    [Fact]
    public void EscapeFuehrtZumMenuOderZurKarte()
    {
        Spiel("Buchstabenraten", 1);
        // Set after Spiel's reset, because this setting decides where Escape leads: to the Menu
        // scene without the map, to the Map with it.
        GlobaleEinstellungen.Instance.usingMap = false;
        Befehl("key Escape");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        GlobaleEinstellungen.Instance.usingMap = true;
        // Reloaded without a reset, so only usingMap differs from the first run.
        Umgebung.Laden("Buchstabenraten");
        Befehl("click Start");
        Assert.Contains("Szene: Map", Befehl("key Escape"));
    }

    [Fact]
    public void PruefungHoerenBestandenHebtLevelMitPopUp()
    {
        LevelController spiel = Spiel("PruefungHoeren", 2);
        int level = GlobaleStates.Instance.levelHoeren;
        string ausgabe = string.Empty;
        // Twenty letters, each heard within 1.5 s and answered at once. ausgabe keeps only the
        // last answer's printout, which is where the 100% result appears.
        for (int i = 0; i < 20; i++)
        {
            ausgabe = Befehl("key " + Gehoert(Befehl("wait 1.5")));
        }
        Assert.Equal(State.succeeded, spiel.state);
        Assert.Contains("AnzeigeBuchstabe = \"100%\"", ausgabe);
        Assert.Equal(level + 1, GlobaleStates.Instance.levelHoeren);
        // Two seconds after passing, a pop-up names the newly added letter, U for this seed.
        Assert.Contains("NeuerBuchstabeText = \"U\"", Befehl("wait 2"));
    }

    [Fact]
    public void PruefungHoerenOhneAntwortFaellt()
    {
        LevelController spiel = Spiel("PruefungHoeren", 2);
        Befehl("wait 1.2");
        // Tab, pressed once the first letter is under way, changes no display.
        Assert.DoesNotContain("AnzeigeBuchstabe", Befehl("key Tab"));
        // Seventy seconds without any answer let every letter run out.
        string ausgabe = Befehl("wait 70");
        Assert.Equal(State.failed, spiel.state);
        Assert.Contains("AnzeigeBuchstabe = \"0%\"", ausgabe);
        Assert.Contains("StartText", ausgabe);
        // A failed exam leaves the listening level at 2.
        Assert.Equal(2, GlobaleStates.Instance.levelHoeren);
    }

    [Fact]
    public void FuenfergruppenRichtigAufgeschriebenGewinnt()
    {
        LevelController spiel = Spiel("FuenfergruppenHoeren", 3);
        // One hundred seconds cover the whole round: 35 letters, in seven groups of five.
        string gehoert = Gehoert(Befehl("wait 100"));
        Assert.Equal(35, gehoert.Length);
        // Only the first letter is swapped for one that surely differs, so 34 of 35 are right:
        // 34/35 = 0.971, shown as 97%, which passes.
        string eingabe = (gehoert[0] == 'k' ? "m" : "k") + gehoert.Substring(1);
        for (int i = 0; i < eingabe.Length; i++)
        {
            Befehl("key " + eingabe[i]);
            // After every fifth letter (i = 4, 9, ...) a space closes the group.
            if (i % 5 == 4)
            {
                Befehl("key Space");
            }
        }
        string ausgabe = Befehl("click Fertig");
        Assert.Equal(State.succeeded, spiel.state);
        Assert.Contains("Ergebnis = \"97%\"", ausgabe);
        // The wrong letter is marked red in the shown input.
        Assert.Contains("EingabeMarkiert = \"<COLOR=#FF0000>", ausgabe);
        // The right text shows the groups in capitals, one per line.
        Assert.Contains("Richtig = \"" + gehoert.Substring(0, 5).ToUpper() + "\\n" + gehoert.Substring(5, 5).ToUpper(), ausgabe);
        Assert.Equal(3, GlobaleStates.Instance.levelHoeren);
    }

    [Fact]
    public void FuenfergruppenEingabeMitSchreibmarkeUndZuWenigFaellt()
    {
        LevelController spiel = Spiel("FuenfergruppenHoeren", 3);
        // Cursor trace: k and m give "KM"; LeftArrow puts the cursor between them; u makes "KUM";
        // Tab changes nothing; RightArrow moves behind M; Backspace deletes M; two LeftArrows
        // reach the start; Delete removes K, leaving "U".
        foreach (string taste in new[] { "k", "m", "LeftArrow", "u", "Tab", "RightArrow", "Backspace", "LeftArrow", "LeftArrow", "Delete" })
        {
            Befehl("key " + taste);
        }
        Assert.Equal("U", Umgebung.Finde<InputFieldMorse>().text.text);
        // A single letter is too little input, so the exam fails and the start text returns.
        Assert.Contains("StartText", Befehl("click Fertig"));
        Assert.Equal(State.failed, spiel.state);
        Assert.Equal(2, GlobaleStates.Instance.levelHoeren);
    }

    // the arrow key towards the neighbour field that carries the letter (or the first one that does not)
    private static string Pfeil(string buchstabe, bool richtig)
    {
        Spieler_Moorsumpf spieler = Umgebung.Finde<Spieler_Moorsumpf>();
        Buchstaben_Moorsumpf sumpf = Umgebung.Finde<Buchstaben_Moorsumpf>();
        int x = spieler.getPosX(), y = spieler.getPosY();
        (int, int, string)[] nachbarn = { (x + 1, y, "RightArrow"), (x, y + 1, "UpArrow"), (x, y - 1, "DownArrow"), (x - 1, y, "LeftArrow") };
        // Neighbours are tried right, up, down, left, and a null letter (no field there) is
        // skipped. The first whose letter matches, or differs when richtig is false, is chosen;
        // First throws if none fits.
        return nachbarn.First(n => sumpf.getBuchstabeBeiPosition(n.Item1, n.Item2) != null
            && (sumpf.getBuchstabeBeiPosition(n.Item1, n.Item2) == buchstabe) == richtig).Item3;
    }

    [Fact]
    public void MoorsumpfUeberquertKehrtZurKarteZurueck()
    {
        Umgebung.Zuruecksetzen();
        // Set before the scene loads, so after the win the player is put back on the map at
        // MoorsumpfB.
        GameManager.Instance.actionItemComingFrom = "MoorsumpfA";
        UnityEngine.Random.InitState(4);
        Umgebung.Laden("Moorsumpf");
        Befehl("click Start");
        LevelController spiel = Umgebung.Finde<LevelController>();
        string ausgabe = string.Empty;
        // Each round listens 3 s for the letter and steps onto the neighbour carrying it; 100 caps
        // the rounds.
        for (int i = 0; i < 100 && spiel.state == State.running; i++)
        {
            ausgabe = Befehl("key " + Pfeil(Gehoert(Befehl("wait 3")), true));
        }
        Assert.Equal(State.succeeded, spiel.state);
        Assert.Equal(9, Umgebung.Finde<Spieler_Moorsumpf>().getPosX());
        Assert.Contains("Textanzeige = \"Gewonnen!\"", ausgabe);
        Assert.Contains("Szene: Map", Befehl("wait 2"));
        Assert.Equal((Vector2)GameObject.Find("MoorsumpfB").transform.position, (Vector2)Umgebung.Finde<PlayerController>().transform.position);
    }

    [Fact]
    public void MoorsumpfFalschesFeldVersinkt()
    {
        LevelController spiel = Spiel("Moorsumpf", 4);
        GlobaleEinstellungen.Instance.usingMap = false;
        // At x 0 a step left is ignored: the player stays at 0 and the game runs on.
        Befehl("key LeftArrow");
        Assert.Equal(State.running, spiel.state);
        Assert.Equal(0, Umgebung.Finde<Spieler_Moorsumpf>().getPosX());
        // Stepping onto a neighbour without the heard letter fails at once.
        Befehl("key " + Pfeil(Gehoert(Befehl("wait 3")), false));
        Assert.Equal(State.failed, spiel.state);
        string ausgabe = Befehl("wait 3");
        Assert.Contains("Textanzeige = \"Verloren!\"", ausgabe);
        Assert.Contains("StartText", ausgabe);
        // Sinking shrinks the player to scale zero.
        Assert.Equal(Vector3.zero, Umgebung.Finde<Spieler_Moorsumpf>().transform.localScale);
    }

    // steers the ship with the arrow keys towards the buoy of that callsign until the list or the game changes
    private static string Ansteuern(string kennung)
    {
        LevelController_Bojen spiel = Umgebung.Finde<LevelController_Bojen>();
        Transform schiff = Umgebung.Finde<ShipController>().transform;
        // Callsigns are compared in capitals, as the course list shows them.
        Vector3 ziel = UnityEngine.Object.FindObjectsOfType<Boje>().First(b => b.kennung.ToUpper() == kennung).transform.position;
        // The course text changes when a buoy is reached. The loop stops then, when the game ends,
        // or after 400 steps.
        string kurs = spiel.kurs.text;
        string ausgabe = string.Empty;
        for (int i = 0; i < 400 && spiel.state == State.running && spiel.kurs.text == kurs; i++)
        {
            Vector3 d = ziel - schiff.position;
            // This is the buoy's bearing minus the ship's heading. The extra 90 degrees treat the
            // ship's forward direction as its rotation plus 90, which is up at rotation 0.
            double abweichung = Math.Atan2(d.y, d.x) * 180 / Math.PI - schiff.eulerAngles.z - 90;
            // Brings the angle into -180..180, since C#'s % keeps the sign. For example, 350 gives
            // (350+540) % 360 - 180 = -10, and -350 gives (-350+540) % 360 - 180 = 10.
            abweichung = ((abweichung % 360) + 540) % 360 - 180;
            ausgabe = Befehl("hold UpArrow 0.05");
            // Within 10 degrees the ship goes straight. Otherwise a positive angle (buoy
            // counterclockwise) is answered with LeftArrow and a negative one with RightArrow.
            if (Math.Abs(abweichung) > 10)
            {
                ausgabe = Befehl(abweichung > 0 ? "hold LeftArrow 0.05" : "hold RightArrow 0.05");
            }
        }
        return ausgabe;
    }

    [Fact]
    public void BojenInReihenfolgeAngefahrenGewinnt()
    {
        LevelController_Bojen spiel = (LevelController_Bojen)Spiel("Bojen", 2);
        // Exactly one buoy is lit white at the start, and its callsign is the first thing sounded
        // in the next 7 s.
        Boje leuchtet = UnityEngine.Object.FindObjectsOfType<Boje>().Single(b => b.GetComponent<SpriteRenderer>().color == Color.white);
        Assert.StartsWith(leuchtet.kennung, Gehoert(Befehl("wait 7")));
        string[] reihenfolge = spiel.kurs.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(5, reihenfolge.Length);
        string ausgabe = string.Empty;
        foreach (string kennung in reihenfolge)
        {
            ausgabe = Ansteuern(kennung);
            // A buoy reached in the right order is marked green.
            Assert.Contains("<color=green>\n" + kennung + "</color>", spiel.kurs.text);
        }
        Assert.Equal(State.succeeded, spiel.state);
        Assert.Contains("AnzeigeBuchstabe = \"Gewonnen!\"", ausgabe);
        Assert.Contains("Szene: Map", Befehl("wait 2"));
        // This win leads back to the map at BojenA.
        Assert.Equal((Vector2)GameObject.Find("BojenA").transform.position, (Vector2)Umgebung.Finde<PlayerController>().transform.position);
    }

    [Fact]
    public void BojenFalscheBojeFaellt()
    {
        LevelController_Bojen spiel = (LevelController_Bojen)Spiel("Bojen", 2);
        GlobaleEinstellungen.Instance.usingMap = false;
        // Sailing to the second buoy first breaks the order.
        string zweite = spiel.kurs.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)[1];
        string ausgabe = Ansteuern(zweite);
        Assert.Equal(State.failed, spiel.state);
        // The wrong buoy is marked red.
        Assert.Contains("<color=red>\n" + zweite + "</color>", spiel.kurs.text);
        Assert.Contains("AnzeigeBuchstabe = \"Verloren!\"", ausgabe);
        Assert.Contains("StartText", ausgabe);
    }

    [Fact]
    public void BojenTutorialZeigtSchritteMitBlinkern()
    {
        Umgebung.Zuruecksetzen();
        Umgebung.Laden("Bojen");
        Assert.Contains("Tutorial0 = ", Befehl("click Tutorial"));
        Assert.Equal(State.running, Umgebung.Finde<LevelController>().state);
        UnityEngine.UI.Image tafel = GameObject.Find("KursTafel").GetComponent<UnityEngine.UI.Image>();
        // Four samples are taken 0.25 s apart. The null test only puts the wait inside the
        // expression, so time runs before tafel.enabled is read; the board blinks on, off, off,
        // on.
        bool[] sichtbar = Enumerable.Range(0, 4).Select(i => Befehl("wait 0.25") != null && tafel.enabled).ToArray();
        Assert.Equal(new[] { true, false, false, true }, sichtbar);
        // The second step appears within 3.5 s with the board shown again, and it is gone 4 s
        // later.
        Assert.Contains("Tutorial1 = ", Befehl("wait 3.5"));
        Assert.True(tafel.enabled);
        Befehl("wait 4");
        Assert.Null(GameObject.Find("Tutorial1"));
    }

    // Mustererkennung: hears the string, mutes it and keys a shown sequence the string holds (or one it does not)
    // with the space bar at the sending speed (5 WpM: dot 0.1 s, dash 0.6 s, 1 s between letters)
    private static string Mustererkennung(bool enthalten)
    {
        Umgebung.Zuruecksetzen();
        // Called before the scene loads, so the level starts with this setting.
        GlobaleStates.Instance.hoerenBuchstabenSetzen(12);
        UnityEngine.Random.InitState(6);
        Umgebung.Laden("Mustererkennung");
        Befehl("click Start");
        // Sixty-five seconds cover the sounding, and its first 25 letters are the string to
        // search.
        string gehoert = Gehoert(Befehl("wait 65")).Substring(0, 25);
        string[] muster = Umgebung.Finde<LevelController_Mustererkennung>().possibleTexts.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(5, muster.Length);
        // Takes the first shown sequence the string holds (or, for false, does not hold),
        // lowercased for GetCode.
        string text = muster.First(m => gehoert.Contains(m.ToLower()) == enthalten).ToLower();
        Befehl("click Stumm");
        foreach (char buchstabe in text)
        {
            foreach (char zeichen in MorseDictionary.dictionary.GetCode(buchstabe.ToString()))
            {
                Befehl(zeichen == '.' ? "hold Space 0.1" : "hold Space 0.6");
                Befehl("wait 0.1");
            }
            Befehl("wait 1");
        }
        // The verdict appears within these last 5 s, so their printout is returned.
        return Befehl("wait 5");
    }

    [Fact]
    public void MustererkennungEnthalteneFolgeGewinnt()
    {
        // Keying a sequence the string holds wins.
        Assert.Contains("Textanzeige = \"Gewonnen!\"", Mustererkennung(true));
        Assert.Equal(State.succeeded, Umgebung.Finde<LevelController>().state);
    }

    [Fact]
    public void MustererkennungAndereFolgeFaellt()
    {
        // Keying one it does not hold loses.
        Assert.Contains("Textanzeige = \"Verloren!\"", Mustererkennung(false));
        Assert.Equal(State.failed, Umgebung.Finde<LevelController>().state);
    }
}
