// The menu's jobs through the host's Menu, MenuDemo and EmptyGame scenes: saves, game buttons, settings, demo,
// statistics, progress, popups and the debug screen.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Shortcuts to the two singletons that the menu reads and writes.
    /// </summary>
    private static GlobaleEinstellungen E => GlobaleEinstellungen.Instance;
    private static GlobaleStates S => GlobaleStates.Instance;

    /// <summary>
    /// Returns the Text of the active object with that name, or null when no such object is active.
    /// KarteTests reads popup texts through this helper too.
    /// </summary>
    public static Text Text(string name)
    {
        GameObject go = GameObject.Find(name);
        return go == null ? null : go.GetComponent<Text>();
    }

    /// <summary>
    /// The active scene's name. Tests read it after a wait, once a load has had time to finish.
    /// </summary>
    public static string Szene => SceneManager.GetActiveScene().name;

    [Fact]
    public void ErsterStartSchreibtVorgabenZweiterLiestSie()
    {
        Umgebung.Zuruecksetzen();
        // The boot output must show no exception.
        Assert.DoesNotContain("Exception", Umgebung.start);
        string saves = Path.Combine(Umgebung.daten, "Saves");
        // With both save files deleted, load writes the defaults to disk, for example a character
        // speed of 15 and a hearing level of 2.
        File.Delete(Path.Combine(saves, "Einstellungen.xml"));
        File.Delete(Path.Combine(saves, "States.xml"));
        E.load();
        S.load();
        Assert.Contains("<zeichengeschwindigkeit>15<", File.ReadAllText(Path.Combine(saves, "Einstellungen.xml")));
        Assert.Contains("<levelHoeren>2<", File.ReadAllText(Path.Combine(saves, "States.xml")));

        Umgebung.Befehl("click Einstellungen");
        Umgebung.Befehl("click LevelUpHoeren");
        Umgebung.Befehl("set ZeichengeschwindigkeitSlider 20");
        GameManager.Instance.Save();
        // The in-memory values are set back to the defaults before loading. The 3 and 20 checked
        // afterwards can therefore only come from the file that Save wrote.
        S.levelHoeren = 2;
        E.zeichengeschwindigkeit = 15;
        E.load();
        S.load();
        Assert.Equal(3, S.levelHoeren);
        Assert.Equal(20, E.zeichengeschwindigkeit);
    }

    [Fact]
    public void GesperrteSpieleGrauMitBedingungFreieLaden()
    {
        Umgebung.Zuruecksetzen();
        // Free games are labelled in black and locked ones in gray. Clicking a locked game shows
        // its condition and leaves the Menu loaded. Once the game is unlocked, the same click
        // loads it.
        Assert.Equal(Color.black, Text("BuchstabenratenText").color);
        Assert.Equal(Color.gray, Text("EmptyGameText").color);
        Umgebung.Befehl("click EmptyGame");
        Assert.Equal("Wird in Kapitel 4 freigeschaltet.", Text("BedingungText").text);
        Umgebung.Befehl("wait 1.2");
        Assert.Equal("Menu", Szene);

        S.findGame("EmptyGame").freigeschaltet = true;
        Umgebung.Befehl("click EmptyGame");
        Umgebung.Befehl("wait 1.1");
        Assert.Equal("EmptyGame", Szene);
    }

    [Fact]
    public void GeschwindigkeitenNieUnterDemKapitelLevelHochUndRunter()
    {
        Umgebung.Zuruecksetzen();
        // With chapter id 2, a character speed set to 10 is raised to 16 and the slider moves with
        // it. A keying speed set to 3 reads 7. An effective speed of 12 stays as set.
        S.currentChapterId = 2;
        Umgebung.Befehl("click Einstellungen");
        Umgebung.Befehl("set ZeichengeschwindigkeitSlider 10");
        Umgebung.Befehl("set EffektivgeschwindigkeitSlider 12");
        Umgebung.Befehl("set GebenGeschwindigkeitSlider 3");
        Assert.Equal(16, E.zeichengeschwindigkeit);
        Assert.Equal("Zeichengeschwindigkeit (WpM): 16\n", Text("ZeichengeschwindigkeitText").text);
        Assert.Equal(16, GameObject.Find("ZeichengeschwindigkeitSlider").GetComponent<Slider>().value);
        Assert.Equal(12, E.effektivgeschwindigkeit);
        Assert.Equal("Gebegeschwindigkeit (WpM): 7\n", Text("GebenGeschwindigkeitText").text);

        Umgebung.Befehl("click LevelUpHoeren");
        // Hearing goes from 2 to 3. Giving goes down twice from 2 but stops at 1, leaving a single
        // letter.
        Umgebung.Befehl("click LevelDownGeben");
        Umgebung.Befehl("click LevelDownGeben");
        Assert.Equal("3", Text("LevelHoeren").text);
        Assert.Equal("1", Text("LevelGeben").text);
        Assert.Single(S.gebenBuchstaben);
    }

    [Fact]
    public void SchalterSpracheReihenfolgenUndZuruecksetzen()
    {
        Umgebung.Zuruecksetzen();
        Umgebung.Befehl("click Einstellungen");
        // English renames the games and labels at once, and a reloaded Menu shows the English game
        // name. Deutsch switches the labels back.
        Umgebung.Befehl("click English");
        Assert.Equal("Guess the Letter", S.findGame("Buchstabenraten").gameName);
        Assert.StartsWith("Character speed", Text("ZeichengeschwindigkeitText").text);
        Umgebung.Laden("Menu");
        Assert.Equal("Guess the Letter", Text("BuchstabenratenText").text);
        Umgebung.Befehl("click Einstellungen");
        Umgebung.Befehl("click Deutsch");
        Assert.StartsWith("Zeichengeschwindigkeit", Text("ZeichengeschwindigkeitText").text);

        // The Mikrofon, Debugger and KarteMenu controls act on the settings. Showing the debugger
        // fills DebugHoeren, hiding it removes DebugScreen, and KarteMenu clears usingMap.
        Umgebung.Befehl("set Mikrofon true");
        Assert.True(E.useMicInput);
        Umgebung.Befehl("set Debugger true");
        Assert.Equal("H: 2", Text("DebugHoeren").text);
        Umgebung.Befehl("set Debugger false");
        Assert.Null(GameObject.Find("DebugScreen"));
        Umgebung.Befehl("click KarteMenu");
        Assert.False(E.usingMap);

        // The own order starts with x. The demo order starts with k and unlocks EmptyGame.
        Umgebung.Befehl("click EigeneReihenfolge");
        Assert.Equal("x", E.reihenfolge[0]);
        Umgebung.Befehl("click DemoReihenfolge");
        Assert.Equal("k", E.reihenfolge[0]);
        Assert.True(S.findGame("EmptyGame").freigeschaltet);

        // Level 9 is set directly. AllesZuruecksetzen puts giving back to 2, locks EmptyGame again
        // and turns the microphone off.
        S.levelGeben = 9;
        Umgebung.Befehl("click AllesZuruecksetzen");
        Assert.False(S.findGame("EmptyGame").freigeschaltet);
        Assert.Equal("2", Text("LevelGeben").text);
        Assert.False(E.useMicInput);
    }

    [Fact]
    public void DemoVersionStelltEinOhnePopUps()
    {
        Umgebung.Zuruecksetzen();
        // Demo mode is set before MenuDemo loads, and the finally block clears it whether or not
        // an assert fails.
        E.isDemo = true;
        try
        {
            Umgebung.Laden("MenuDemo");
            Umgebung.Befehl("click LevelUpHoeren");
            Umgebung.Befehl("set GebenGeschwindigkeitSlider 9");
            // Two seconds is enough time for a popup to appear, but in the demo the level-up shows
            // no new-letter popup.
            Umgebung.Befehl("wait 2");
            Assert.Equal("3", Text("LevelHoeren").text);
            Assert.Equal("Gebegeschwindigkeit (WpM): 9\n", Text("GebenGeschwindigkeitText").text);
            Assert.Null(GameObject.Find("NeuerBuchstabe(Clone)"));
            Umgebung.Befehl("click EmptyGame");
            Umgebung.Befehl("wait 1.1");
            Assert.Equal("EmptyGame", Szene);
        }
        finally
        {
            E.isDemo = false;
        }
    }

    [Fact]
    public void StatistikZeigtGespieltesUndMorstDenBuchstaben()
    {
        Umgebung.Zuruecksetzen();
        Buchstabe m = Buchstabe.findByBuchstabe("m");
        // Two right answers and one wrong answer make 3 hearings, and 2/3 shows as 66%. One wrong
        // giving shows as 0% in red. Clicking the row keys m, whose Morse code is two dashes.
        m.hoerenRichtig(1);
        m.hoerenRichtig(1);
        m.hoerenFalsch();
        m.gebenFalsch();
        Umgebung.Befehl("click Statistik");
        StatisticsItem zeile = Object.FindObjectsOfType<StatisticsItem>().Single(i => i.buchstabe.text == "M");
        Assert.Equal("3", zeile.anzahlHoeren.text);
        Assert.Equal("66%", zeile.prozentHoeren.text);
        Assert.Equal("0%", zeile.prozentGeben.text);
        Assert.Equal(Color.red, zeile.farbeGeben.color);
        zeile.button.onClick.Invoke();
        Assert.Contains("Morse: --", Umgebung.Befehl("wait 1"));
    }

    [Fact]
    public void FortschrittZeigtLevelUndKapitel()
    {
        Umgebung.Zuruecksetzen();
        // The sliders show levels 6 and 9. Marker MarkerHoeren1 reads Kapitel 2, the first hearing
        // marker is hidden and the second giving marker is shown.
        S.levelHoeren = 6;
        S.levelGeben = 9;
        S.currentChapterId = 1;
        Umgebung.Befehl("click Fortschritt");
        ProgressManager fortschritt = Umgebung.Finde<ProgressManager>();
        Assert.Equal(6, fortschritt.hoeren.value);
        Assert.Equal(9, fortschritt.geben.value);
        Assert.Equal("Kapitel 2", Text("MarkerHoeren1Text").text);
        Assert.False(fortschritt.markerHoeren[0].activeSelf);
        Assert.True(fortschritt.markerGeben[1].activeSelf);
    }

    [Fact]
    public void PopUpsNachLevelUndKapitelGehenNachZeitOderKlick()
    {
        Umgebung.Zuruecksetzen();
        // Raising hearing from 4 to 5 opens the letter popup for E, which keys a single dot. A
        // click closes it, and the chapter popup follows. The chapter popup closes on its own
        // within 5.2 s, and the new-game popup comes next.
        S.levelHoeren = 4;
        S.levelGeben = 5;
        Umgebung.Befehl("click Einstellungen");
        Umgebung.Befehl("click LevelUpHoeren");
        Umgebung.Befehl("wait 1.5");
        Assert.Equal("E", Text("NeuerBuchstabeText").text);
        Assert.Contains("Morse: .", Umgebung.Befehl("wait 2.2"));
        Umgebung.Befehl("click NeuerBuchstabe(Clone)");
        Umgebung.Befehl("wait 0.6");
        Assert.Null(GameObject.Find("NeuerBuchstabe(Clone)"));
        Assert.Equal("Kapitel 2", Text("NeuesKapitelText").text);
        Umgebung.Befehl("wait 5.2");
        Assert.Null(GameObject.Find("NeuesKapitel(Clone)"));
        Assert.Equal("Geben üben", Text("NeuesSpielText").text);
    }

    [Fact]
    public void DebugScreenZeigtWerteUndBeendetDasSpiel()
    {
        Umgebung.Zuruecksetzen();
        // The debugger is made visible before EmptyGame loads, so its screen is part of the scene.
        // DebugWin and DebugFail each end a round, giving 2 played, 1 won and 1 lost.
        E.debuggerVisible = true;
        Umgebung.Laden("EmptyGame");
        Assert.Equal("H: 2", Text("DebugHoeren").text);
        Assert.Equal("Zch: 15", Text("DebugZch").text);
        Assert.Equal(S.FileSavePath, Text("DebugPfad").text);
        LevelController spiel = Umgebung.Finde<LevelController>();
        Umgebung.Befehl("click DebugWin");
        Assert.Equal(State.succeeded, spiel.state);
        Umgebung.Befehl("click DebugFail");
        Assert.Equal(State.failed, spiel.state);
        Game game = S.findGame("EmptyGame");
        Assert.Equal(new[] { 2, 1, 1 }, new[] { game.wieOftGespielt, game.wieOftGewonnen, game.wieOftVerloren });

        // DebugSave writes the state, the in-memory level is then changed, and DebugLoad brings
        // back the saved hearing level 2.
        Umgebung.Befehl("click DebugSave");
        S.levelHoeren = 9;
        Umgebung.Befehl("click DebugLoad");
        Assert.Equal("H: 2", Text("DebugHoeren").text);
    }
}
