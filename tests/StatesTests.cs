/*
 * Checks GlobaleStates directly, without the UI. It covers level changes within their limits and
 * the letter sets they produce, custom letters, chapter advance, unlocking a game, and a save and
 * load of both singletons.
 */
using Xunit;

public class StatesTests
{
    /// <summary>
    /// Joins the letters' names into one string, for example "kmu".
    /// </summary>
    private static string Namen(Buchstabe[] buchstaben)
    {
        return string.Concat(System.Array.ConvertAll(buchstaben, b => b.buchstabe));
    }

    [Fact]
    public void LevelHochUndRunterInDenGrenzen()
    {
        Umgebung.Zuruecksetzen();
        GlobaleStates s = GlobaleStates.Instance;
        // The default hearing level 2 gives "km", and one step up adds u. Three steps down from 3
        // stop at level 1, which gives "k".
        Assert.Equal("km", Namen(s.hoerenBuchstaben));
        Assert.True(s.levelUpHoeren());
        Assert.Equal("kmu", Namen(s.hoerenBuchstaben));
        s.levelDownHoeren();
        s.levelDownHoeren();
        s.levelDownHoeren();
        Assert.Equal(1, s.levelHoeren);
        Assert.Equal("k", Namen(s.hoerenBuchstaben));
        // One below the number of all letters, the first step up reaches the full set and returns
        // true. The second returns false and leaves the level unchanged.
        s.levelGeben = s.alleBuchstaben.Length - 1;
        Assert.True(s.levelUpGeben());
        Assert.False(s.levelUpGeben());
        Assert.Equal(s.alleBuchstaben.Length, s.levelGeben);
        Assert.Equal(s.alleBuchstaben.Length, s.gebenBuchstaben.Length);
    }

    [Fact]
    public void EigeneBuchstabenStattDerLevel()
    {
        Umgebung.Zuruecksetzen();
        GlobaleStates s = GlobaleStates.Instance;
        // With custom letters on, the sets come from each letter's hoeren and geben flags, and the
        // level changes leave them as flagged.
        GlobaleEinstellungen.Instance.customLetters = true;
        foreach (Buchstabe b in s.alleBuchstaben)
        {
            b.hoeren = b.buchstabe == "a" || b.buchstabe == "x";
            b.geben = b.buchstabe == "e";
        }
        s.levelUpHoeren();
        s.levelDownGeben();
        Assert.Equal("ax", Namen(s.hoerenBuchstaben));
        Assert.Equal("e", Namen(s.gebenBuchstaben));
    }

    [Fact]
    public void KapitelSteigtWennBeideLevelSeinMinimumErreichen()
    {
        Umgebung.Zuruecksetzen();
        GlobaleStates s = GlobaleStates.Instance;
        GlobaleEinstellungen e = GlobaleEinstellungen.Instance;
        // Both levels start one below chapter 1's minimum. Raising only hearing keeps chapter 0.
        // Raising giving as well advances to chapter 1 and unlocks GebenUebung. The character
        // speed of 25 is above the chapter's and stays.
        e.zeichengeschwindigkeit = 25;
        s.levelHoeren = s.chapters[1].levelHoerenMin - 1;
        s.levelGeben = s.chapters[1].levelGebenMin - 1;
        s.levelUpHoeren();
        Assert.Equal(0, s.currentChapterId);
        Assert.False(s.findGame("GebenUebung").freigeschaltet);
        s.levelUpGeben();
        Assert.Equal(1, s.currentChapterId);
        Assert.True(s.findGame("GebenUebung").freigeschaltet);
        // the chapter's speeds where the settings are slower
        Assert.Equal(s.chapters[1].effektivgeschwindigkeit, e.effektivgeschwindigkeit);
        Assert.Equal(s.chapters[1].gebenGeschwindigkeit, e.gebenGeschwindigkeit);
        Assert.Equal(25, e.zeichengeschwindigkeit);
    }

    [Fact]
    public void SpielWirdFreigeschaltetWennSeineBedingungGilt()
    {
        Umgebung.Zuruecksetzen();
        GlobaleStates s = GlobaleStates.Instance;
        Assert.False(s.findGame("FuenfergruppenHoeren").freigeschaltet);
        // Once Buchstabenraten counts as successful, the check unlocks FuenfergruppenHoeren but
        // not FuenfergruppenGeben.
        s.findGame("Buchstabenraten").erfolgreich = true;
        s.checkStatesForUpgrade(false);
        Assert.True(s.findGame("FuenfergruppenHoeren").freigeschaltet);
        Assert.False(s.findGame("FuenfergruppenGeben").freigeschaltet);
    }

    [Fact]
    public void EinstellungenUndStatesUeberstehenSpeichernUndLaden()
    {
        Umgebung.Zuruecksetzen();
        GlobaleEinstellungen e = GlobaleEinstellungen.Instance;
        GlobaleStates s = GlobaleStates.Instance;
        e.gebenGeschwindigkeit = 12;
        e.customLetters = true;
        e.morseMithoeren = false;
        s.levelHoeren = 7;
        s.currentChapterId = 2;
        s.alleBuchstaben[0].geben = false;
        Buchstabe.findByBuchstabe("m").hoerenRichtig(1);
        s.findGame("Tunnel").wieOftGespielt = 3;
        // With chapter 2 current, this gives 1 fuel and records 1 for Buchstabenraten in chapter
        // 2's list.
        s.treibstoffundTeileUp(s.findGame("Buchstabenraten"));
        e.save();
        s.save();
        // The defaults are restored between save and load, so every asserted value has to come
        // back from the files.
        e.setToDefaults();
        s.setToDefaults();
        e.load();
        s.load();
        Assert.Equal(12, e.gebenGeschwindigkeit);
        Assert.False(e.morseMithoeren);
        Assert.Equal(7, s.levelHoeren);
        Assert.Equal(2, s.currentChapterId);
        Assert.Equal(1, Buchstabe.findByBuchstabe("m").hoerenRichtigGehabt);
        // With custom letters on and the first letter's geben flag cleared, the giving set has one
        // letter fewer than all letters.
        Assert.Equal(s.alleBuchstaben.Length - 1, s.gebenBuchstaben.Length);
        Assert.Equal(3, s.findGame("Tunnel").wieOftGespielt);
        Assert.Equal(1, s.fortschrittTreibstoff);
        Assert.Equal(1, s.chapters[2].treibstoffGeholt.Find(p => p.Key == "Buchstabenraten").Value);
    }
}
