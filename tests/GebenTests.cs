// Tests of the sending games through the host's scenes: Space (or the on-screen key) held a dot or a dash at 5 wpm.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GebenTests
{
    // a code keyed (dot 0.24 s, dash 0.72 s, a dot between), then the gap that ends the letter
    private static string Code(string code, string taste = "Space")
    {
        string aus = string.Empty;
        foreach (char c in code)
        {
            // At 5 wpm a dot is 1200 / 5 = 240 ms, and a dash is three dots, 720 ms.
            aus += Umgebung.Befehl("hold " + taste + (c == '.' ? " 0.24" : " 0.72")) + Umgebung.Befehl("wait 0.24");
        }
        // After the last element come 0.24 + 0.6 = 0.84 s of silence, longer than the three-dot
        // letter gap of 0.72 s, so the letter is closed. The host output is returned for checks.
        return aus + Umgebung.Befehl("wait 0.6");
    }

    private static string Morsen(string zeichen, string taste = "Space")
    {
        // Codes are looked up in lower case, while displayed letters are upper case.
        return Code(MorseDictionary.dictionary.GetCode(zeichen.ToLower()), taste);
    }

    private static Text Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>();
    }

    private static T Starten<T>(string szene, string start) where T : LevelController
    {
        Umgebung.Zuruecksetzen();
        // The seed is set before loading, so the scene's draws repeat from run to run.
        Random.InitState(5);
        Umgebung.Laden(szene);
        Umgebung.Befehl("click " + start);
        return Umgebung.Finde<T>();
    }

    [Fact]
    public void GebenUebungGewinntBeiGewichtetenNeunzigProzent()
    {
        LevelController_GebenUebung spiel = Starten<LevelController_GebenUebung>("GebenUebung", "Start");
        // Gives the first letter time to appear.
        Umgebung.Befehl("wait 1");
        Text anzeige = Text("AnzeigeBuchstabe");
        Buchstabe erster = Buchstabe.findByBuchstabe(anzeige.text.ToLower());
        // an unknown code: its dots shown while keyed, then judged wrong and cleared
        Assert.Contains("AnzeigePunktStrich = \"••••\"", Code("......"));
        Assert.Equal(string.Empty, Text("AnzeigePunktStrich").text);
        // The unknown code counts as one attempt with none right.
        Assert.Equal(1, erster.gebenDranGewesen);
        Assert.Equal(0, erster.gebenRichtigGehabt);
        // 19 right after it: not yet 90% by the weights (newer count more); the 20th wins
        for (int i = 1; i < 20; i++)
        {
            string buchstabe = anzeige.text;
            Assert.Contains("AnzeigeBuchstabe = \"" + buchstabe + "\" (grün)", Morsen(buchstabe));
            // Time for the next letter.
            Umgebung.Befehl("wait 1");
        }
        Assert.Equal(State.running, spiel.state);
        Morsen(anzeige.text);
        Assert.Equal(State.succeeded, spiel.state);
        Assert.Equal("Gewonnen!", anzeige.text);
    }

    [Fact]
    public void PruefungGebenBestehtMitNeunzigProzentUndNeuemBuchstaben()
    {
        LevelController_PruefungGeben spiel = Starten<LevelController_PruefungGeben>("PruefungGeben", "Start");
        Umgebung.Befehl("wait 1.1");
        Text anzeige = Text("AnzeigeBuchstabe");
        // Six dots are judged wrong, and the letter turns red.
        Assert.Contains("AnzeigeBuchstabe = \"" + anzeige.text + "\" (rot)", Code("......"));
        for (int i = 0; i < 9; i++)
        {
            Umgebung.Befehl("wait 1");
            // the on-screen key sounds what it keys
            string code = MorseDictionary.dictionary.GetCode(anzeige.text.ToLower());
            // Each element the on-screen key sends is logged as "Morse: " plus its sign. Joined,
            // they must give the letter's code.
            Assert.Equal(code, string.Concat(Regex.Matches(Morsen(anzeige.text, "Morsetaste"), "Morse: (\\S+)").Select(m => m.Groups[1].Value)));
        }
        // One wrong and nine right make 9 of 10, the 90% that passes, and levelGeben goes from 2
        // to 3.
        Assert.Equal(State.succeeded, spiel.state);
        Assert.Equal("90%", anzeige.text);
        Assert.Equal("Neuer Buchstabe", Text("AnzeigePunktStrich").text);
        Assert.Equal(3, GlobaleStates.Instance.levelGeben);
    }

    [Fact]
    public void PruefungGebenFaelltOhneEingabeDurch()
    {
        LevelController_PruefungGeben spiel = Starten<LevelController_PruefungGeben>("PruefungGeben", "Start");
        // each letter judged wrong when nothing is keyed in its time (2.4 s)
        Umgebung.Befehl("wait 35");
        Assert.Equal(State.failed, spiel.state);
        Assert.Equal("0%", Text("AnzeigeBuchstabe").text);
        Assert.Equal("Wiederholen", Text("StartText").text);
        // With nothing keyed every letter is wrong, 0%, and the level stays at 2.
        Assert.Equal(2, GlobaleStates.Instance.levelGeben);
    }

    [Fact]
    public void FuenfergruppenGebenGewinntUeberNeunzigProzent()
    {
        LevelController_FuenfergruppenGeben spiel = Starten<LevelController_FuenfergruppenGeben>("FuenfergruppenGeben", "Start");
        // One group per line.
        string[] gruppen = Text("Vorlage").text.Trim().Split('\n');
        Assert.Equal(6, gruppen.Length);
        Code("......");
        // Six dots come out as X. X stands in for the first character of the first group, which is
        // left out below.
        Assert.Equal("X", Text("Eingabe").text);
        gruppen[0] = gruppen[0].Substring(1);
        foreach (string gruppe in gruppen)
        {
            foreach (char c in gruppe)
            {
                Morsen(c.ToString());
            }
            Umgebung.Befehl("wait 1");
        }
        // The one-second pause after each group shows up as the space between groups.
        Assert.Equal("X" + string.Join(" ", gruppen), Text("Eingabe").text);
        Umgebung.Befehl("click Fertig");
        // 34 of 35 characters right: 97% in its colour, the wrong one marked
        Assert.Equal("97%", Text("Ergebnis").text);
        // The 35 are six groups of five plus the five spaces between them, and 34 / 35 ≈ 0.971.
        Assert.Equal(Buchstabe.getFarbe(34f / 35), Text("Ergebnis").color);
        // The whole input is upper-cased after marking, colour tag included.
        Assert.StartsWith("<COLOR=#FF0000>X</COLOR>" + gruppen[0] + " ", Text("Eingabe").text);
        Assert.Equal(State.succeeded, spiel.state);
        Assert.Equal(3, GlobaleStates.Instance.levelGeben);
    }

    [Fact]
    public void FuenfergruppenGebenFaelltOhneEingabe()
    {
        LevelController_FuenfergruppenGeben spiel = Starten<LevelController_FuenfergruppenGeben>("FuenfergruppenGeben", "Start");
        Umgebung.Befehl("click Fertig");
        Assert.Equal("0%", Text("Ergebnis").text);
        // Nothing sent gives 0% in plain red.
        Assert.Equal(Color.red, Text("Ergebnis").color);
        Assert.Equal(State.failed, spiel.state);
        Assert.Equal(2, GlobaleStates.Instance.levelGeben);
    }

    [Fact]
    public void TunnelFuehrtAufOffenemWegZumZielUndZurKarte()
    {
        Umgebung.Zuruecksetzen();
        // Set before the round, so the win returns to TunnelB on the map.
        GameManager.Instance.actionItemComingFrom = "TunnelA";
        // A fixed seed makes the planned way and the letters repeat.
        Random.InitState(5);
        Umgebung.Laden("Tunnel");
        Umgebung.Befehl("click Start");
        LevelController_Tunnel spiel = Umgebung.Finde<LevelController_Tunnel>();
        Spieler_Tunnel spieler = Umgebung.Finde<Spieler_Tunnel>();
        Buchstaben_Tunnel sumpf = spiel.sumpf;
        // the way back from the start (0, 3) along the open paths of a search from the goal (9, 3)
        Dictionary<(int, int), (int, int)> zurueck = new Dictionary<(int, int), (int, int)> { [(9, 3)] = (9, 3) };
        // The goal maps to itself so it counts as visited. The loop below ends on the win before
        // it would follow that entry.
        Queue<(int, int)> offen = new Queue<(int, int)>(new[] { (9, 3) });
        while (offen.Count > 0)
        {
            (int x, int y) = offen.Dequeue();
            foreach ((int n, int m) in new[] { (x + 1, y), (x - 1, y), (x, y + 1), (x, y - 1) })
            {
                // The planned way is a tree rooted at the goal, so this search reaches every cell
                // and the chain from the start leads to the goal.
                if (!zurueck.ContainsKey((n, m)) && sumpf.isPathPossible(x, y, n, m))
                {
                    zurueck[(n, m)] = (x, y);
                    offen.Enqueue((n, m));
                }
            }
        }
        // an unknown code, and the letter of a neighbour with no open path: the player stays
        Code("......");
        (int, int) zu = System.Array.Find(new[] { (1, 3), (0, 4), (0, 2) }, n => !sumpf.isPathPossible(0, 3, n.Item1, n.Item2));
        // Only three neighbours are tried, because (-1, 3) lies off the grid.
        Morsen(sumpf.getBuchstabeBeiPosition(zu.Item1, zu.Item2));
        Assert.Equal((0, 3), (spieler.getPosX(), spieler.getPosY()));
        // Each keyed letter must move the player one cell along the chain. The loop stops when the
        // win ends the round.
        for ((int, int) feld = zurueck[(0, 3)]; spiel.state == State.running; feld = zurueck[feld])
        {
            Morsen(sumpf.getBuchstabeBeiPosition(feld.Item1, feld.Item2));
            Assert.Equal(feld, (spieler.getPosX(), spieler.getPosY()));
        }
        Assert.Equal((9, 3), (spieler.getPosX(), spieler.getPosY()));
        Assert.Equal("Gewonnen!", Text("Textanzeige").text);
        // back to the map at TunnelB
        Assert.Contains("Szene: Map", Umgebung.Befehl("wait 2.6"));
        GameManager.Instance.actionItemComingFrom = string.Empty;
        Assert.Equal((Vector2)GameObject.Find("TunnelB").transform.position, (Vector2)Umgebung.Finde<PlayerController>().transform.position);
    }

    [Fact]
    public void FallschirmeLandenGeoeffnetWolkenZiehen()
    {
        LevelController_Fallschirme spiel = Starten<LevelController_Fallschirme>("Fallschirme", "Start");
        Transform wolke = GameObject.Find("Wolke1").transform;
        float x = wolke.localPosition.x;
        // an unknown code opens nothing; the letter of a falling one opens it
        string ausgabe = Code("......");
        // At most 300 turns, so a stuck round fails the test instead of hanging.
        for (int i = 0; i < 300 && spiel.state == State.running; i++)
        {
            // Only a parachute that still shows a letter and the falling sprite can be opened.
            Fallschirm fallend = System.Array.Find(Object.FindObjectsOfType<Fallschirm>(), f => f.getBuchstabe() != string.Empty && f.GetComponent<Image>().sprite == f.spriteFall);
            if (fallend == null)
            {
                // Nothing to open yet, so wait for the next launch.
                ausgabe += Umgebung.Befehl("wait 0.5");
                continue;
            }
            ausgabe += Morsen(fallend.getBuchstabe());
            // Once opened, its sprite is one of the flying colours.
            Assert.Contains(fallend.GetComponent<Image>().sprite, fallend.farbenFlug);
        }
        // the scene holds enough parachutes for every launch of the round
        Assert.DoesNotContain("Zu wenig Fallschirme!", ausgabe);
        Assert.Equal(State.succeeded, spiel.state);
        Assert.Equal("Gewonnen!", Text("Textanzeige").text);
        Assert.NotEqual(x, wolke.localPosition.x);
    }

    [Fact]
    public void FallschirmeScheiternErstUeberZehnProzentAbstuerzen()
    {
        LevelController_Fallschirme spiel = Starten<LevelController_Fallschirme>("Fallschirme", "Start");
        // the first parachute, not opened, crashes on the ground (after 9.6 s); two of 20 (10%) are no failure
        Umgebung.Befehl("wait 11");
        // The natural crash plus this one make 2 of 20, 10%, so the round still runs. The next
        // makes 3 of 20, 15%, and fails.
        spiel.fallschirmCrash();
        Umgebung.Befehl("wait 0.1");
        Assert.Equal(State.running, spiel.state);
        spiel.fallschirmCrash();
        Umgebung.Befehl("wait 0.1");
        Assert.Equal(State.failed, spiel.state);
        Assert.Equal("Verloren!", Text("Textanzeige").text);
    }

    // Schiffeversenken without delays (set in its settings; Escape there goes back to the main screen), started
    private static LevelController_Schiffeversenken Schiffeversenken(string start, bool computerGegenComputer = false)
    {
        Umgebung.Zuruecksetzen();
        Random.InitState(5);
        Umgebung.Laden("Schiffeversenken");
        Umgebung.Befehl("click Einstellungen");
        Umgebung.Befehl("set ComputerVerzoegert 0");
        Umgebung.Befehl("set SchiessenVerzoegert 0");
        Umgebung.Befehl("set ComputerGegenComputer " + (computerGegenComputer ? 1 : 0));
        Umgebung.Befehl("key Escape");
        Assert.NotNull(GameObject.Find("MainScreen"));
        Assert.Equal("Schiffeversenken", SceneManager.GetActiveScene().name);
        Umgebung.Befehl("click " + start);
        return Umgebung.Finde<LevelController_Schiffeversenken>();
    }

    private static void Schiessen(int x, int y)
    {
        // Column as a letter, row as one digit: (2, 3) keys "c" then "3", so rows run 0 to 9 only.
        Umgebung.Befehl("key " + (char)('a' + x));
        Umgebung.Befehl("key " + y);
        Umgebung.Befehl("click Schiessen");
    }

    private static SpriteRenderer Feld(LevelController_Schiffeversenken spiel, (int x, int y) feld)
    {
        return spiel.kreuzeKreise[feld.x, feld.y].GetComponent<SpriteRenderer>();
    }

    // the n-th field in the water (no ship of the fleet on it)
    private static (int, int) Wasser(Schiff[] flotte, int n)
    {
        HashSet<(int, int)> schiffe = new HashSet<(int, int)>();
        foreach (Schiff schiff in flotte)
        {
            for (int i = 0; i < schiff.laenge; i++)
            {
                // Each part of a ship lies at its position plus i times its direction.
                schiffe.Add(((int)(schiff.getPosition() + schiff.directions() * i).x, (int)(schiff.getPosition() + schiff.directions() * i).y));
            }
        }
        for (int i = 0; ; i++)
        {
            // Fields are scanned row by row, and n counts down only on water, so n = 0 gives the
            // first free field.
            if (!schiffe.Contains((i % 10, i / 10)) && n-- == 0)
            {
                return (i % 10, i / 10);
            }
        }
    }

    // every part of every ship hit: a red cross, black when the ship is sunk
    private static void Versenken(LevelController_Schiffeversenken spiel, Schiff[] flotte)
    {
        foreach (Schiff schiff in flotte)
        {
            for (int i = 0; i < schiff.laenge; i++)
            {
                Vector2 teil = schiff.getPosition() + schiff.directions() * i;
                Schiessen((int)teil.x, (int)teil.y);
                // After the fleet's last part the round is over, and that field is not checked.
                if (spiel.state == State.running)
                {
                    Assert.Equal(spiel.spriteKreuz, Feld(spiel, ((int)teil.x, (int)teil.y)).sprite);
                    // Red for a hit, black on the part that sinks the ship.
                    Assert.Equal(i + 1 < schiff.laenge ? Color.red : Color.black, Feld(spiel, ((int)teil.x, (int)teil.y)).color);
                }
            }
        }
    }

    [Fact]
    public void SchiffeversenkenGegenDenComputer()
    {
        LevelController_Schiffeversenken spiel = Schiffeversenken("StartEinzel");
        Text spieler = Text("Spieler");
        // an unknown code aims nowhere and typing goes on; a keyed letter sets the column, a keyed digit the row
        Code("......");
        // A typed key sets the column directly, just like a keyed letter.
        Assert.Contains("Ziel = \"Ziel:\\nD --\"", Umgebung.Befehl("key d"));
        Assert.Contains("Ziel = \"Ziel:\\nC --\"", Morsen("c"));
        Assert.Contains("Ziel = \"Ziel:\\nC 3\"", Morsen("3"));
        // misses (a blue circle) hand the turn to the computer, whose shot after an open hit lies next to one
        int gepruefteZuege = 0;
        // Misses go on until at least one computer shot was checked, at most 20 misses.
        for (int n = 0; gepruefteZuege == 0 && n < 20; n++)
        {
            (int, int) wasser = Wasser(spiel.schiffeSpieler1, n);
            Schiessen(wasser.Item1, wasser.Item2);
            Assert.Equal(spiel.spriteKreis, Feld(spiel, wasser).sprite);
            // 1.1 s for the turn to pass.
            Umgebung.Befehl("wait 1.1");
            Assert.Equal("Gegner", spieler.text);
            List<(int, int)> offeneTreffer = new List<(int, int)>();
            HashSet<(int, int)> beschossen = new HashSet<(int, int)>();
            // Looks every 0.1 s, at most 200 times (20 s), until the turn comes back.
            for (int schritt = 0; spieler.text == "Gegner" && schritt < 200; schritt++)
            {
                for (int i = 0; i < 100; i++)
                {
                    // Fields newly marked since the last look are the computer's new shots. On the
                    // first look offeneTreffer is empty, so fields already marked only form the
                    // baseline.
                    if (Feld(spiel, (i % 10, i / 10)).sprite != spiel.spriteLeer && beschossen.Add((i % 10, i / 10)) && offeneTreffer.Count > 0)
                    {
                        Assert.Contains(offeneTreffer, t => Mathf.Abs(t.Item1 - i % 10) + Mathf.Abs(t.Item2 - i / 10) == 1);
                        gepruefteZuege++;
                    }
                }
                // Red crosses are hits on ships not yet sunk.
                offeneTreffer = new List<(int, int)>(beschossen).FindAll(t => Feld(spiel, t).color == Color.red);
                Umgebung.Befehl("wait 0.1");
            }
            Assert.Equal("Spieler", spieler.text);
        }
        Assert.True(gepruefteZuege > 0);
        Versenken(spiel, spiel.schiffeSpieler1);
        Assert.Equal(State.succeeded, spiel.state);
        Assert.Equal("Gewonnen!", Text("Textanzeige").text);
        // on the Map a win goes back to the Hafen after 1.5 s
        Assert.Contains("Szene: Map", Umgebung.Befehl("wait 1.5"));
        Assert.Equal((Vector2)GameObject.Find("Hafen").transform.position, (Vector2)Umgebung.Finde<PlayerController>().transform.position);
    }

    [Fact]
    public void SchiffeversenkenComputerGegenComputerEndetImMenu()
    {
        LevelController_Schiffeversenken spiel = Schiffeversenken("StartEinzel", true);
        // Set after the start, so the end goes to the menu instead of the map.
        GlobaleEinstellungen.Instance.usingMap = false;
        // every turn taken by the computer, each shot at a field it can still aim at, until one fleet is sunk
        string ausgabe = string.Empty;
        // Up to 400 s of play.
        for (int i = 0; i < 400 && spiel.state == State.running; i++)
        {
            ausgabe += Umgebung.Befehl("wait 1");
        }
        // The computer must never run out of fields to aim at.
        Assert.DoesNotContain("keine Möglichen Positionen", ausgabe);
        Assert.Contains(Text("Textanzeige").text, new[] { "Gewonnen!", "Verloren!" });
        // in the Menu the start buttons come back after 1.5 s
        Assert.Null(GameObject.Find("StartEinzel"));
        Umgebung.Befehl("wait 1.5");
        Assert.NotNull(GameObject.Find("StartEinzel"));
    }

    [Fact]
    public void SchiffeversenkenZweiSpielerWechselnZugUndAnsicht()
    {
        LevelController_Schiffeversenken spiel = Schiffeversenken("StartMehrspieler");
        Text spieler = Text("Spieler");
        Assert.Equal("Spieler 1", spieler.text);
        // player 1 looks at player 2's board (ships hidden) and switches to his own (shown, no shooting there)
        Assert.False(spiel.schiffeSpieler1[0].GetComponent<Image>().enabled);
        Umgebung.Befehl("click AnsichtWechseln");
        Assert.True(spiel.schiffeSpieler0[0].GetComponent<Image>().enabled);
        // Own board, so no shooting: the button is gone.
        Assert.Null(GameObject.Find("Schiessen"));
        Umgebung.Befehl("click AnsichtWechseln");
        (int, int) wasser = Wasser(spiel.schiffeSpieler1, 0);
        Schiessen(wasser.Item1, wasser.Item2);
        Umgebung.Befehl("wait 1.1");
        // player 2's turn, on player 1's board; his own view shows his ships
        Assert.Equal("Spieler 2", spieler.text);
        Assert.False(spiel.schiffeSpieler0[0].GetComponent<Image>().enabled);
        // The same coordinates are still empty on player 1's board now shown. Player 1's shot lies
        // on player 2's board.
        Assert.Equal(spiel.spriteLeer, Feld(spiel, wasser).sprite);
        Umgebung.Befehl("click AnsichtWechseln");
        Assert.True(spiel.schiffeSpieler1[0].GetComponent<Image>().enabled);
        Assert.Equal(spiel.spriteKreis, Feld(spiel, wasser).sprite);
        Umgebung.Befehl("click AnsichtWechseln");
        Versenken(spiel, spiel.schiffeSpieler0);
        // Player 2 sinks player 1's fleet.
        Assert.Equal("Spieler 2 hat gewonnen!", Text("Textanzeige").text);
    }
}
